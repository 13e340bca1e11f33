/*
 * Response to a license check, holding the registration data that comes back.
 */
using LicenseKeeper.Models;

namespace LicenseKeeper.Api.Server.License
{
    public class CheckLicenseResponse
    {
        public RegData RegData { get; set; }
    }
}
