/*
 * Reserves 16 bytes for native interop, though only the first two bytes hold a declared field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16)]
[UnsafeValueType]
[NativeCppClass]
internal struct _SYSTEMTIME
{
	private short year;
}
