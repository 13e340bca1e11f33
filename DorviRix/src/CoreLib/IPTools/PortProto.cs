/*
 * Two enums label a port's transport protocol and whether its listing is official.
 */
namespace CoreLib.IPTools
{
    using System.Net.Sockets;

    public enum PortProto { None = 0, TCP = 1, UDP = 2, DCCP = 3, SCTP = 4 }
    public enum PortStatus { Official = 0, Unofficial = 1 }
}
