/*
 * Keeps a fixed catalog of the notifications the service can raise. Each public static field is
 * built through Register, which appends it to the shared _all list. As a result, All and Find see
 * exactly the notifications declared here, in declaration order. Severity, muting, dismissal, help
 * link, optional action and removal on startup are fixed for each entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NetLimiter.Service.Notifications
{
    public class KnownNotification
    {
        /// <summary>
        /// Must stay declared above the registered fields. Static initializers run in textual
        /// order, so if this were moved below them, Register would call Add on a null list and the
        /// type would fail to initialize.
        /// </summary>
        private static List<KnownNotification> _all = new List<KnownNotification>();

        /// <summary>
        /// The only entry flagged to be removed on startup.
        /// </summary>
        public static readonly KnownNotification BfeNotRunning = Register("notifid-BFE-not-running",
              NotificationSeverity.High,
              "BFE not running",
              "Windows Base Filtering Engine (BFE) has stopped. NetLimiter can't work without BFE.",
              isMuteable: true,
              helpLink: "https://www.vendor.example/docs/product-overview/system-requirements/base-filtering-engine",
              removeOnStartup: true);

        /// <summary>
        /// The only entry that cannot be muted.
        /// </summary>
        public static readonly KnownNotification LicenseExpiration = Register("notifid-lic-expiration",
              NotificationSeverity.High,
              "NetLimiter expiration",
              "NetLimiter expiration days left: {DaysLeft}",
              isMuteable: false,
              helpLink: Common.RegHelpLink
              );

        public static readonly KnownNotification SubscriptionCancelled = Register("notifid-subscription-cancelled",
              NotificationSeverity.High,
              "Subscription cancelled",
              "The license is no longer valid, the subscription has been cancelled.",
              isMuteable: true,
              helpLink: Common.RegHelpLink
              );

        /// <summary>
        /// This entry and StatsDbNotEnoughSpace are the only dismissible ones and the only ones
        /// with a LangId; this one alone names an Action.
        /// </summary>
        public static readonly KnownNotification StatsDbLarge = Register("notifid-statsdb-large",
              NotificationSeverity.High,
              "Stats db is too large",
              "Stats database exceeded user set size. Current size is {size} GB.",
              langId: "NotifStatsdbLarge",
              isMuteable: true,
              isDismissible: true,
              action: "OpenStatsManager",
              helpLink: "https://vendor.example/docs/stats/stats-manager-version-5"
              );

        public static readonly KnownNotification StatsDbNotEnoughSpace = Register("notifid-statsdb-notenoughspace",
          NotificationSeverity.High,
          "Not enough free space on drive {drive}",
          "Not enough free space on drive {drive}. Traffic statistics can't be saved. Please, clear some space on the drive.",
          langId: "NotifStatsDbNotEnoughSpace",
          isMuteable: true,
          isDismissible: true);

        /// <summary>
        /// A read-only wrapper over the live list, not a copy.
        /// </summary>
        public static ReadOnlyCollection<KnownNotification> All => _all.AsReadOnly();

        public string Id { get; private set; }
        public NotificationSeverity Severity { get; protected set; }
        public string Message { get; private set; }
        public string Description { get; private set; }
        public string LangId { get; private set; }
        public bool IsMuteable { get; private set; }
        public bool RemoveOnStartup { get; private set; }
        public bool IsDismissible { get; private set; }
        public string HelpLink { get; private set; }
        public string Action { get; private set; }

        /// <summary>
        /// Parameters left out keep their defaults: muteable, not dismissible, no action or help
        /// link, and not removed on startup.
        /// </summary>
        private static KnownNotification Register(string id, NotificationSeverity severity, string message, string description, string langId = null, bool isMuteable = true, bool isDismissible = false, string action = null, string helpLink = null, bool removeOnStartup = false)
        {
            var notif = new KnownNotification()
            {
                Id = id,
                Severity = severity,
                Message = message,
                Description = description,
                LangId = langId,
                IsMuteable = isMuteable,
                IsDismissible = isDismissible,
                Action = action,
                HelpLink = helpLink,
                RemoveOnStartup = removeOnStartup
            };
            _all.Add(notif);
            return notif;
        }

        /// <summary>
        /// Matching ignores case and takes the first hit. An unknown or null id gives null, since
        /// string.Equals with one null side is false.
        /// </summary>
        public static KnownNotification Find(string id)
            => _all.FirstOrDefault(x => string.Equals(x.Id, id, StringComparison.InvariantCultureIgnoreCase));

    }
}
