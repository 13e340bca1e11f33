namespace NetLimiter
{
    public static class FilterExtensions
    {
        /// <summary>
        /// The file name of the path, its last part after '\' or '/'.
        /// </summary>
        public static string CreateFilterNameFromPath(string path)
        {
            return path.Substring(path.LastIndexOfAny(new[] { '\\', '/' }) + 1);
        }
    }
}
