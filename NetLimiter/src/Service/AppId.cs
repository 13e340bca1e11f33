/*
 * Identifies an application by file path and an optional security identifier. Paths compare
 * ignoring case; wildcard matching and flags tell which parts are empty. A missing path is stored
 * as the NullPath marker, so after construction Path is never null or empty, and most flags test
 * that marker. ToString joins path and Sid, and the hash is taken from that text.
 */
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Runtime.Serialization;

// disable "missing comment" warnings
#pragma warning disable 1591

namespace NetLimiter.Service
{
    [DataContract]
    [Serializable]
    public class AppId : IEquatable<AppId>
    {
        /// <summary>
        /// Marker for an absent path; IsAppEmpty compares against it.
        /// </summary>
        public const string NullPath = "null-path";

        [DataMember]
        public string Path { get; protected set; }                

        [DataMember]
        public Sid Sid { get; protected set; }
                

        public AppId(string path, Sid sid)
        {
            Path = String.IsNullOrEmpty(path) ? NullPath : path;
            Sid = sid;
        }

        public AppId(string path)
        {
            Path = String.IsNullOrEmpty(path) ? NullPath : path;
            Sid = null;
        }

        public bool Equals(AppId other)
        {
            if (other == null)
                return false;

            // Paths compare ignoring case, so C:\A.exe equals c:\a.exe.
            return String.Compare(Path, other.Path, ignoreCase: true) == 0
                && Sid.Equals(Sid, other.Sid);
        }

        public bool EqualsWild(AppId other)
        {
            if (other == null)
                return false;

            return PathHelper.IsWildEqual(Path, other.Path)
                && Sid.Equals(Sid, other.Sid);
        }

        public bool IsWild => !IsAppEmpty && Path.IndexOf('*') > -1;

        public bool IsAppEmpty => Path == NullPath;

        /// <summary>
        /// The cast to object compares the reference, bypassing any equality operator on Sid.
        /// </summary>
        public bool IsSidEmpty => (object)Sid == null;

        public bool IsEmpty => IsAppEmpty && IsSidEmpty;

        public bool IsStorePackage => IsAppEmpty && Sid != null && Sid.IsStoreAppSid;

        public bool IsSvcPackage => IsAppEmpty && Sid != null && Sid.IsServiceSid;

        public override string ToString()
        {
            if ((object)Sid != null)
                return Path + " (" + Sid.ToString() + ")";

            // Path can be null after deserialization, which skips constructors.
            return Path ?? "";
        }

        /// <summary>
        /// Value equality as in the typed Equals; GetHashCode ignores case as it does.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as AppId);
        }

        public override int GetHashCode()
        {
            // Hashes the ToString text ignoring case, so ids that differ only in path case hash
            // alike.
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(ToString());
        }
    }
}
