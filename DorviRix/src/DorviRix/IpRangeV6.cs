using System;

namespace DorviRix
{
    public class IpRangeV6
    {
        public uint LocationId { get; set; }
        public byte[] StartIp { get; set; }
        public byte[] EndIp { get; set; }

        /// <summary>
        /// Compares as 16-byte numbers with the highest index most significant; shorter arrays are
        /// padded with zero bytes.
        /// </summary>
        public static int Compare(IpRangeV6 rng, byte[] ip)
        {
            // Is the IP after the Range?  than return 1, and vice versa

            int byteCompareIx = 0;

            // First compare the range end with the ip.  This looks like the following (TEST = IP):
            // has to be Smallest first
            // 123456789ABCDEF
            // aaa\
            //    \  TEST
            //    /
            // bbbb
            byteCompareIx = 15;
            while (byteCompareIx >= 0)
            {
                // A missing byte counts as 0, so a 4-byte address compares like one padded to 16
                // bytes.
                byte test = (byte)(ip.Length <= byteCompareIx ? 0 : ip[byteCompareIx]);
                byte high = (byte)(rng.EndIp.Length <= byteCompareIx ? 0 : rng.EndIp[byteCompareIx]);

                if (high < test)
                {
                    return 1;
                }
                else if (high > test)
                {
                    // End is above ip at this byte, so ip is not after the range; go on to test
                    // the start.
                    break;
                }

                byteCompareIx--;
            }

            // Special treatment for the case where TEST is equal to the end of the range
            //01
            //  \  EQUALS END OF RANGE
            //  /
            //02
            if (byteCompareIx == -1) return 0;

            // Now compare range start with ip
            byteCompareIx = 15;
            while (byteCompareIx >= 0)
            {
                byte test = (byte)(ip.Length <= byteCompareIx ? 0 : ip[byteCompareIx]);
                byte low = (byte)(rng.StartIp.Length <= byteCompareIx ? 0 : rng.StartIp[byteCompareIx]);

                // The start is above ip, so ip lies before the range.
                if (low > test)
                {
                    return -1;
                }
                else if (low < test)
                {
                    break;
                }

                byteCompareIx--;
            }

            // No issues found, so we are within the range
            return 0;
        }
    }
}
