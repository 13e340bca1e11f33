/*
 * Tests IP-range location lookup on small CSV files written into a temporary folder for each test.
 * Each test loads country or city tables into a fresh lookup object and queries addresses inside,
 * on the edge of and outside the loaded ranges. Misses, and addresses of the other IP family, are
 * expected to give null.
 */
using System;
using System.IO;
using Ip2LocationOLD;
using Xunit;

public class Ip2LocationTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for every test, so each test gets its own folder, which Dispose
    /// removes.
    /// </summary>
    private readonly string _dir = Path.Combine(Path.GetTempPath(), "ip2loc-" + Guid.NewGuid().ToString("N"));

    public Ip2LocationTests() { Directory.CreateDirectory(_dir); }

    public void Dispose() { Directory.Delete(_dir, true); }

    private string Write(string name, string text)
    {
        var path = Path.Combine(_dir, name);
        File.WriteAllText(path, text);
        return path;
    }

    [Fact]
    public void Countries_FindRangesAndMissOutside()
    {
        var path = Write(Ip2Location.CountriesFilename,
            "\"1.0.0.0\",\"1.0.0.255\",\"16777216\",\"16777471\",\"AU\",\"Australia\"\n" +
            "\"1.0.1.0\",\"1.0.3.255\",\"16777472\",\"16778239\",\"CN\",\"China\"\n" +
            "\"1.0.4.0\",\"1.0.7.255\",\"16778240\",\"16779263\",\"AU\",\"Australia\"\n");
        var ip2loc = new Ip2Location();
        Assert.True(ip2loc.LoadCountries(path));

        Assert.Equal("AU", ip2loc.GetLocation("1.0.0.7").Country);
        Assert.Equal("CN", ip2loc.GetLocation("1.0.3.255").Country);
        Assert.Null(ip2loc.GetLocation("9.9.9.9"));
        // An IPv6 address finds nothing in a table loaded from IPv4 rows.
        Assert.Null(ip2loc.GetLocation("100:7::"));
    }

    [Fact]
    public void CountriesV6_FindRange()
    {
        // These rows carry a space after each comma, which the loader has to tolerate.
        var path = Write(Ip2Location.CountriesFilenameV6,
            "\"2001:200::\", \"2001:200:ffff:ffff:ffff:ffff:ffff:ffff\", \"1\", \"2\", \"JP\", \"Japan\"\n" +
            "\"2001:208::\", \"2001:208:ffff:ffff:ffff:ffff:ffff:ffff\", \"3\", \"4\", \"SG\", \"Singapore\"\n");
        var ip2loc = new Ip2Location();
        // The second argument marks the file as holding IPv6 ranges.
        Assert.True(ip2loc.LoadCountries(path, true));

        Assert.Equal("SG", ip2loc.GetLocation("2001:208::1").Country);
        // 2001:209::1 lies past the last range; the IPv4 query below misses because only IPv6 rows
        // are loaded.
        Assert.Null(ip2loc.GetLocation("2001:209::1"));
        Assert.Null(ip2loc.GetLocation("32.1.2.0"));
    }

    [Fact]
    public void Cities_FindCityOfRange()
    {
        // The first two lines of each city file are a title and a column header, and data starts
        // on the third.
        var blocks = Write("GeoLiteCity-Blocks.csv",
            "A title line\n" +
            "startIpNum,endIpNum,locId\n" +
            "\"16777216\",\"16777471\",\"2\"\n" +
            "\"16777472\",\"16778239\",\"1\"\n");
        // The quoted Melbourne, VIC keeps its comma inside one field, and the empty trailing
        // columns end the rows.
        var locations = Write("GeoLiteCity-Location.csv",
            "A title line\n" +
            "locId,country,region,city,postalCode,latitude,longitude,metroCode,areaCode\n" +
            "1,\"CN\",\"22\",\"Beijing\",\"\",39.9289,116.3883,,\n" +
            "2,\"AU\",\"07\",\"Melbourne, VIC\",\"\",-37.8167,144.9667,,\n");
        var ip2loc = new Ip2Location();
        Assert.True(ip2loc.LoadCities(blocks, locations));

        var loc = ip2loc.GetLocation(System.Net.IPAddress.Parse("1.0.0.1"));
        Assert.Equal("Melbourne, VIC", loc.City);
        Assert.Equal("AU", loc.Country);
        Assert.Equal(-37.8167, loc.Latitude);
        Assert.Equal(144.9667, loc.Longitude);
        Assert.Equal("Beijing", ip2loc.GetLocation("1.0.2.0").City);
        Assert.Null(ip2loc.GetLocation("1.0.4.0"));
    }

    [Fact]
    public void LoadCountries_MissingFile_ReturnsFalse()
    {
        // A missing file gives false rather than an exception.
        Assert.False(new Ip2Location().LoadCountries(Path.Combine(_dir, "none.csv")));
    }
}
