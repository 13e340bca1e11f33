using System;

namespace DorviRix
{
    [Serializable]
    public class IpRangeV4
    {
        public uint LocationId { get; set; }
        public uint StartIp { get; set; }
        public uint EndIp { get; set; }
        /// <summary>
        /// Returns 1 when the range lies below ip, -1 when above, 0 when inside; bounds are
        /// inclusive, e.g. 10..20 against 20 gives 0.
        /// </summary>
        public static int Compare(IpRangeV4 rng, uint ip)
        {
            // Is the IP after the Range?  than return 1, and vice versa
            if (rng.EndIp < ip)
            {
                return 1;
            }
            if (rng.StartIp > ip)
            {
                return -1;
            }
            return 0;
        }
    }
}
