/*
 * Gives a native-interop value type a fixed 4-byte layout, with one int at offset 0 and a nested
 * 4-byte int type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 4)]
[NativeCppClass]
internal struct NL4_BLOCK1
{
	[FieldOffset(0)]
	private int value;

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct IPv4
	{
		private int address;
	}
}
