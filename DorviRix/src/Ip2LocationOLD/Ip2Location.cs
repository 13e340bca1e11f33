/*
 * Loads IP range tables from CSV files into memory and answers which location an address belongs
 * to. Each load fills two arrays: ranges holding Start, End and a LocationId, and location records
 * that the id points into as a one-based position. GetLocation binary-searches the ranges, so
 * lookups assume the CSV rows are sorted by address without overlaps. LoadCountries builds the
 * locations from the country column itself, while LoadCities reads them from a second file; both
 * return false on any error instead of throwing.
 */
using System;
using System.Net;
using System.Collections.Generic;
using CoreLib.IO;

namespace Ip2LocationOLD {
    public class IpLocationData {
        public string Country { get; set; }
        public string City { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    /// <summary>
    /// One address range from the CSV. Both ends are inclusive, since an address equal to Start or
    /// End is neither lower nor higher.
    /// </summary>
    class IpRange2Location {
        public IPAddress Start { get; set; }
        public IPAddress End { get; set; }
        public UInt64 LocationId { get; set; }

        /// <summary>
        /// returns true if the ip is lower than Start Address
        /// </summary>
        public bool IsIpLower(IPAddress ip) {
            var ipBytes = ip.GetAddressBytes();
            var startBytes = Start.GetAddressBytes();
            // An IPv4 address sorts below every IPv6 address, so it is in no range of the other family.
            if (ipBytes.Length != startBytes.Length) {
                return ipBytes.Length < startBytes.Length;
            }

            for (var i = 0; i < startBytes.Length; i++) {
                if (ipBytes[i] < startBytes[i]) {
                    return true;
                }
                if (ipBytes[i] > startBytes[i]) {
                    return false;
                }
            }
            // equal ip - not lower
            return false;
        }


        /// <summary>
        /// returns true if the ip is higher than End Address
        /// </summary>
        public bool IsIpHigher(IPAddress ip) {
            // Mirror of IsIpLower: a 16-byte IPv6 address counts as above any IPv4 End, and the
            // loop returns true at the first byte that exceeds End's.
            var ipBytes = ip.GetAddressBytes();
            var endBytes = End.GetAddressBytes();
            if (ipBytes.Length != endBytes.Length) {
                return ipBytes.Length > endBytes.Length;
            }

            for (var i = 0; i < endBytes.Length; i++) {
                if (ipBytes[i] > endBytes[i]) {
                    return true;
                }
                if (ipBytes[i] < endBytes[i]) {
                    return false;
                }
            }
            return false;
        }
    }

    public class Ip2Location {
        public static string CountriesFilename => "GeoIPCountryWhois.csv";
        public static string CountriesFilenameV6 => "GeoIPCountryWhoisV6.csv";
        /// <summary>
        /// Column 4 holds the country; IPv4 files take the range from columns 2 and 3, IPv6 files
        /// from columns 0 and 1, with quotes, spaces and apostrophes trimmed. The arrays are
        /// replaced only after the whole file is read, so a read or parse error returns false and
        /// leaves the earlier data in use.
        /// </summary>
        public bool LoadCountries(string countryPath, bool isIpV6 = false) {
            try {
                using (CsvReader reader = new CsvReader(countryPath)) {
                    List<IpRange2Location> _ipRng2Loc = new List<IpRange2Location>();
                    List<IpLocationData> _ipLocData = new List<IpLocationData>();
                    char[] fieldMarks = { '"', ' ', '\'' };
                    while (reader.ReadNextRecord()) {
                        // The loop below searches the countries seen so far; a match at zero-based
                        // position count gets the one-based id count + 1, so a row for the second
                        // country found gets 2 and GetLocation reads it back as _ipLocData[1].
                        UInt64 count = 0;
                        IpRange2Location rng = new IpRange2Location();
                        bool found = false;
                        UInt64 index = 0;
                        var country = reader.Fields[4].Trim(fieldMarks);
                        rng.Start = IPAddress.Parse(reader.Fields[isIpV6 ? 0 : 2].Trim(fieldMarks));
                        rng.End = IPAddress.Parse(reader.Fields[isIpV6 ? 1 : 3].Trim(fieldMarks));
                        //find exist in _country

                        foreach (var c in _ipLocData) {
                            if (country == c.Country) {
                                index = count + 1;
                                found = true;
                                break;
                            }
                            count += 1;
                        }

                        if (!found) {
                            IpLocationData ipl = new IpLocationData();
                            ipl.Country = country;
                            _ipLocData.Add(ipl);
                            // A new country's id is the list count just after Add, which is also
                            // its one-based position.
                            index = (UInt64)_ipLocData.Count;
                        }
                        rng.LocationId = index;
                        _ipRng2Loc.Add(rng);
                    }

                    this._ipRng2Loc = _ipRng2Loc.ToArray();
                    this._ipLocData = _ipLocData.ToArray();

                }
                return true;
            }
            catch {
                return false;
            }
        }

        /// <summary>
        /// Both files skip their first two records before parsing. Block rows give start, end and a
        /// location id; location rows give country in column 1, city in 3, latitude and longitude
        /// in 5 and 6. The ranges are assigned before the locations file is opened, so a failure
        /// there leaves the new ranges beside the previous locations.
        /// </summary>
        public bool LoadCities(string blocksPath, string locationPath) {
            try {
                using (CsvReader reader = new CsvReader(blocksPath)) {
                    List<IpRange2Location> _ipRng2Loc = new List<IpRange2Location>();
                    UInt64 recordCount = 0;

                    while (reader.ReadNextRecord()) {
                        if (recordCount++ < 2) {
                            continue;
                        }
                        IpRange2Location rng = new IpRange2Location();
                        rng.Start = IPAddress.Parse(reader.Fields[0]);
                        rng.End = IPAddress.Parse(reader.Fields[1]);
                        // GetLocation reads this id as the one-based position among the location
                        // records kept after the skipped rows, so id 1 maps to the first one.
                        rng.LocationId = Convert.ToUInt32(reader.Fields[2]);
                        _ipRng2Loc.Add(rng);
                    }
                    this._ipRng2Loc = _ipRng2Loc.ToArray();
                }

                using (CsvReader reader = new CsvReader(locationPath)) {
                    List<IpLocationData> _ipLocData = new List<IpLocationData>();
                    UInt64 recordCount = 0;

                    while (reader.ReadNextRecord()) {
                        if (recordCount++ < 2) {
                            continue;
                        }
                        IpLocationData loc = new IpLocationData();
                        loc.City = reader.Fields[3];
                        loc.Country = reader.Fields[1];
                        loc.Latitude = Convert.ToDouble(reader.Fields[5]);
                        loc.Longitude = Convert.ToDouble(reader.Fields[6]);
                        _ipLocData.Add(loc);
                    }
                    this._ipLocData = _ipLocData.ToArray();
                }
                return true;
            }
            catch {
                return false;
            }
        }

        private IpRange2Location[] _ipRng2Loc;
        private IpLocationData[] _ipLocData;

        public IpLocationData GetLocation(string ipStr) {
            var ip = IPAddress.Parse(ipStr);
            if (ip == null) {
                return null;
            }
            return GetLocation(ip);
        }

        public IpLocationData GetLocation(IPAddress ip) {
            // Returns null until a load has filled both arrays.
            if (_ipRng2Loc == null || _ipLocData == null) {
                return null;
            }
            var minIndex = 0;
            var maxIndex = _ipRng2Loc.Length - 1;
            while (maxIndex >= minIndex) {
                // Taking the midpoint as min plus half the gap keeps the sum from overflowing;
                // with 5 ranges the first probe is index 2.
                var i = minIndex + ((maxIndex - minIndex) / 2);

                // A probe range above the address rules out it and everything after; one below
                // rules out it and everything before, which relies on the ranges being in
                // ascending order.
                if (_ipRng2Loc[i].IsIpLower(ip)) {
                    maxIndex = i - 1;
                }
                else {
                    if (_ipRng2Loc[i].IsIpHigher(ip)) {
                        minIndex = i + 1;
                    }
                    else {
                        // The address lies inside this range; LocationId is one-based, hence the
                        // minus one.
                        return _ipLocData[_ipRng2Loc[i].LocationId - 1];
                    }
                }
            }
            // No range contains the address.
            return null;
        }
    }
}
