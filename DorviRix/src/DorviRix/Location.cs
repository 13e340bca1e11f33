/*
 * Holds one geographic location record keyed by Id, with a comparer telling where an id lies
 * relative to it.
 */
namespace DorviRix
{
    public class Location
    {
        public uint Id { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Town { get; set; }
        public string Province { get; set; }
        public string Country { get; set; }
        public string CountryCode { get; set; }

        /// <summary>
        /// Returns 1 when id comes after l.Id, -1 when before; e.g. Id 10 against id 12 gives 1.
        /// </summary>
        public static int Compare(Location l, uint id)
        {
            if (l.Id > id)
            {
                return -1;
            }
            else if (l.Id < id)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }



    }
}
