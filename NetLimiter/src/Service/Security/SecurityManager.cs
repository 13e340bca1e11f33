/*
 * Authorizes the current Windows caller against a table of SID rows, each holding allowed and
 * denied rights. CheckAccess looks up the caller's own SID and then each group SID through the
 * private per-SID lookup, and ThrowDeny raises the denial exception. The table is given at
 * construction and can be replaced with SetAccessTable. CreateDefaultAccessTable builds a starting
 * table for the built-in Users and Administrators groups, and AccessTableRow resolves an identity
 * to the SID used for matching.
 */
using Microsoft.Extensions.Logging;
using NetLimiter.Service.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;


namespace NetLimiter.Service.Security
{
    public class SecurityManager 
    {
        static readonly Microsoft.Extensions.Logging.ILogger<SecurityManager> _logger = 
            Microsoft.Extensions.Logging.LoggerFactoryExtensions.CreateLogger<SecurityManager>(NetLimiter.Logging.LoggerFactory);

        List<AccessTableRow> _table;

        public SecurityManager(List<AccessTableRow> table)
        {
            this._table = table;
        }


        /// <summary>
        /// 
        /// this is the place where authorization is performed
        /// 
        /// </summary>
        /// <param name="right"></param>
        public void CheckAccess(Rights right)
        {
            var ident = WindowsIdentity.GetCurrent();

            // The user's own row is consulted first, and an explicit deny ends the check at once
            // because ThrowDeny always throws. A null result leaves the decision to the groups.
            var access = CheckAccess(ident.User, right);
            if (access == false)
            {
                ThrowDeny(right);
            }

            // A group with an explicit deny wins over every allow, even one already granted by the
            // user row or an earlier group. At least one allow from the user or a group is
            // required. For example, with no user row, Users allowing and another group denying,
            // the call throws.
            foreach (IdentityReference identRef in ident.Groups)
            {
                var sid = (SecurityIdentifier)identRef.Translate(typeof(SecurityIdentifier));
                var groupAccess = CheckAccess(sid, right);



                if (groupAccess == false)
                    ThrowDeny(right);
                else if (groupAccess == true)
                    access = true;
            }

            // Access is still null here when no row matched or no matching row mentioned the
            // right, so the default is to deny.
            if (access != true)
                ThrowDeny(right);
        }

        private bool? CheckAccess(SecurityIdentifier sid, Rights right)
        {
            // Only the first row with the SID counts. A row that lists the right as both allowed
            // and denied is treated as allowing, because the allow test runs first. HasFlag needs
            // every bit of a combined right to be present.
            var row = _table.FirstOrDefault(x => x.Sid == sid);
            if (row != null)
            {
                if (row.AllowedRights.HasFlag(right))
                    return true;
                else if (row.DeniedRights.HasFlag(right))
                    return false;
            }
            return null;
        }




        public void ThrowDeny(Rights right)
        {
            var ident = WindowsIdentity.GetCurrent();

            // The exception is marked as remote when the requested right contains RemoteConnect.
            throw new AccessDeniedException(right, ident.Name) { RemoteAccess = right.HasFlag(Rights.RemoteConnect) };
        }

        internal void SetAccessTable(List<AccessTableRow> table)
        {
            this._table = table;
        }

        public static List<Api.AccessTableRow> CreateDefaultAccessTable()
        {
            var accessTable = new List<Api.AccessTableRow>();


            // Both groups get Monitor and Control with nothing denied. A group whose name cannot
            // be resolved is logged and left out, so the list can hold fewer than two rows.
            AccessTableAddWellKnownSid(accessTable, WellKnownSidType.BuiltinUsersSid, Rights.Monitor | Rights.Control, 0);
            AccessTableAddWellKnownSid(accessTable, WellKnownSidType.BuiltinAdministratorsSid, Rights.Monitor | Rights.Control, 0);

            return accessTable;
        }
        static void AccessTableAddWellKnownSid(List<Api.AccessTableRow> accessTable, WellKnownSidType sidType, Rights allow, Rights deny)
        {
            try
            {
                var sid = new SecurityIdentifier(sidType, null);
                var account = (NTAccount)sid.Translate(typeof(NTAccount));

                accessTable.Add(new Api.AccessTableRow(account.Value, sid.ToString())
                {
                    AllowedRights = allow,
                    DeniedRights = deny
                });
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to initialize access table: {sidType}", sidType.ToString());
            }
        }
    }

    public class AccessTableRow
    {

        static readonly Microsoft.Extensions.Logging.ILogger<AccessTableRow> _logger = 
            Microsoft.Extensions.Logging.LoggerFactoryExtensions.CreateLogger<AccessTableRow>(NetLimiter.Logging.LoggerFactory);
        public SecurityIdentifier Sid { get; protected set; }

        public AccessTableRow( IdentityReference identity)
        {
            SetIdentity(identity);
        }

        public void SetIdentity(IdentityReference identity)
        {
            if (identity == null) throw new ArgumentNullException(nameof(identity));
            // A failed translation is logged and rethrown as NLException naming the identity. When
            // SetIdentity fails on an existing row, the previous Sid is kept.
            try
            {
                this.Sid = (SecurityIdentifier)identity.Translate(typeof(SecurityIdentifier));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "SetIdentity failed");
                throw new NLException("Failed to resolve the identity " + identity.Value, ex);
            }

        }

        public Rights AllowedRights
        {
            get;set;
        }

        public Rights DeniedRights
        {
            get; set;
        }
    }


}
