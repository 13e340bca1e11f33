/*
 * Enum choosing network or host byte order; Network is the zero default.
 */
namespace CoreLib.Net
{
    using System.Net.Sockets;
    using System.Security.Cryptography;

    public enum ByteOrder { Network = 0, Host = 1 }
}
