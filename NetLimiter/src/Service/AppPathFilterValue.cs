/*
 * Wraps a filter path string for data-contract serialization as appPath with member path, rejects
 * paths of 260 or more characters, and converts implicitly to and from string.
 */
using System;
using System.Runtime.Serialization;

namespace NetLimiter.Service
{
    [Serializable]
    [DataContract(Name = "appPath")]
    public class AppPathFilterValue
    {

        [DataMember(Name = "path")]
        private string _path;

        public string Path => _path;

        public AppPathFilterValue(string path)
        {
            // A 259-character path passes and a 260-character one throws; a null path fails on
            // Length before this check.
            if(path.Length >= 260)
            {
                throw new ArgumentException($"Path length greater then MAX_PATH");
            }
            _path = path;
        }

        public static implicit operator AppPathFilterValue(string path)
        {
            return new AppPathFilterValue(path);
        }

        public static implicit operator string(AppPathFilterValue path)
        {
            return path.Path;
        }
    }
}
