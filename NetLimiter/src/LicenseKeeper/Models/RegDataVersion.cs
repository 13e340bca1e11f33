/*
 * Names the two registration data versions, V0 and V1, which have the values 0 and 1.
 */
using Newtonsoft.Json;

namespace LicenseKeeper.Models
{
    public enum RegDataVersion
    {
        V0,
        V1
    }
}
