/*
 * Holds one shared constant: the help link for registration.
 */
namespace NetLimiter
{
    public static class Common
    {
        public const string RegHelpLink = "https://vendor.example/docs/registration";
    }
}
