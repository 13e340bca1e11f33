/*
 * Holds a local and a remote Ip2LocVersion side by side.
 */
namespace DorviRix
{
    public class Ip2LocVersions
    {
        public Ip2LocVersion Local { get; set; }
        public Ip2LocVersion Remote { get; set; }
    }
}
