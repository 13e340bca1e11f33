/*
 * Declares one severity level, High, with the value zero.
 */
namespace NetLimiter.Service.Notifications
{
    public enum NotificationSeverity
    {
        High
    }
}
