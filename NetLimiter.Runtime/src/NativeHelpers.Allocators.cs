/*
 * Static helpers that back the native containers: they allocate and release element arrays, move
 * raw pointers in and out of slots, and wrap iterators and strings. Every Allocate*Array method
 * follows the same path. It compares the count with the largest value whose byte size fits in 64
 * bits and sends larger counts to ken. It then multiplies by the element size and takes memory
 * from AllocateObject below 4096 bytes or from keb at 4096 and above, while a size of zero gives
 * null. The Max*Count methods return those same bounds, so a count they accept never overflows the
 * matching allocator. Pointer slots are read and written as raw 8-byte longs, which ties every
 * Assign*, Exchange* and iterator helper to 64-bit pointers.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Runtime.Standard;

internal unsafe partial class NativeHelpers
{
	/// <summary>
	/// Imported from the C runtime with the cdecl convention. FreeAftBlock and FreeAftBlockAlt call
	/// it only after checking that the stored pointer is non-null.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint = "free", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void free(void* p0);

	/// <summary>
	/// Declared extern with no DllImport, so its body is supplied by unmanaged code. The second
	/// argument is a byte count, which DeallocateUsBlock and DeallocateUpBlock fix at 24 and 40.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void delete(void* p0, ulong p1);

	/// <summary>
	/// The body is empty, so a call reads and changes neither the allocator nor the element.
	/// </summary>
	internal static void DestroyRbElement(rb* allocator, mu* _Ptr)
	{
	}

	/// <summary>
	/// Forwards both arguments unchanged to ResolveAacNode, which reads the container's leading 8
	/// bytes before calling jwr.
	/// </summary>
	internal static unsafe aac* ResolveRpNode(rp* container, acn* _Val)
	{
		return ResolveAacNode(container, _Val);
	}

	/// <summary>
	/// Returns its argument unchanged. The Identity* helpers here add no checks, so a null pointer
	/// comes back as null.
	/// </summary>
	internal static unsafe se* IdentitySe(se* _Val)
	{
		return _Val;
	}

	internal static unsafe oj* IdentityOj(oj* _Val)
	{
		return _Val;
	}

	internal static void DestroyWpElement(wp* allocator, ir* _Ptr)
	{
	}

	internal static void DestroyWrElement(wr* allocator, io* _Ptr)
	{
	}

	internal static void DestroyQiElement(qi* allocator, er* _Ptr)
	{
	}

	internal static unsafe Record56Slot084** IdentityOyPointer(Record56Slot084** _Arg)
	{
		return _Arg;
	}

	internal static unsafe Record24Slot085** IdentityOuPointer(Record24Slot085** _Arg)
	{
		return _Arg;
	}

	internal static unsafe Record24Slot086** IdentityWqPointer(Record24Slot086** _Arg)
	{
		return _Arg;
	}

	internal static unsafe Record24Slot087** IdentityWoPointer(Record24Slot087** _Arg)
	{
		return _Arg;
	}

	internal static unsafe Record24Slot089** IdentityOsPointer(Record24Slot089** _Arg)
	{
		return _Arg;
	}

	internal static unsafe Record24Slot080** IdentityUsPointer(Record24Slot080** _Val)
	{
		return _Val;
	}

	internal static unsafe Record24Slot080** IdentityUsPointerAlt(Record24Slot080** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Releases one block through delete with the size fixed at 24 bytes. The allocator argument is
	/// never read, so only the pointer and that constant reach delete.
	/// </summary>
	internal static unsafe void DeallocateUsBlock(aae* _Al, Record24Slot080* _Ptr)
	{
		delete((void*)_Ptr, 24uL);
	}

	/// <summary>
	/// The body is empty, so the pointer slot and the block it names are left as they are.
	/// </summary>
	internal static unsafe void DestroyUsPointer(Record24Slot080** _Obj)
	{
	}

	internal static unsafe Record40Slot079** IdentityUpPointer(Record40Slot079** _Val)
	{
		return _Val;
	}

	internal static unsafe Record40Slot079** IdentityUpPointerAlt(Record40Slot079** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// The same as DeallocateUsBlock, except that delete receives 40 as the block size. The
	/// allocator argument is again unused.
	/// </summary>
	internal static unsafe void DeallocateUpBlock(aag* _Al, Record40Slot079* _Ptr)
	{
		delete((void*)_Ptr, 40uL);
	}

	internal static unsafe void DestroyUpPointer(Record40Slot079** _Obj)
	{
	}

	/// <summary>
	/// Copies the 8-byte pointer stored at source into _Obj. The source slot keeps its value, so
	/// both slots then hold the same address. Every Assign*Pointer below works this way.
	/// </summary>
	internal static unsafe void AssignOlPointer(ol** _Obj, ol** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	internal static unsafe void AssignOwPointer(ow** _Obj, ow** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	internal static unsafe void AssignPaPointer(pa** _Obj, pa** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	internal static unsafe void AssignPcPointer(pc** _Obj, pc** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	internal static unsafe void AssignPePointer(pe** _Obj, pe** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	internal static unsafe void AssignPgPointer(pg** _Obj, pg** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	internal static unsafe void AssignPiPointer(pi** _Obj, pi** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	internal static unsafe void AssignPkPointer(pk** _Obj, pk** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	internal static unsafe void AssignPmPointer(pm** _Obj, pm** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	internal static unsafe void AssignUpPointer(Record40Slot079** _Obj, Record40Slot079** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	internal static void DestroyAagElement(aag* allocator, oj* _Ptr)
	{
	}

	internal static unsafe void AssignUsPointer(Record24Slot080** _Obj, Record24Slot080** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	internal static void DestroyAaeElement(aae* allocator, se* _Ptr)
	{
	}

	/// <summary>
	/// Reads the old pointer from _Val, overwrites the slot with the pointer held at _New_val, then
	/// returns the saved old value. For example, if the slot holds A and *_New_val holds B, the
	/// slot becomes B and A is returned. These are plain reads and writes, not an atomic exchange.
	/// </summary>
	internal static unsafe Record24Slot085* ExchangeOuPointer(Record24Slot085** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (Record24Slot085*)result;
	}

	internal static unsafe Record24Slot086* ExchangeWqPointer(Record24Slot086** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (Record24Slot086*)result;
	}

	internal static unsafe Record24Slot087* ExchangeWoPointer(Record24Slot087** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (Record24Slot087*)result;
	}

	internal static unsafe ow* ExchangeOwPointer(ow** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (ow*)result;
	}

	internal static unsafe pa* ExchangePaPointer(pa** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (pa*)result;
	}

	internal static unsafe pc* ExchangePcPointer(pc** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (pc*)result;
	}

	internal static unsafe pe* ExchangePePointer(pe** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (pe*)result;
	}

	internal static unsafe pg* ExchangePgPointer(pg** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (pg*)result;
	}

	internal static unsafe pi* ExchangePiPointer(pi** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (pi*)result;
	}

	internal static unsafe pk* ExchangePkPointer(pk** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (pk*)result;
	}

	internal static unsafe pm* ExchangePmPointer(pm** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (pm*)result;
	}

	internal static unsafe Record56Slot084* ExchangeOyPointer(Record56Slot084** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (Record56Slot084*)result;
	}

	/// <summary>
	/// Returns the byte size of _Count 40-byte elements. 461168601842738790 is the largest count
	/// whose product by 40 fits in 64 bits (461168601842738790 × 40 = 18446744073709551600), so any
	/// larger count goes to ken before the multiply.
	/// </summary>
	internal static ulong MaxElementsFor40Bytes(ulong _Count)
	{
		if (_Count > 461168601842738790uL)
		{
			ken();
		}
		return _Count * 40;
	}

	internal static unsafe xi* IdentityXiPointer(xi* _Val)
	{
		return _Val;
	}

	internal static void DestroyAcjElement(acj* element)
	{
	}

	/// <summary>
	/// The return value is marshalled as a one-byte bool. The comparer argument is not read, and
	/// the result comes straight from jvs on the two values.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EqualSeValues(fo* comparer, se* _Left, se* _Right)
	{
		return jvs(_Left, _Right);
	}

	/// <summary>
	/// Reinterprets the pointer only. No memory is read or written, and a null input returns null,
	/// as with every Cast* helper here.
	/// </summary>
	internal static unsafe aae* CastToAae(Record16Slot004* source)
	{
		return (aae*)source;
	}

	/// <summary>
	/// Returns a fixed bound without reading the allocator. It equals the guard in AllocateWoArray
	/// and AllocateWqArray, the largest count of 24-byte elements whose total still fits in 64
	/// bits.
	/// </summary>
	internal static unsafe ulong MaxAaeCount(aae* allocator)
	{
		return 768614336404564650uL;
	}

	internal static unsafe aae* CastPzToAae(pz* source)
	{
		return (aae*)source;
	}

	internal static unsafe py* CastUqToPy(uq* source)
	{
		return (py*)source;
	}

	/// <summary>
	/// 4611686018427387903 is the same bound AllocateIntArray uses for 4-byte ints:
	/// 4611686018427387903 × 4 = 18446744073709551612.
	/// </summary>
	internal static unsafe ulong MaxPyCount(px* allocator)
	{
		return 4611686018427387903uL;
	}

	/// <summary>
	/// The comparer argument is ignored, and the answer is whatever jvv returns for the two values.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EqualOjValues(fn* comparer, oj* _Left, oj* _Right)
	{
		return jvv(_Left, _Right);
	}

	internal static unsafe aag* CastWkToAag(Record16Slot003* source)
	{
		return (aag*)source;
	}

	internal static unsafe ulong MaxAagCount(aag* allocator)
	{
		return 461168601842738790uL;
	}

	internal static unsafe aag* CastPwToAag(pw* source)
	{
		return (aag*)source;
	}

	internal static unsafe vf* CastQfToVf(Record16Slot013* source)
	{
		return (vf*)source;
	}

	/// <summary>
	/// First rejects an overflowing count, then takes 24 bytes per element and chooses the memory
	/// source by total size. For example, 100 elements are 2400 bytes and go to AllocateObject,
	/// while 200 elements are 4800 bytes and go to keb.
	/// </summary>
	internal static unsafe Record24Slot087* AllocateWoArray(wp* allocator, ulong _Count)
	{
		if (_Count > 768614336404564650uL)
		{
			ken();
		}
		ulong num = _Count * 24;
		// Zero bytes return null with no allocation, so callers must accept a null array for a
		// count of 0. Exactly 4096 bytes already goes to keb.
		void* pv = ((num == 0) ? null : ((num < 4096) ? ((void*)AllocateObject(num)) : ((void*)keb(num))));
		return (Record24Slot087*)pv;
	}

	/// <summary>
	/// Same bound and routing as AllocateWoArray for another 24-byte element type. The allocator
	/// argument is unused.
	/// </summary>
	internal static unsafe Record24Slot086* AllocateWqArray(wr* allocator, ulong _Count)
	{
		if (_Count > 768614336404564650uL)
		{
			ken();
		}
		ulong num = _Count * 24;
		void* pv = ((num == 0) ? null : ((num < 4096) ? ((void*)AllocateObject(num)) : ((void*)keb(num))));
		return (Record24Slot086*)pv;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EqualFpValues(Record8Slot116* left, Record8Slot116* _Right)
	{
		return (*(long*)left != *(long*)_Right) ? true : false;
	}

	internal static unsafe ulong MaxQiCount(qi* allocator)
	{
		return 768614336404564650uL;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EqualFqValues(Record8Slot115* left, Record8Slot115* _Right)
	{
		return (*(long*)left != *(long*)_Right) ? true : false;
	}

	/// <summary>
	/// long.MaxValue matches the guard in AllocateUshortArray, whose product by 2 stays inside 64
	/// bits.
	/// </summary>
	internal static unsafe ulong MaxVpCount(vp* allocator)
	{
		return long.MaxValue;
	}

	internal static unsafe sn* CastWsToSn(Record16Slot045* source)
	{
		return (sn*)source;
	}

	internal static unsafe ulong MaxQkCount(qk* allocator)
	{
		return 461168601842738790uL;
	}

	/// <summary>
	/// Elements are 40 bytes, with the same bound that MaxQkCount returns. A count accepted there
	/// is therefore never sent to ken here.
	/// </summary>
	internal static unsafe ol* AllocateOlArray(qk* allocator, ulong _Count)
	{
		if (_Count > 461168601842738790uL)
		{
			ken();
		}
		ulong num = _Count * 40;
		void* pv = ((num == 0) ? null : ((num < 4096) ? ((void*)AllocateObject(num)) : ((void*)keb(num))));
		return (ol*)pv;
	}

	internal static unsafe qk* IdentityQkPointer(qk* allocator)
	{
		return allocator;
	}

	internal static unsafe qk* CastJfToQk(LookupTable* source)
	{
		return (qk*)source;
	}

	internal static unsafe sp* CastWtToSp(Record16Slot036* source)
	{
		return (sp*)source;
	}

	/// <summary>
	/// Elements are 48 bytes: 384307168202282325 × 48 = 18446744073709551600, the largest such
	/// product within 64 bits. MaxKqCount, MaxQlCount and MaxRbCount return the same value.
	/// </summary>
	internal static unsafe ow* AllocateOwArray(ql* allocator, ulong _Count)
	{
		if (_Count > 384307168202282325uL)
		{
			ken();
		}
		ulong num = _Count * 48;
		void* pv = ((num == 0) ? null : ((num < 4096) ? ((void*)AllocateObject(num)) : ((void*)keb(num))));
		return (ow*)pv;
	}

	internal static unsafe ql* IdentityQlPointer(ql* allocator)
	{
		return allocator;
	}

	internal static unsafe ulong MaxKqCount(IpLookupTable* table)
	{
		return 384307168202282325uL;
	}

	internal static unsafe vp* CastEeToVp(AppLookupTable* source)
	{
		return (vp*)source;
	}

	/// <summary>
	/// For 2-byte ushorts the bound is long.MaxValue: 9223372036854775807 × 2 =
	/// 18446744073709551614, one below ulong.MaxValue. For example, 2048 ushorts are exactly 4096
	/// bytes and come from keb.
	/// </summary>
	internal static unsafe ushort* AllocateUshortArray(vp* allocator, ulong _Count)
	{
		if (_Count > long.MaxValue)
		{
			ken();
		}
		ulong num = _Count * 2;
		void* pv = ((num == 0) ? null : ((num < 4096) ? ((void*)AllocateObject(num)) : ((void*)keb(num))));
		return (ushort*)pv;
	}

	internal static unsafe sr* CastWuToSr(Record16Slot037* source)
	{
		return (sr*)source;
	}

	/// <summary>
	/// Elements are 40 bytes, with the same bound as MaxKvCount and MaxQpCount.
	/// </summary>
	internal static unsafe pa* AllocatePaArray(qp* allocator, ulong _Count)
	{
		if (_Count > 461168601842738790uL)
		{
			ken();
		}
		ulong num = _Count * 40;
		void* pv = ((num == 0) ? null : ((num < 4096) ? ((void*)AllocateObject(num)) : ((void*)keb(num))));
		return (pa*)pv;
	}

	internal static unsafe qp* IdentityQpPointer(qp* allocator)
	{
		return allocator;
	}

	internal static unsafe ulong MaxKvCount(kv* table)
	{
		return 461168601842738790uL;
	}

	/// <summary>
	/// Elements are 32 bytes. The bound is 576460752303423487 × 32 = 18446744073709551584, which
	/// MaxKzCount and MaxQrCount also return.
	/// </summary>
	internal static unsafe pc* AllocatePcArray(qr* allocator, ulong _Count)
	{
		if (_Count > 576460752303423487uL)
		{
			ken();
		}
		ulong num = _Count * 32;
		void* pv = ((num == 0) ? null : ((num < 4096) ? ((void*)AllocateObject(num)) : ((void*)keb(num))));
		return (pc*)pv;
	}

	internal static unsafe qr* IdentityQrPointer(qr* allocator)
	{
		return allocator;
	}

	internal static unsafe ulong MaxKzCount(kz* table)
	{
		return 576460752303423487uL;
	}

	/// <summary>
	/// Elements are 72 bytes: 256204778801521550 × 72 = 18446744073709551600. MaxLdCount and
	/// MaxQtCount return the same bound.
	/// </summary>
	internal static unsafe pe* AllocatePeArray(qt* allocator, ulong _Count)
	{
		if (_Count > 256204778801521550uL)
		{
			ken();
		}
		ulong num = _Count * 72;
		void* pv = ((num == 0) ? null : ((num < 4096) ? ((void*)AllocateObject(num)) : ((void*)keb(num))));
		return (pe*)pv;
	}

	internal static unsafe qt* IdentityQtPointer(qt* allocator)
	{
		return allocator;
	}

	internal static unsafe ulong MaxLdCount(ld* table)
	{
		return 256204778801521550uL;
	}

	/// <summary>
	/// Elements are 40 bytes, with the same bound as MaxLhCount and MaxQvCount.
	/// </summary>
	internal static unsafe pg* AllocatePgArray(qv* allocator, ulong _Count)
	{
		if (_Count > 461168601842738790uL)
		{
			ken();
		}
		ulong num = _Count * 40;
		void* pv = ((num == 0) ? null : ((num < 4096) ? ((void*)AllocateObject(num)) : ((void*)keb(num))));
		return (pg*)pv;
	}

	internal static unsafe qv* IdentityQvPointer(qv* allocator)
	{
		return allocator;
	}

	internal static unsafe ulong MaxLhCount(lh* table)
	{
		return 461168601842738790uL;
	}

	/// <summary>
	/// ulong.MaxValue fits AllocateByteArray, which has no count guard because one byte per element
	/// cannot overflow.
	/// </summary>
	internal static unsafe ulong MaxVuCount(vu* allocator)
	{
		return ulong.MaxValue;
	}

	internal static unsafe vu* CastLiToVu(li* source)
	{
		return (vu*)source;
	}

	/// <summary>
	/// There is no guard because the byte size equals _Count. For example, 4095 bytes come from
	/// AllocateObject and 4096 come from keb.
	/// </summary>
	internal static unsafe byte* AllocateByteArray(vu* allocator, ulong _Count)
	{
		ulong num = _Count;
		void* pv = ((num == 0) ? null : ((num < 4096) ? ((void*)AllocateObject(num)) : ((void*)keb(num))));
		return (byte*)pv;
	}

	internal static unsafe ulong MaxMoCount(mo* allocator)
	{
		return 1152921504606846975uL;
	}

	internal static unsafe mo* CastEfToMo(ParseIntervalList* source)
	{
		return (mo*)source;
	}

	/// <summary>
	/// Intervals are 16 bytes each. The bound 1152921504606846975 × 16 = 18446744073709551600 is
	/// also what MaxMoCount returns, and 100 intervals (1600 bytes) come from AllocateObject.
	/// </summary>
	internal static unsafe Stats2Interval* AllocateStats2IntervalArray(mo* allocator, ulong _Count)
	{
		if (_Count > 1152921504606846975uL)
		{
			ken();
		}
		ulong num = _Count * 16;
		void* pv = ((num == 0) ? null : ((num < 4096) ? ((void*)AllocateObject(num)) : ((void*)keb(num))));
		return (Stats2Interval*)pv;
	}

	internal static unsafe sr* CastWyToSr(Record16Slot039* source)
	{
		return (sr*)source;
	}

	/// <summary>
	/// Elements are 72 bytes, with the same bound as MaxRaCount and MaxRaCountAlt.
	/// </summary>
	internal static unsafe pi* AllocatePiArray(ra* allocator, ulong _Count)
	{
		if (_Count > 256204778801521550uL)
		{
			ken();
		}
		ulong num = _Count * 72;
		void* pv = ((num == 0) ? null : ((num < 4096) ? ((void*)AllocateObject(num)) : ((void*)keb(num))));
		return (pi*)pv;
	}

	internal static unsafe ra* IdentityRaPointer(ra* allocator)
	{
		return allocator;
	}

	internal static unsafe ulong MaxRaCount(ms* table)
	{
		return 256204778801521550uL;
	}

	internal static unsafe sr* CastWzToSr(Record16Slot038* source)
	{
		return (sr*)source;
	}

	/// <summary>
	/// Elements are 48 bytes, with the same bound as MaxMwCount and MaxRbCount.
	/// </summary>
	internal static unsafe pk* AllocatePkArray(rb* allocator, ulong _Count)
	{
		if (_Count > 384307168202282325uL)
		{
			ken();
		}
		ulong num = _Count * 48;
		void* pv = ((num == 0) ? null : ((num < 4096) ? ((void*)AllocateObject(num)) : ((void*)keb(num))));
		return (pk*)pv;
	}

	internal static unsafe rb* IdentityRbPointer(rb* allocator)
	{
		return allocator;
	}

	internal static unsafe ulong MaxMwCount(mw* table)
	{
		return 384307168202282325uL;
	}

	internal static unsafe sn* CastXaToSn(Record16Slot044* source)
	{
		return (sn*)source;
	}

	/// <summary>
	/// Elements are 72 bytes, with the same bound as MaxNaCount and MaxRcCount.
	/// </summary>
	internal static unsafe pm* AllocatePmArray(rc* allocator, ulong _Count)
	{
		if (_Count > 256204778801521550uL)
		{
			ken();
		}
		ulong num = _Count * 72;
		void* pv = ((num == 0) ? null : ((num < 4096) ? ((void*)AllocateObject(num)) : ((void*)keb(num))));
		return (pm*)pv;
	}

	internal static unsafe rc* IdentityRcPointer(rc* allocator)
	{
		return allocator;
	}

	internal static unsafe ulong MaxNaCount(na* table)
	{
		return 256204778801521550uL;
	}

	internal static unsafe wi* CastWhToWi(Record16Slot035* source)
	{
		return (wi*)source;
	}

	internal static unsafe pm** IdentityPmPointer(pm** _Val)
	{
		return _Val;
	}

	internal static unsafe pk** IdentityPkPointer(pk** _Val)
	{
		return _Val;
	}

	internal static unsafe pi** IdentityPiPointer(pi** _Val)
	{
		return _Val;
	}

	internal static unsafe int* IdentityIntPointer(int* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Copies one int from source into _Ptr. The allocator argument is not read, and both pointers
	/// must be valid.
	/// </summary>
	internal static unsafe void AssignIntElement(py* allocator, int* _Ptr, int* source)
	{
		*_Ptr = *source;
	}

	internal static unsafe pg** IdentityPgPointer(pg** _Val)
	{
		return _Val;
	}

	internal static unsafe pe** IdentityPePointer(pe** _Val)
	{
		return _Val;
	}

	internal static unsafe pc** IdentityPcPointer(pc** _Val)
	{
		return _Val;
	}

	internal static unsafe pa** IdentityPaPointer(pa** _Val)
	{
		return _Val;
	}

	internal static unsafe ow** IdentityOwPointer(ow** _Val)
	{
		return _Val;
	}

	internal static unsafe ushort** IdentityUshortPointer(ushort** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Copies a single 2-byte value. As with the other Assign*Element helpers, the allocator
	/// argument is ignored.
	/// </summary>
	internal static unsafe void AssignUshortElement(vp* allocator, ushort* _Ptr, ushort* source)
	{
		*_Ptr = *source;
	}

	internal static unsafe byte** IdentityBytePointer(byte** _Arg)
	{
		return _Arg;
	}

	internal static unsafe byte* IdentityBytePointerAlt(byte* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void AssignByteElement(vu* allocator, byte* _Ptr, byte* source)
	{
		*_Ptr = *source;
	}

	internal static unsafe Stats2Interval** IdentityStats2IntervalPointer(Stats2Interval** _Arg)
	{
		return _Arg;
	}

	internal static unsafe Stats2Interval* IdentityStats2IntervalPointerAlt(Stats2Interval* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Reads the container's first 8 bytes as a long and passes it to jwr together with the same
	/// container reinterpreted as rq*. The container must therefore begin with an 8-byte field.
	/// </summary>
	internal static unsafe aac* ResolveAacNode(rp* container, acn* value)
	{
		long num = *(long*)container;
		return jwr((rq*)container, num, value);
	}

	internal static unsafe ol** IdentityOlPointer(ol** _Arg)
	{
		return _Arg;
	}

	internal static unsafe ow** IdentityOwPointerAlt(ow** _Arg)
	{
		return _Arg;
	}

	internal static unsafe pa** IdentityPaPointerAlt(pa** _Arg)
	{
		return _Arg;
	}

	internal static unsafe pc** IdentityPcPointerAlt(pc** _Arg)
	{
		return _Arg;
	}

	internal static unsafe pe** IdentityPePointerAlt(pe** _Arg)
	{
		return _Arg;
	}

	internal static unsafe pg** IdentityPgPointerAlt(pg** _Arg)
	{
		return _Arg;
	}

	internal static unsafe pi** IdentityPiPointerAlt(pi** _Arg)
	{
		return _Arg;
	}

	internal static unsafe pk** IdentityPkPointerAlt(pk** _Arg)
	{
		return _Arg;
	}

	internal static unsafe pm** IdentityPmPointerAlt(pm** _Arg)
	{
		return _Arg;
	}

	internal static unsafe Record40Slot079** IdentityUpPointerAltTwo(Record40Slot079** _Arg)
	{
		return _Arg;
	}

	internal static unsafe Record24Slot080** IdentityUsPointerAltTwo(Record24Slot080** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Reads the count through the pointer, reinterprets it as unsigned and defers to
	/// AllocateIntArray. That method's overflow guard and 4096-byte routing therefore apply
	/// unchanged.
	/// </summary>
	internal static unsafe int* AllocateIntArrayFromCount(py* _Al, ulong* _Count)
	{
		return AllocateIntArray(_Al, (ulong)(*(long*)_Count));
	}

	/// <summary>
	/// Returns the byte size of _Count 72-byte elements, with the same bound as AllocatePeArray, so
	/// 10 elements give 720.
	/// </summary>
	internal static ulong MaxElementsFor72Bytes(ulong _Count)
	{
		if (_Count > 256204778801521550uL)
		{
			ken();
		}
		return _Count * 72;
	}

	/// <summary>
	/// Returns the byte size of _Count 16-byte elements. The bound matches
	/// AllocateStats2IntervalArray, so 3 elements give 48.
	/// </summary>
	internal static ulong MaxElementsFor16Bytes(ulong _Count)
	{
		if (_Count > 1152921504606846975L)
		{
			ken();
		}
		return _Count * 16;
	}

	internal static unsafe aae* CastWjToAae(Record16Slot004* source)
	{
		return (aae*)source;
	}

	internal static unsafe ulong MaxPyCountAlt(py* allocator)
	{
		return 4611686018427387903uL;
	}

	internal static unsafe py* CastPxToPy(px* source)
	{
		return (py*)source;
	}

	internal static unsafe aag* CastWkToAagAlt(Record16Slot003* source)
	{
		return (aag*)source;
	}

	internal static unsafe vp* CastQoToVp(Record24Slot030* source)
	{
		return (vp*)source;
	}

	internal static unsafe qk* CastXuToQk(Record16Slot027* source)
	{
		return (qk*)source;
	}

	internal static unsafe ulong MaxQlCount(ql* allocator)
	{
		return 384307168202282325uL;
	}

	internal static unsafe ql* CastKqToQl(IpLookupTable* source)
	{
		return (ql*)source;
	}

	internal static unsafe ulong MaxQpCount(qp* allocator)
	{
		return 461168601842738790uL;
	}

	internal static unsafe qp* CastKvToQp(kv* source)
	{
		return (qp*)source;
	}

	internal static unsafe ulong MaxQrCount(qr* allocator)
	{
		return 576460752303423487uL;
	}

	internal static unsafe qr* CastKzToQr(kz* source)
	{
		return (qr*)source;
	}

	internal static unsafe ulong MaxQtCount(qt* allocator)
	{
		return 256204778801521550uL;
	}

	internal static unsafe qt* CastLdToQt(ld* source)
	{
		return (qt*)source;
	}

	internal static unsafe ulong MaxQvCount(qv* allocator)
	{
		return 461168601842738790uL;
	}

	internal static unsafe qv* CastLhToQv(lh* source)
	{
		return (qv*)source;
	}

	internal static unsafe vu* CastQwToVu(Record24Slot029* source)
	{
		return (vu*)source;
	}

	internal static unsafe mo* CastQzToMo(qz* source)
	{
		return (mo*)source;
	}

	internal static unsafe ulong MaxRaCountAlt(ra* allocator)
	{
		return 256204778801521550uL;
	}

	internal static unsafe ra* CastMsToRa(ms* source)
	{
		return (ra*)source;
	}

	internal static unsafe ulong MaxRbCount(rb* allocator)
	{
		return 384307168202282325uL;
	}

	internal static unsafe rb* CastMwToRb(mw* source)
	{
		return (rb*)source;
	}

	internal static unsafe ulong MaxRcCount(rc* allocator)
	{
		return 256204778801521550uL;
	}

	internal static unsafe rc* CastNaToRc(na* source)
	{
		return (rc*)source;
	}

	internal static unsafe DbPathString* IdentityEbPointer(DbPathString* _Arg)
	{
		return _Arg;
	}

	internal static unsafe in6_addr* IdentityIn6AddrPointer(in6_addr* _Arg)
	{
		return _Arg;
	}

	internal static unsafe CIPAddress* IdentityCipAddressPointer(CIPAddress* _Arg)
	{
		return _Arg;
	}

	internal static unsafe ulong* IdentityUlongPointer(ulong* _Arg)
	{
		return _Arg;
	}

	internal static unsafe acn* IdentityAcnPointer2(acn* _Arg)
	{
		return _Arg;
	}

	internal static unsafe py* CastUqToPyAlt(uq* source)
	{
		return (py*)source;
	}

	internal static unsafe ql* CastXvToQl(Record16Slot018* source)
	{
		return (ql*)source;
	}

	internal static unsafe qp* CastXwToQp(Record16Slot019* source)
	{
		return (qp*)source;
	}

	internal static unsafe qr* CastXxToQr(Record16Slot028* source)
	{
		return (qr*)source;
	}

	internal static unsafe qt* CastXyToQt(Record16Slot015* source)
	{
		return (qt*)source;
	}

	internal static unsafe qv* CastXzToQv(Record16Slot022* source)
	{
		return (qv*)source;
	}

	internal static unsafe ra* CastYcToRa(Record16Slot021* source)
	{
		return (ra*)source;
	}

	internal static unsafe rb* CastYdToRb(Record16Slot020* source)
	{
		return (rb*)source;
	}

	internal static unsafe rc* CastYeToRc(Record16Slot026* source)
	{
		return (rc*)source;
	}

	/// <summary>
	/// The body is empty, so the element and allocator are untouched.
	/// </summary>
	internal static void DestroyXiElement(xi* allocator, aac* _Ptr)
	{
	}

	/// <summary>
	/// Ints are 4 bytes each. For example, 1000 ints are 4000 bytes and come from AllocateObject,
	/// while 1024 ints are exactly 4096 bytes and come from keb.
	/// </summary>
	internal static unsafe int* AllocateIntArray(py* allocator, ulong _Count)
	{
		if (_Count > 4611686018427387903L)
		{
			ken();
		}
		ulong num = _Count * 4;
		void* pv = ((num == 0) ? null : ((num < 4096) ? ((void*)AllocateObject(num)) : ((void*)keb(num))));
		return (int*)pv;
	}

	internal static unsafe void AssignAacPointer(aac** _Obj, aac** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	internal static unsafe aac** IdentityAacPointer(aac** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same read-old, write-new, return-old order as ExchangeOuPointer, applied to a slot holding
	/// an aac pointer.
	/// </summary>
	internal static unsafe aac* ExchangeAacPointer(aac** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (aac*)result;
	}

	/// <summary>
	/// Returns the byte size of _Count 4-byte elements, using the same bound as AllocateIntArray.
	/// </summary>
	internal static ulong MaxElementsFor4Bytes(ulong _Count)
	{
		if (_Count > 4611686018427387903uL)
		{
			ken();
		}
		return _Count * 4;
	}

	/// <summary>
	/// 192153584101141162 × 96 = 18446744073709551552, the largest multiple of 96 within 64 bits.
	/// AllocateAacArray uses the same bound.
	/// </summary>
	internal static ulong MaxElementsFor96Bytes(ulong _Count)
	{
		if (_Count > 192153584101141162uL)
		{
			ken();
		}
		return _Count * 96;
	}

	/// <summary>
	/// Elements are 96 bytes, so up to 42 elements (4032 bytes) come from AllocateObject and 43
	/// (4128 bytes) come from keb.
	/// </summary>
	internal static unsafe aac* AllocateAacArray(rq* allocator, ulong _Count)
	{
		if (_Count > 192153584101141162uL)
		{
			ken();
		}
		ulong num = _Count * 96;
		void* pv = ((num == 0) ? null : ((num < 4096) ? ((void*)AllocateObject(num)) : ((void*)keb(num))));
		return (aac*)pv;
	}

	internal static unsafe aac** IdentityAacPointerAlt(aac** _Val)
	{
		return _Val;
	}

	internal static unsafe aac** IdentityAacPointerAltTwo(aac** _Arg)
	{
		return _Arg;
	}

	internal static unsafe void AssignAacPointerAlt(aac** _Obj, aac** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	internal static unsafe _Zero_then_variadic_args_t* IdentityZeroThenVariadicArgs(_Zero_then_variadic_args_t* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// This placement overload has an empty body, so calling it releases no memory at pointer or
	/// place.
	/// </summary>
	internal static void delete(void* pointer, void* place, u.__clr_placement_new_t tag)
	{
	}

	/// <summary>
	/// Frees the block whose address is held in the first 8 bytes of block, then zeroes that slot.
	/// A second call finds null and skips free, so repeated calls release the memory only once.
	/// </summary>
	internal static unsafe void FreeAftBlock(aft* block)
	{
		void* pv = (void*)(*(long*)block);
		if (pv != null)
		{
			free(pv);
			*(long*)block = 0L;
		}
	}

	/// <summary>
	/// Identical to FreeAftBlock: it frees the stored pointer only when non-null and clears the
	/// slot afterwards.
	/// </summary>
	internal static unsafe void FreeAftBlockAlt(aft* block)
	{
		void* pv = (void*)(*(long*)block);
		if (pv != null)
		{
			free(pv);
			*(long*)block = 0L;
		}
	}

	/// <summary>
	/// Returns _Where unchanged without allocating. The size and tag are not read, so the caller
	/// gets back exactly the address it supplied.
	/// </summary>
	internal static unsafe void* NewPlacement(ulong size, void* _Where, u.__clr_placement_new_t tag)
	{
		return _Where;
	}

	internal static unsafe rr* IdentityRrPointer(rr* _Arg)
	{
		return _Arg;
	}

	internal static void DestroyRangeSbyte(sbyte** _First, sbyte** _Last)
	{
	}

	/// <summary>
	/// Returns the sbyte pointer stored in the 8-byte iterator slot.
	/// </summary>
	internal static unsafe sbyte* DereferenceSbytePointer(sbyte** _It)
	{
		return (sbyte*)(*(long*)_It);
	}

	/// <summary>
	/// Reinterprets the DbPathString pointer as aca* and returns what ooy yields for it.
	/// </summary>
	internal static unsafe sbyte* CastEbToAca(DbPathString* str)
	{
		return ooy((aca*)str);
	}

	internal static unsafe DbPathString* IdentityEbPointer2(DbPathString* _Val)
	{
		return _Val;
	}

	internal static void SwapRrElements(rr* _Left, rr* _Right)
	{
	}

	/// <summary>
	/// Self-assignment returns at once, so kah never runs on the object that would also be the
	/// source. Otherwise kah is applied to the target before jzy receives the target and _Right,
	/// and the target is returned so assignments can be chained.
	/// </summary>
	internal static unsafe DbPathString* AssignEbValue(DbPathString* target, DbPathString* _Right)
	{
		if (target == _Right)
		{
			return target;
		}
		kah(target);
		jzy(target, _Right);
		return target;
	}

	internal static unsafe rr* IdentityRrPointer2(rr* value)
	{
		return value;
	}

	/// <summary>
	/// ulong.MaxValue matches AllocateSbyteArray, which has no count guard.
	/// </summary>
	internal static unsafe ulong MaxRrCount(rr* allocator)
	{
		return ulong.MaxValue;
	}

	internal static unsafe rr* CastAgcToRr(agc* source)
	{
		return (rr*)source;
	}

	internal static unsafe rr* CastEbToRr(DbPathString* source)
	{
		return (rr*)source;
	}

	internal static unsafe ulong MaxEbCount(DbPathString* str)
	{
		return long.MaxValue;
	}

	internal static ulong IdentityUlongCount(ulong _Count)
	{
		return _Count;
	}

	/// <summary>
	/// Sizes are one byte per element, so there is no guard. The routing is the same as
	/// AllocateByteArray: 0 gives null, below 4096 uses AllocateObject, and otherwise keb.
	/// </summary>
	internal static unsafe sbyte* AllocateSbyteArray(rr* allocator, ulong _Count)
	{
		ulong num = _Count;
		void* pv = ((num == 0) ? null : ((num < 4096) ? ((void*)AllocateObject(num)) : ((void*)keb(num))));
		return (sbyte*)pv;
	}

	/// <summary>
	/// Reads the count through the pointer and forwards it to AllocateSbyteArray.
	/// </summary>
	internal static unsafe sbyte* AllocateSbyteArrayFromCount(rr* _Al, ulong* _Count)
	{
		return AllocateSbyteArray(_Al, (ulong)(*(long*)_Count));
	}

	/// <summary>
	/// Temporarily raises *_Capacity by one, reads it back, allocates that many bytes, then lowers
	/// it again. The caller's value is restored, while the block has one more byte than the
	/// capacity. For example, 15 allocates 16 bytes and leaves *_Capacity at 15. A capacity of
	/// ulong.MaxValue wraps to 0 during the call and yields null.
	/// </summary>
	internal static unsafe sbyte* AllocateSbyteArrayWithCapacity(rr* _Al, ulong* _Capacity)
	{
		long* num = (long*)_Capacity;
		*num += 1;
		ulong num2 = (ulong)(*(long*)_Capacity);
		sbyte* result = AllocateSbyteArray(_Al, num2);
		*num += -1;
		return result;
	}

	internal static unsafe sbyte** IdentitySbytePointer(sbyte** _Arg)
	{
		return _Arg;
	}

	internal static unsafe void AssignSbytePointer(sbyte** _Obj, sbyte** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	internal static unsafe rr* IdentityRrPointer3(rr* _Arg)
	{
		return _Arg;
	}

	internal static unsafe rr* IdentityRrPointer4(rr* _Arg)
	{
		return _Arg;
	}

	internal static unsafe aca* IdentityAcaPointer(aca* _Val)
	{
		return _Val;
	}

	internal static void SwapEbElements(DbPathString* left, DbPathString* _Right)
	{
	}

	internal static unsafe sbyte** IdentitySbytePointer2(sbyte** _Val)
	{
		return _Val;
	}

	internal static unsafe sbyte** IdentitySbytePointer3(sbyte** _Arg)
	{
		return _Arg;
	}

	internal static unsafe void AssignSbytePointer2(sbyte** _Obj, sbyte** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	internal static unsafe void DestroyAcaElement(aca* str)
	{
	}

	internal static void DestroyAcaBxty(aca._Bxty* buffer)
	{
	}

	internal static unsafe void DestroyAcaObject(aca* str)
	{
	}

	internal static unsafe void DestroyAgcElement(agc* value)
	{
	}

	internal static unsafe rr* CastAgcToRrAlt(agc* source)
	{
		return (rr*)source;
	}

	internal static unsafe rr* CastEbToRrAlt(DbPathString* source)
	{
		return (rr*)source;
	}

	internal static void DestroySbytePointer(sbyte** _Obj)
	{
	}

	internal static void DestroyAcaBxtyAlt(aca._Bxty* buffer)
	{
	}

	/// <summary>
	/// Copies one sbyte from _Right to _Left.
	/// </summary>
	internal static void AssignSbyteElement(sbyte* _Left, sbyte* _Right)
	{
		*_Left = *_Right;
	}

	internal static void DestroyAqRange(aq* _First, aq* _Last)
	{
	}

	internal static unsafe sbyte* IdentitySbyteIterator(sbyte* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Returns the raw pointer stored in the iterator's first 8 bytes.
	/// </summary>
	internal static unsafe sbyte* BeginAq(aq* iterator)
	{
		return (sbyte*)(*(long*)iterator);
	}

	internal static unsafe sbyte* DereferenceAq(aq* _It)
	{
		return (sbyte*)(*(long*)_It);
	}

	internal static void AdvanceFx(fx* iterator, long _Off)
	{
	}

	internal static unsafe char* IdentityCharPointer(char* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe char* BeginAo(ao* iterator)
	{
		return (char*)(*(long*)iterator);
	}

	internal static unsafe char* OffsetAo(ao* _It, long _Off)
	{
		return (char*)(*(long*)_It);
	}

	/// <summary>
	/// Subtracts the two stored addresses. Because sbyte is one byte, the result is both the byte
	/// distance and the element count. For example, addresses 1000 and 1016 give 16.
	/// </summary>
	internal static unsafe long DistanceSbyte(sbyte** _First, sbyte** _Last)
	{
		return *(long*)_Last - *(long*)_First;
	}

	internal static unsafe ao* IdentityAo(ao* _Arg)
	{
		return _Arg;
	}

	internal static unsafe char* IdentityCharPointerAlt(char* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Writes the raw char pointer into the iterator's first 8 bytes.
	/// </summary>
	internal static unsafe void AssignFxPointer(fx* iterator, char* _It)
	{
		*(long*)iterator = (long)_It;
	}

	internal static unsafe char** IdentityCharPointerPointer(char** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Copies the 8-byte pointer held at _UIt into the iterator slot.
	/// </summary>
	internal static unsafe void AssignAoIterator(ao* _It, char** _UIt)
	{
		*(long*)_It = *(long*)_UIt;
	}

	internal static unsafe char** IdentityCharPointerPointerAlt(char** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Stores _Parg in the iterator and returns it. _Pstring is not read, so the iterator keeps no
	/// reference to its container.
	/// </summary>
	internal static unsafe fx* ConstructFxFromChar(fx* iterator, char* _Parg, _Container_base0* _Pstring)
	{
		*(long*)iterator = (long)_Parg;
		return iterator;
	}

	/// <summary>
	/// Same as ConstructFxFromChar: only the pointer is stored, and the container argument is
	/// ignored.
	/// </summary>
	internal static unsafe ao* ConstructAoFromChar(ao* iterator, char* _Ptr, _Container_base0* container)
	{
		*(long*)iterator = (long)_Ptr;
		return iterator;
	}

	internal static unsafe char* IdentityCharPointerTwo(char* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Stores kdq's result for the buffer, viewed as abz*, as the iterator's pointer in result.
	/// Result is then returned so the caller can use it directly.
	/// </summary>
	internal static unsafe ao* ConstructAoFromHp(StringBuffer* buffer, ao* result)
	{
		long num = (long)kdq((abz*)buffer);
		*(long*)result = num;
		return result;
	}
}
