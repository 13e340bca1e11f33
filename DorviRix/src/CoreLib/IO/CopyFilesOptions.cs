/*
 * Bit flags for a copy of files; values can be combined with bitwise OR.
 */
namespace CoreLib.IO
{
    using System;

    [Flags]
    public enum CopyFilesOptions:int
    {
        Recursive = 0x04,
        CreateDstDir = 0x01,
        Overwrite = 0x02
    }
}
