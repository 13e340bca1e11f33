/*
 * Names three license kinds: SingleUser, Site and Enterprice.
 */
namespace NetLimiter.Service
{
  public enum NLLicenseType
  {
    SingleUser,

    Site,

    Enterprice,
  }
}
