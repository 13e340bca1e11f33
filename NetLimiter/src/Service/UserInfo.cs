/*
 * Lists the accounts that have a profile on the local machine, pairing each SID with a readable
 * name in a serializable data contract.
 */
using Microsoft.Win32;
using NetLimiter.Service;
using NLInterop;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace NetLimiter.Service
{
    [DataContract]
    [Serializable]
    public class UserInfo
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public Sid Sid { get; set; }

        public static List<UserInfo> GetLocalUsers()
        {
            List<UserInfo> res = new List<UserInfo>();
            // Each subkey name under ProfileList is read as a SID string. If the key cannot be
            // opened, the result is an empty list.
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList"))
            {
                if (key != null)
                {
                    var subKeyNames = key.GetSubKeyNames();
                    foreach (var keyName in subKeyNames)
                    {
                        // A subkey whose name fails to parse or resolve is skipped without
                        // logging, so the list may be shorter than the subkey count.
                        try
                        {
                            var sid = NetLimiter.Service.Sid.FromString(keyName);

                            var userName = NLInterop.AppIdHelper.GetSidName(sid.Bytes);


                            // When the name lookup returns null, the SID string itself serves as
                            // the name.
                            if (userName == null)
                                userName = keyName;

                            res.Add(
                                new UserInfo()
                                {
                                    Sid = sid,
                                    Name = userName
                                }
                            );
                        }
                        catch
                        {

                        }

                    }

                }
            }
            return res;
        }
    }

}
