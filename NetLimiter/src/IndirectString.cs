using System;
using System.Runtime.InteropServices;
using System.Text;

namespace NetLimiter
{
    /// <summary>
    /// Resolves registry strings of the form "@file,-id" (Windows indirect strings) to their text.
    /// </summary>
    public static class IndirectString
    {
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        static extern int SHLoadIndirectString(string source, StringBuilder outBuf, int outBufSize, IntPtr reserved);

        /// <summary>
        /// A plain value is returned as it is; fallback is returned for no value or one that
        /// cannot be read.
        /// </summary>
        public static string Translate(string value, string fallback)
        {
            if (string.IsNullOrEmpty(value))
                return fallback;

            if (value[0] != '@')
                return value;

            try
            {
                var text = new StringBuilder(1024);
                if (SHLoadIndirectString(value, text, text.Capacity, IntPtr.Zero) == 0)
                    return text.ToString();
            }
            catch (DllNotFoundException)
            { }

            return fallback;
        }
    }
}
