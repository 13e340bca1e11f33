/*
 * Holds one registry subkey, named by the subclass, under a root key passed to Initialize. It
 * opens that key for writing. If opening is refused, it takes ownership, rewrites the key's
 * security and opens it again; a missing key is created with the default security. Initialize must
 * run before GetAccessRules or CheckAccess.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

using System.Security.Principal;
using System.Security.AccessControl;

namespace NetLimiter.Service.Security
{
    abstract class RightObject : IDisposable
    {
        RegistryKey _rootKey;
        RegistryKey _regKey;

        public abstract Rights Rights { get; }
        public abstract string Name { get; }

        public RegistryKey RegistryKey => _regKey;

        /// <summary>
        /// If the subkey exists but cannot be opened for writing, OpenSubKey throws
        /// SecurityException, TryFixSecurity resets the owner and the rules, and Open is tried
        /// again. If the subkey is absent, OpenSubKey returns null and the key is created below.
        /// </summary>
        public virtual void Initialize(RegistryKey rootKey)
        {
            RegistrySecurity regSec = null;
            _rootKey = rootKey;

            try
            {
                Open(rootKey);
                _regKey = rootKey.OpenSubKey(Name, true);

            }
            catch (System.Security.SecurityException)
            {
                TryFixSecurity(rootKey);
                Open(rootKey);
            }

            if (_regKey == null)
            {   // we only get here if the reg key wasnt created in rootKey yet
                if (regSec == null)
                {
                    regSec = this.GetDefaultSecurity();
                }
                _regKey = rootKey.CreateSubKey(this.Name, RegistryKeyPermissionCheck.Default, regSec);
            }
        }

        void Open(RegistryKey rootKey)
        {
            _regKey = rootKey.OpenSubKey(this.Name, true);

        }

        protected void TryFixSecurity(RegistryKey rootKey)
        {
            // Ownership is taken first because setting the owner needs only TakeOwnership rights.
            // As owner, the process can then open the key with ChangePermissions to replace its
            // rule list.
            using (var regAdminKey = rootKey.OpenSubKey(this.Name, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.TakeOwnership))
            {

                var localSysIdentity = System.Security.Principal.WindowsIdentity.GetCurrent().User;

                var regSec = new RegistrySecurity();
                regSec.SetOwner(localSysIdentity);
                regAdminKey.SetAccessControl(regSec);
            }

            using (var regKey = rootKey.OpenSubKey(this.Name, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.ChangePermissions))
            {
                regKey.SetAccessControl(this.GetDefaultSecurity());
            }
        }

        protected virtual RegistrySecurity GetDefaultSecurity()
        {
            RegistrySecurity regSec = new RegistrySecurity();
            // localsystem has to have full control
            var localSysIdentity = System.Security.Principal.WindowsIdentity.GetCurrent().User;

            regSec.AddAccessRule(new RegistryAccessRule(localSysIdentity, RegistryRights.FullControl, AccessControlType.Allow));
            regSec.SetOwner(localSysIdentity);

            localSysIdentity = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
            regSec.AddAccessRule(new RegistryAccessRule(localSysIdentity, RegistryRights.FullControl, AccessControlType.Allow));

            localSysIdentity = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
            regSec.AddAccessRule(new RegistryAccessRule(localSysIdentity, RegistryRights.FullControl, AccessControlType.Allow));

            // Protects the rule list from inheritance and drops inherited rules rather than
            // copying them, so only the three full-control entries above apply.
            regSec.SetAccessRuleProtection(true, false);

            return regSec;
        }

        public IEnumerable<RegistryAccessRule> GetAccessRules()
        {
            // Returns both explicit and inherited rules, with their identities given as
            // SecurityIdentifier values.
            return _regKey.GetAccessControl().GetAccessRules(true,true, typeof(SecurityIdentifier)).Cast<RegistryAccessRule>();
        }

        void Close()
        {
            // The null check lets Close run more than once without disposing the key twice.
            if (_regKey != null)
            {
                _regKey.Dispose();
                _regKey = null;
            }
        }

        public void Dispose()
        {
            Close();
            GC.SuppressFinalize(this);
        }

        ~RightObject()
        {
            Close();
        }

        public AccessType CheckAccess()
        {
            try
            {
                // Opening with SetValue rights throws when the process lacks them, and that is
                // mapped to Deny. A missing subkey returns null without throwing, and disposing
                // null in a using block is allowed, so that case reports Allow.
                using (var rkey = _rootKey.OpenSubKey(this.Name, RegistryKeyPermissionCheck.Default, RegistryRights.SetValue))
                {
                    return AccessType.Allow;
                }
            }
            catch
            {
                return AccessType.Deny;
            }
        }
    }
}
