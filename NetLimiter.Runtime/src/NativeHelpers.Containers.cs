/*
 * Thin unsafe helpers over containers laid out in native memory. Handles and iterators are treated
 * as pointers whose first 8 bytes hold an address, and the methods copy, compare, offset or pass
 * that address to other routines in NativeHelpers. Destroy methods run a release routine first,
 * then free the object's own fixed-size block only when bit 0 of flags is set. Release and Read
 * methods mostly cast a wrapper pointer to an underlying tree type and forward the call. Element
 * accessors add position times the element size to the buffer address in the first word, and two
 * methods convert between DateTime and 32-bit Unix seconds.
 */
using System;
using Runtime.Standard;

internal partial class NativeHelpers
{
	/// <summary>
	/// Releases the node's contents through iip, then frees its 16-byte block only if bit 0 of
	/// flags is set. Either way it returns the same pointer, which refers to freed memory when the
	/// block was deleted. For example, flags 0 keeps the block and flags 1 frees it.
	/// </summary>
	internal unsafe static void* DestroyCharNode(ch* node, uint flags)
	{
		iip(node);
		// Only bit 0 is tested, so flags 2 releases the contents but keeps the block, while flags
		// 3 frees it.
		if ((flags & 1u) != 0)
		{
			delete(node, 16uL);
		}
		return node;
	}

	/// <summary>
	/// Same shape as DestroyCharNode: iio releases the contents first, and the 16-byte block is
	/// freed only when bit 0 of flags is set.
	/// </summary>
	internal unsafe static void* DestroyCiNode(ci* node, uint flags)
	{
		iio(node);
		if ((flags & 1u) != 0)
		{
			delete(node, 16uL);
		}
		return node;
	}

	/// <summary>
	/// The hc pointer is reinterpreted as an na tree and handed to ReleaseNaTree, so an hc must
	/// share that tree's layout at its start. The hd and he variants below do the same with the mw
	/// and ms trees.
	/// </summary>
	internal unsafe static void ReleaseHcNode(hc* node)
	{
		ReleaseNaTree((na*)node);
	}

	internal unsafe static void ReleaseHdNode(hd* node)
	{
		ReleaseMwTree((mw*)node);
	}

	internal unsafe static void ReleaseHeNode(he* node)
	{
		ReleaseMsTree((ms*)node);
	}

	/// <summary>
	/// Converts a DateTime to whole seconds since 1970-01-01 UTC. Any time at or before the epoch
	/// gives 0. For example, 1970-01-01 00:01:40.9 UTC becomes 100, because the fractional part is
	/// dropped by the cast.
	/// </summary>
	internal static uint ToUnixTimestamp(DateTime value)
	{
		int seconds = 0;
		// ToUniversalTime treats Local and Unspecified values as local time and shifts them. Utc
		// values pass through unchanged, so the caller's time zone affects non-UTC input.
		DateTime universalTime = value.ToUniversalTime();
		DateTime epoch = default;
		DateTime utcEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// The comparison is strict, so the epoch instant itself also takes the zero path.
		if (utcEpoch < universalTime)
		{
			// This epoch has Unspecified kind, but DateTime subtraction ignores Kind and compares
			// ticks only, so the difference equals the one from the UTC epoch above.
			epoch = new DateTime(1970, 1, 1);
			TimeSpan elapsed = universalTime - epoch;
			seconds = (int)(uint)elapsed.TotalSeconds;
		}
		return (uint)seconds;
	}

	/// <summary>
	/// Builds a UTC DateTime from seconds since 1970-01-01 and returns it boxed as ValueType, so
	/// callers must unbox it to DateTime. For example, 86400 yields 1970-01-02 00:00:00 UTC. Every
	/// uint value fits, because the largest is roughly 136 years after the epoch.
	/// </summary>
	internal static ValueType FromUnixTimestamp(uint timestamp)
	{
		DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		return epoch.AddSeconds(timestamp);
	}

	/// <summary>
	/// Releases the node through ReleaseKqTree, treating it as a kq, and frees the 16-byte block
	/// when bit 0 of flags is set.
	/// </summary>
	internal unsafe static void* DestroyEcNode(ec* node, uint flags)
	{
		ReleaseKqTree((kq*)node);
		if ((flags & 1u) != 0)
		{
			delete(node, 16uL);
		}
		return node;
	}

	internal unsafe static void* DestroyEdNode(ed* node, uint flags)
	{
		ReleaseJfTree((jf*)node);
		if ((flags & 1u) != 0)
		{
			delete(node, 16uL);
		}
		return node;
	}

	/// <summary>
	/// Like the other Destroy methods, except the block freed is 24 bytes, and iht releases the
	/// contents.
	/// </summary>
	internal unsafe static void* DestroyEfNode(ef* node, uint flags)
	{
		iht(node);
		if ((flags & 1u) != 0)
		{
			delete(node, 24uL);
		}
		return node;
	}

	internal unsafe static void* DestroyEeNode(ee* node, uint flags)
	{
		igp(node);
		if ((flags & 1u) != 0)
		{
			delete(node, 24uL);
		}
		return node;
	}

	/// <summary>
	/// Releases the reader through hpd, then frees its 352-byte block when bit 0 of flags is set.
	/// That size has to match whatever allocated the reader.
	/// </summary>
	internal unsafe static void* DestroyStatsReader(Stats2Reader* reader, uint flags)
	{
		hpd(reader);
		if ((flags & 1u) != 0)
		{
			delete(reader, 352uL);
		}
		return reader;
	}

	internal unsafe static void ReleaseHqNode(hq* node)
	{
		ReleaseLhTree((lh*)node);
	}

	internal unsafe static void ReleaseHrNode(hr* node)
	{
		ReleaseLdTree((ld*)node);
	}

	internal unsafe static void ReleaseHtNode(ht* node)
	{
		ReleaseKzTree((kz*)node);
	}

	internal unsafe static void ReleaseHuNode(hu* node)
	{
		ReleaseKvTree((kv*)node);
	}

	internal unsafe static void ReleaseEcNode(ec* node)
	{
		ReleaseKqTree((kq*)node);
	}

	internal unsafe static void ReleaseEdNode(ed* node)
	{
		ReleaseJfTree((jf*)node);
	}

	/// <summary>
	/// Casts the map to an na tree and passes it to hzh together with the caller's result storage
	/// and the value. The same result pointer is returned so the call can be used inline. The other
	/// Read methods follow this pattern with their own tree type and routine.
	/// </summary>
	internal unsafe static ig* ReadHcValue(hc* map, ig* result, hb* value)
	{
		hzh((na*)map, result, value);
		return result;
	}

	internal unsafe static ii* ReadHdValue(hd* map, ii* result, ih* value)
	{
		hzl((mw*)map, result, value);
		return result;
	}

	internal unsafe static ij* ReadHeValue(he* map, ij* result, hf* value)
	{
		hzo((ms*)map, result, value);
		return result;
	}

	/// <summary>
	/// Takes no action on the given range; both pointers are ignored.
	/// </summary>
	internal unsafe static void NoOpRange(sbyte** first, sbyte** last)
	{
	}

	/// <summary>
	/// Returns the pointer to the smaller long, not the value. On a tie it returns left. For
	/// example, with *left=5 and *right=5 it returns left; with *left=7 and *right=3 it returns
	/// right.
	/// </summary>
	internal unsafe static long* MinLongPointer(long* left, long* right)
	{
		long* result;
		if (*right >= *left)
		{
			result = left;
		}
		else
		{
			result = right;
		}
		return result;
	}

	/// <summary>
	/// Writes the address of value into the first 8 bytes of target, so target ends up referring to
	/// value itself rather than a copy of its contents. The Copy variant and the Ir pair below do
	/// exactly the same.
	/// </summary>
	internal unsafe static io* AssignIoFromValue(io* target, eg* value)
	{
		*(long*)target = (long)value;
		return target;
	}

	internal unsafe static io* AssignIoFromValueCopy(io* target, eg* value)
	{
		*(long*)target = (long)value;
		return target;
	}

	internal unsafe static ir* AssignIrFromValue(ir* target, it* value)
	{
		*(long*)target = (long)value;
		return target;
	}

	internal unsafe static ir* AssignIrFromValueCopy(ir* target, it* value)
	{
		*(long*)target = (long)value;
		return target;
	}

	internal unsafe static iw* ReadHqValue(hq* map, iw* result, iv* value)
	{
		iaf((lh*)map, result, value);
		return result;
	}

	internal unsafe static iw* ReadHqAltValue(hq* map, iw* result, iy* value)
	{
		iai((lh*)map, result, value);
		return result;
	}

	internal unsafe static iz* ReadHrValue(hr* map, iz* result, hv* value)
	{
		ial((ld*)map, result, value);
		return result;
	}

	internal unsafe static ja* ReadHtValue(ht* map, ja* result, er* value)
	{
		ian((kz*)map, result, value);
		return result;
	}

	internal unsafe static jc* ReadHuValue(hu* map, jc* result, jb* value)
	{
		iaq((kv*)map, result, value);
		return result;
	}

	internal unsafe static je* ReadEcValue(ec* map, je* result, jd* value)
	{
		iau((kq*)map, result, value);
		return result;
	}

	internal unsafe static jg* ReadEdValue(ed* map, jg* result, jh* value)
	{
		iaz((jf*)map, result, value);
		return result;
	}

	/// <summary>
	/// Compares the first 8-byte word of each iterator, meaning the node addresses they hold. The
	/// byte round trip gives the same result as a plain inequality.
	/// </summary>
	internal unsafe static bool KeNotEquals(Record8Slot066* left, Record8Slot066* right)
	{
		return (byte)((*(long*)left != *(long*)right) ? 1u : 0u) != 0;
	}

	/// <summary>
	/// Reads the node address held by the iterator and skips 16 bytes to reach the element stored
	/// in the node. For example, a node at 0x1000 yields 0x1010. The other DataPointer methods use
	/// their own offsets, such as 28, 32 or 26.
	/// </summary>
	internal unsafe static ushort* KeDataPointer(Record8Slot066* iterator)
	{
		return (ushort*)(*(long*)iterator + 16);
	}

	/// <summary>
	/// Passes the list with its own first word as the position argument to iba, along with the
	/// value.
	/// </summary>
	internal unsafe static void AssignKfFromString(kf* list, ushort* value)
	{
		iba(list, *(long*)list, value);
	}

	/// <summary>
	/// Copies the list's first word into result, giving an iterator that holds the same address the
	/// list stores.
	/// </summary>
	internal unsafe static Record8Slot074* CopyKfHandle(kf* list, Record8Slot074* result)
	{
		*(long*)result = *(long*)list;
		return result;
	}

	internal unsafe static void ReleaseKfBuffer(kf* list)
	{
		DestroyKfBuffer(list);
	}

	internal unsafe static void ReleaseIuBuffer(iu* list)
	{
		DestroyIuBuffer(list);
	}

	internal unsafe static void ReleaseIqBuffer(iq* list)
	{
		DestroyIqBuffer(list);
	}

	internal unsafe static bool KhNotEquals(Record8Slot062* left, Record8Slot062* right)
	{
		return (byte)((*(long*)left != *(long*)right) ? 1u : 0u) != 0;
	}

	internal unsafe static er* KhDataPointer(Record8Slot062* iterator)
	{
		return (er*)(*(long*)iterator + 16);
	}

	internal unsafe static Record8Slot072* CopyItHandle(it* list, Record8Slot072* result)
	{
		*(long*)result = *(long*)list;
		return result;
	}

	internal unsafe static void ReleaseItBuffer(it* list)
	{
		DestroyItBuffer(list);
	}

	internal unsafe static bool KjNotEquals(Record8Slot061* left, Record8Slot061* right)
	{
		return (byte)((*(long*)left != *(long*)right) ? 1u : 0u) != 0;
	}

	internal unsafe static hv* KjDataPointer(Record8Slot061* iterator)
	{
		return (hv*)(*(long*)iterator + 16);
	}

	internal unsafe static kl* KkDataPointer(kk* iterator)
	{
		return (kl*)(*(long*)iterator + 28);
	}

	internal unsafe static bool KmNotEquals(km* left, km* right)
	{
		return (byte)((*(long*)left != *(long*)right) ? 1u : 0u) != 0;
	}

	/// <summary>
	/// Looks up key with ibn and stores the returned node address in result, which is then
	/// returned.
	/// </summary>
	internal unsafe static kk* FindKkByKey(jf* tree, kk* result, ushort* key)
	{
		*(long*)result = (long)ibn(tree, key);
		return result;
	}

	internal unsafe static kk* CopyJfHandle(jf* tree, kk* result)
	{
		*(long*)result = *(long*)tree;
		return result;
	}

	/// <summary>
	/// The same tree pointer is passed twice under two different casts, so ibp receives one object
	/// viewed as two types.
	/// </summary>
	internal unsafe static void ReleaseJfTree(jf* tree)
	{
		ibp((om*)tree, (qk*)tree);
	}

	internal unsafe static ko* KnDataPointer(kn* iterator)
	{
		return (ko*)(*(long*)iterator + 32);
	}

	internal unsafe static bool KpNotEquals(kp* left, kp* right)
	{
		return (byte)((*(long*)left != *(long*)right) ? 1u : 0u) != 0;
	}

	internal unsafe static kn* FindKnByKey(kq* tree, kn* result, ulong* key)
	{
		*(long*)result = (long)ibq(tree, key);
		return result;
	}

	internal unsafe static kn* CopyKqHandle(kq* tree, kn* result)
	{
		*(long*)result = *(long*)tree;
		return result;
	}

	internal unsafe static void ReleaseKqTree(kq* tree)
	{
		ibs((ox*)tree, (ql*)tree);
	}

	internal unsafe static Record8Slot071* CopyEgHandle(eg* vector, Record8Slot071* result)
	{
		*(long*)result = *(long*)vector;
		return result;
	}

	internal unsafe static void ReleaseEgBuffer(eg* vector)
	{
		igj(vector);
	}

	internal unsafe static void AssignEgFromValue(eg* vector, hv* value)
	{
		ica(vector, *(long*)vector, value);
	}

	/// <summary>
	/// Element address equals the buffer address from the vector's first word plus position times 2
	/// bytes. For example, position 3 gives base plus 6. The caller must keep position within the
	/// buffer, because nothing here checks it.
	/// </summary>
	internal unsafe static ushort* ElementAtUshortPointer(ee* vector, ulong position)
	{
		return (ushort*)((long)(position * 2) + *(long*)vector);
	}

	/// <summary>
	/// Hands the new size and the fill value pointer to icb, which does the resize.
	/// </summary>
	internal unsafe static void ResizeEeBuffer(ee* vector, ulong newSize, ushort* value)
	{
		icb(vector, newSize, value);
	}

	/// <summary>
	/// Uses igp, the same routine DestroyEeNode calls, but does not free the vector's own block.
	/// </summary>
	internal unsafe static void ReleaseEeBuffer(ee* vector)
	{
		igp(vector);
	}

	internal unsafe static kt* KsDataPointer(ks* iterator)
	{
		return (kt*)(*(long*)iterator + 28);
	}

	internal unsafe static bool KuNotEquals(ku* left, ku* right)
	{
		return (byte)((*(long*)left != *(long*)right) ? 1u : 0u) != 0;
	}

	internal unsafe static ks* FindKsByKey(kv* tree, ks* result, uint* key)
	{
		*(long*)result = (long)icd(tree, key);
		return result;
	}

	internal unsafe static ks* CopyKvHandle(kv* tree, ks* result)
	{
		*(long*)result = *(long*)tree;
		return result;
	}

	internal unsafe static void ReleaseKvTree(kv* tree)
	{
		ice((pb*)tree, (qp*)tree);
	}

	internal unsafe static kx* KwDataPointer(kw* iterator)
	{
		return (kx*)(*(long*)iterator + 26);
	}

	/// <summary>
	/// Unlike the NotEquals helpers, this returns true when both iterators hold the same 8-byte
	/// address.
	/// </summary>
	internal unsafe static bool KyEquals(ky* left, ky* right)
	{
		return *(long*)left == *(long*)right;
	}

	internal unsafe static kw* CopyKzHandle(kz* tree, kw* result)
	{
		*(long*)result = *(long*)tree;
		return result;
	}

	internal unsafe static void ReleaseKzTree(kz* tree)
	{
		icg((pd*)tree, (qr*)tree);
	}

	internal unsafe static lb* LaDataPointer(la* iterator)
	{
		return (lb*)(*(long*)iterator + 28);
	}

	internal unsafe static bool LcNotEquals(lc* left, lc* right)
	{
		return (byte)((*(long*)left != *(long*)right) ? 1u : 0u) != 0;
	}

	internal unsafe static la* CopyLdHandle(ld* tree, la* result)
	{
		*(long*)result = *(long*)tree;
		return result;
	}

	internal unsafe static void ReleaseLdTree(ld* tree)
	{
		ici((pf*)tree, (qt*)tree);
	}

	internal unsafe static lf* LeDataPointer(le* iterator)
	{
		return (lf*)(*(long*)iterator + 28);
	}

	internal unsafe static bool LgNotEquals(lg* left, lg* right)
	{
		return (byte)((*(long*)left != *(long*)right) ? 1u : 0u) != 0;
	}

	internal unsafe static le* CopyLhHandle(lh* tree, le* result)
	{
		*(long*)result = *(long*)tree;
		return result;
	}

	internal unsafe static void ReleaseLhTree(lh* tree)
	{
		ick((ph*)tree, (qv*)tree);
	}

	/// <summary>
	/// Byte elements need no scaling, so position is added directly to the buffer address. For
	/// example, position 5 gives base plus 5.
	/// </summary>
	internal unsafe static byte* ByteAtPosition(li* vector, ulong position)
	{
		return (byte*)(*(long*)vector + (long)position);
	}

	internal unsafe static void ResizeLiBuffer(li* vector, ulong newSize, byte* value)
	{
		icl(vector, newSize, value);
	}

	internal unsafe static void ReleaseLiBuffer(li* vector)
	{
		ihn(vector);
	}

	/// <summary>
	/// Fixed answers describe the facet: state length 0, maximum character length 6, and not state
	/// dependent. None of them read the facet.
	/// </summary>
	internal unsafe static int GetMaxStateLength(lk* facet)
	{
		return 0;
	}

	internal unsafe static int GetMaxCharLength(lk* facet)
	{
		return 6;
	}

	internal unsafe static bool IsStateDependent(lk* facet)
	{
		return false;
	}

	/// <summary>
	/// Forwards every argument unchanged to hzd and returns its count.
	/// </summary>
	internal unsafe static int ConvertMultibyteChars(lk* facet, _Mbstatet* state, sbyte* first, sbyte* last, ulong count)
	{
		return hzd(facet, state, first, last, count);
	}

	/// <summary>
	/// Performs no conversion. It sets mid to first, so nothing is consumed, and returns the fixed
	/// code 3.
	/// </summary>
	internal unsafe static int AdvanceMultibyteMid(lk* facet, _Mbstatet* state, sbyte* first, sbyte* last, sbyte** mid)
	{
		*(long*)mid = (long)first;
		return 3;
	}

	internal unsafe static bool MmNotEquals(mm* left, mm* right)
	{
		return (byte)((*(long*)left != *(long*)right) ? 1u : 0u) != 0;
	}

	/// <summary>
	/// Moves the stored address forward by 16 bytes, one element of the same size that
	/// IntervalAtPosition steps by, and returns the same iterator.
	/// </summary>
	internal unsafe static mm* AdvanceMmPointer(mm* iterator)
	{
		*(long*)iterator = *(long*)iterator + 16;
		return iterator;
	}

	/// <summary>
	/// The iterator holds the interval's address directly, so no offset is added.
	/// </summary>
	internal unsafe static Stats2Interval* MmIntervalPointer(mm* iterator)
	{
		return (Stats2Interval*)*(long*)iterator;
	}

	/// <summary>
	/// Element address equals the base from the vector's first word plus position times 16. For
	/// example, position 2 gives base plus 32. The Alt variant computes exactly the same.
	/// </summary>
	internal unsafe static Stats2Interval* IntervalAtPosition(ef* vector, ulong position)
	{
		return (Stats2Interval*)((long)(position * 16) + *(long*)vector);
	}

	internal unsafe static Stats2Interval* IntervalAtPositionAlt(ef* vector, ulong position)
	{
		return (Stats2Interval*)((long)(position * 16) + *(long*)vector);
	}

	internal unsafe static mn* CopyEfHandle(ef* vector, mn* result)
	{
		*(long*)result = *(long*)vector;
		return result;
	}

	/// <summary>
	/// Forwards the interval to icq.
	/// </summary>
	internal unsafe static void AssignEfInterval(ef* vector, Stats2Interval* value)
	{
		icq(vector, value);
	}

	internal unsafe static void ReleaseEfBuffer(ef* vector)
	{
		iht(vector);
	}

	/// <summary>
	/// Returns the allocator pointer unchanged.
	/// </summary>
	internal unsafe static mo* IdentityMo(mo* allocator)
	{
		return allocator;
	}

	internal unsafe static mq* MpDataPointer(mp* iterator)
	{
		return (mq*)(*(long*)iterator + 32);
	}

	internal unsafe static bool MrNotEquals(mr* left, mr* right)
	{
		return (byte)((*(long*)left != *(long*)right) ? 1u : 0u) != 0;
	}

	/// <summary>
	/// Stores the node address that icu returns for key in result.
	/// </summary>
	internal unsafe static mp* FindMpByKey(ms* tree, mp* result, uint* key)
	{
		*(long*)result = (long)icu(tree, key);
		return result;
	}

	internal unsafe static mp* CopyMsHandle(ms* tree, mp* result)
	{
		*(long*)result = *(long*)tree;
		return result;
	}

	internal unsafe static void ReleaseMsTree(ms* tree)
	{
		icv((pj*)tree, (ra*)tree);
	}

	internal unsafe static mu* MtDataPointer(mt* iterator)
	{
		return (mu*)(*(long*)iterator + 28);
	}

	internal unsafe static bool MvNotEquals(mv* left, mv* right)
	{
		return (byte)((*(long*)left != *(long*)right) ? 1u : 0u) != 0;
	}

	internal unsafe static mt* FindMtByKey(mw* tree, mt* result, uint* key)
	{
		*(long*)result = (long)icw(tree, key);
		return result;
	}

	internal unsafe static mt* CopyMwHandle(mw* tree, mt* result)
	{
		*(long*)result = *(long*)tree;
		return result;
	}

	internal unsafe static void ReleaseMwTree(mw* tree)
	{
		icx((pl*)tree, (rb*)tree);
	}

	internal unsafe static my* MxDataPointer(mx* iterator)
	{
		return (my*)(*(long*)iterator + 32);
	}

	internal unsafe static bool MzNotEquals(mz* left, mz* right)
	{
		return (byte)((*(long*)left != *(long*)right) ? 1u : 0u) != 0;
	}

	internal unsafe static mx* FindMxByKey(na* tree, mx* result, ushort* key)
	{
		*(long*)result = (long)icy(tree, key);
		return result;
	}

	internal unsafe static mx* CopyNaHandle(na* tree, mx* result)
	{
		*(long*)result = *(long*)tree;
		return result;
	}

	internal unsafe static void ReleaseNaTree(na* tree)
	{
		icz((pn*)tree, (rc*)tree);
	}

	internal unsafe static void ReleaseCiBuffer(ci* buffer)
	{
		iio(buffer);
	}

	internal unsafe static void ReleaseChBuffer(ch* buffer)
	{
		iip(buffer);
	}

	internal unsafe static void ReleaseNfBuffer(nf* buffer)
	{
		iit(buffer);
	}

	/// <summary>
	/// Passes the address to myg as a CIPAddress, then returns the original pointer.
	/// </summary>
	internal unsafe static oj* ClearCipAddress(oj* address)
	{
		myg((CIPAddress*)address);
		return address;
	}

	/// <summary>
	/// Stores the node address into the iterator. The list argument is not read. The Init methods
	/// that follow differ only in their pointer types.
	/// </summary>
	internal unsafe static kk* InitKkFromNode(kk* iterator, ol* node, om* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static Record8Slot074* InitKgFromNode(Record8Slot074* iterator, Record24Slot089* node, ot* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static Record8Slot072* InitKiFromNode(Record8Slot072* iterator, Record24Slot085* node, Record16Slot131* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static kn* InitKnFromNode(kn* iterator, ow* node, ox* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static Record8Slot071* InitKrFromNode(Record8Slot071* iterator, Record56Slot084* node, Record16Slot130* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static ks* InitKsFromNode(ks* iterator, pa* node, pb* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static kw* InitKwFromNode(kw* iterator, pc* node, pd* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static la* InitLaFromNode(la* iterator, pe* node, pf* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static le* InitLeFromNode(le* iterator, pg* node, ph* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	/// <summary>
	/// Same as the node initialisers, but it stores an interval address and ignores the container
	/// argument.
	/// </summary>
	internal unsafe static mn* InitMnFromInterval(mn* iterator, Stats2Interval* interval, _Container_base0* container)
	{
		*(long*)iterator = (long)interval;
		return iterator;
	}

	internal unsafe static mp* InitMpFromNode(mp* iterator, pi* node, pj* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static mt* InitMtFromNode(mt* iterator, pk* node, pl* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static mx* InitMxFromNode(mx* iterator, pm* node, pn* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static km* InitKmFromNode(km* iterator, ol* node, om* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static Record8Slot066* InitKeFromNode(Record8Slot066* iterator, Record24Slot089* node, ot* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static Record8Slot062* InitKhFromNode(Record8Slot062* iterator, Record24Slot085* node, Record16Slot131* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static kp* InitKpFromNode(kp* iterator, ow* node, ox* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static Record8Slot061* InitKjFromNode(Record8Slot061* iterator, Record56Slot084* node, Record16Slot130* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static ku* InitKuFromNode(ku* iterator, pa* node, pb* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static ky* InitKyFromNode(ky* iterator, pc* node, pd* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static lc* InitLcFromNode(lc* iterator, pe* node, pf* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static lg* InitLgFromNode(lg* iterator, pg* node, ph* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static mr* InitMrFromNode(mr* iterator, pi* node, pj* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static mv* InitMvFromNode(mv* iterator, pk* node, pl* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static mz* InitMzFromNode(mz* iterator, pm* node, pn* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	/// <summary>
	/// Returns its argument unchanged. The Forward methods below all do the same for their own
	/// types and add no behaviour.
	/// </summary>
	internal unsafe static ushort* ForwardUshortPointer(ushort* arg)
	{
		return arg;
	}

	internal unsafe static eb* ForwardEbPointer(eb* arg)
	{
		return arg;
	}

	internal unsafe static hb* ForwardHbPointer(hb* arg)
	{
		return arg;
	}

	internal unsafe static uint* ForwardUintPointer(uint* arg)
	{
		return arg;
	}

	internal unsafe static in6_addr* ForwardIn6Address(in6_addr* arg)
	{
		return arg;
	}

	internal unsafe static ih* ForwardIhPointer(ih* arg)
	{
		return arg;
	}

	internal unsafe static eb* ForwardEbPointerAlt(eb* arg)
	{
		return arg;
	}

	internal unsafe static hf* ForwardHfPointer(hf* arg)
	{
		return arg;
	}

	internal unsafe static CIPAddress* ForwardCipAddress(CIPAddress* arg)
	{
		return arg;
	}

	internal unsafe static eg* ForwardEgValue(eg* value)
	{
		return value;
	}

	internal unsafe static it* ForwardItValue(it* value)
	{
		return value;
	}

	internal unsafe static uint* ForwardUintPointerAlt(uint* arg)
	{
		return arg;
	}

	internal unsafe static iv* ForwardIvPointer(iv* arg)
	{
		return arg;
	}

	internal unsafe static uint* ForwardUintPointerSecond(uint* arg)
	{
		return arg;
	}

	internal unsafe static iy* ForwardIyPointer(iy* arg)
	{
		return arg;
	}

	internal unsafe static CIPAddress* ForwardCipAddressAlt(CIPAddress* arg)
	{
		return arg;
	}

	internal unsafe static hv* ForwardHvPointer(hv* arg)
	{
		return arg;
	}

	internal unsafe static er* ForwardErPointer(er* arg)
	{
		return arg;
	}

	internal unsafe static bool* ForwardBoolPointer(bool* arg)
	{
		return arg;
	}

	internal unsafe static jb* ForwardJbPointer(jb* arg)
	{
		return arg;
	}

	internal unsafe static ulong* ForwardUlongPointer(ulong* arg)
	{
		return arg;
	}

	internal unsafe static int* ForwardIntPointer(int* arg)
	{
		return arg;
	}

	internal unsafe static jd* ForwardJdPointer(jd* arg)
	{
		return arg;
	}

	internal unsafe static ushort* ForwardUshortPointerAlt(ushort* arg)
	{
		return arg;
	}

	internal unsafe static jh* ForwardJhPointer(jh* arg)
	{
		return arg;
	}

	internal unsafe static ot* ForwardOtValue(ot* value)
	{
		return value;
	}

	internal unsafe static Record16Slot131* ForwardOvValue(Record16Slot131* value)
	{
		return value;
	}

	/// <summary>
	/// Takes no action on either argument.
	/// </summary>
	internal unsafe static void NoOpQiRange(qi* left, qi* right)
	{
	}

	/// <summary>
	/// Passes both iterators by value to iks along with the list.
	/// </summary>
	internal unsafe static void AssignItRange(it* list, Record8Slot116 first, Record8Slot116 last)
	{
		iks(list, first, last);
	}

	internal unsafe static Record8Slot116* ForwardFpIterator(Record8Slot116* iterator)
	{
		return iterator;
	}

	internal unsafe static Record16Slot130* ForwardOzValue(Record16Slot130* value)
	{
		return value;
	}

	internal unsafe static void NoOpQmRange(qm* left, qm* right)
	{
	}

	/// <summary>
	/// Passes both iterators by value to ilf along with the vector.
	/// </summary>
	internal unsafe static void AssignEgRange(eg* vector, Record8Slot115 first, Record8Slot115 last)
	{
		ilf(vector, first, last);
	}

	internal unsafe static Record8Slot115* ForwardFqIterator(Record8Slot115* iterator)
	{
		return iterator;
	}

	internal unsafe static hv* ForwardHvValue(hv* arg)
	{
		return arg;
	}

	internal unsafe static qy* ForwardQyValue(qy* value)
	{
		return value;
	}

	/// <summary>
	/// Takes no action on the interval range or the allocator.
	/// </summary>
	internal unsafe static void NoOpIntervalRange(Stats2Interval* first, Stats2Interval* last, mo* allocator)
	{
	}

	internal unsafe static lf* ForwardLfValue(lf* value)
	{
		return value;
	}

	internal unsafe static lb* ForwardLbValue(lb* value)
	{
		return value;
	}

	internal unsafe static kx* ForwardKxValue(kx* value)
	{
		return value;
	}

	internal unsafe static kt* ForwardKtValue(kt* value)
	{
		return value;
	}

	internal unsafe static ko* ForwardKoValue(ko* value)
	{
		return value;
	}

	internal unsafe static kl* ForwardKlValue(kl* value)
	{
		return value;
	}

	internal unsafe static bool SdNotEquals(Record8Slot059* left, Record8Slot059* right)
	{
		return (byte)((*(long*)left != *(long*)right) ? 1u : 0u) != 0;
	}

	/// <summary>
	/// Skips 16 bytes past the node address held by the iterator, like the other offset-16
	/// accessors.
	/// </summary>
	internal unsafe static se* SdDataPointer(Record8Slot059* iterator)
	{
		return (se*)(*(long*)iterator + 16);
	}

	/// <summary>
	/// Passes the list with its own first word as the position argument to ing.
	/// </summary>
	internal unsafe static void AssignPzFromValue(pz* list, se* value)
	{
		ing(list, *(long*)list, value);
	}

	internal unsafe static Record8Slot059* CopyPzHandle(pz* list, Record8Slot059* result)
	{
		*(long*)result = *(long*)list;
		return result;
	}

	internal unsafe static void ReleasePzTree(pz* list)
	{
		iqf(list);
	}

	/// <summary>
	/// Element address equals the base plus position times 4 bytes. For example, position 10 gives
	/// base plus 40.
	/// </summary>
	internal unsafe static int* IntAtPosition(px* vector, ulong position)
	{
		return (int*)((long)(position * 4) + *(long*)vector);
	}

	internal unsafe static void ReleasePxBuffer(px* vector)
	{
		iqi(vector);
	}

	internal unsafe static bool SfNotEquals(Record8Slot058* left, Record8Slot058* right)
	{
		return (byte)((*(long*)left != *(long*)right) ? 1u : 0u) != 0;
	}

	internal unsafe static oj* SfDataPointer(Record8Slot058* iterator)
	{
		return (oj*)(*(long*)iterator + 16);
	}

	/// <summary>
	/// Passes the list with its first word as the position argument to ini.
	/// </summary>
	internal unsafe static void AssignPwFromValue(pw* list, oj* value)
	{
		ini(list, *(long*)list, value);
	}

	internal unsafe static Record8Slot058* CopyPwHandle(pw* list, Record8Slot058* result)
	{
		*(long*)result = *(long*)list;
		return result;
	}

	internal unsafe static void ReleasePwTree(pw* list)
	{
		iqn(list);
	}

	internal unsafe static Record8Slot120* InitSjFromNode(Record8Slot120* iterator, Record24Slot089* node, ot* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	/// <summary>
	/// Despite the name, this returns true only when both iterators hold the same address.
	/// </summary>
	internal unsafe static bool KeIsLess(Record8Slot066* left, Record8Slot066* right)
	{
		return *(long*)left == *(long*)right;
	}

	/// <summary>
	/// First hands the block at the list's first word to inl, then frees that 24-byte block. The
	/// order matters, because inl still reads the block. The list keeps the old address afterwards,
	/// so it must not be used again.
	/// </summary>
	internal unsafe static void DestroyKfBuffer(kf* list)
	{
		inl((vf*)list, *(long*)list);
		delete((void*)*(long*)list, 24uL);
	}

	/// <summary>
	/// Returns the stored address itself with no offset, unlike SkDataPointer, which adds 16.
	/// </summary>
	internal unsafe static ir* EqDataPointer(eq* iterator)
	{
		return (ir*)*(long*)iterator;
	}

	internal unsafe static bool SkNotEquals(Record8Slot064* left, Record8Slot064* right)
	{
		return (byte)((*(long*)left != *(long*)right) ? 1u : 0u) != 0;
	}

	internal unsafe static ir* SkDataPointer(Record8Slot064* iterator)
	{
		return (ir*)(*(long*)iterator + 16);
	}

	/// <summary>
	/// Same two-step teardown as DestroyKfBuffer: inn runs on the block at the first word, then
	/// that 24-byte block is freed.
	/// </summary>
	internal unsafe static void DestroyIuBuffer(iu* list)
	{
		inn((wp*)list, *(long*)list);
		delete((void*)*(long*)list, 24uL);
	}

	internal unsafe static Record8Slot064* CopyIuHandle(iu* list, Record8Slot064* result)
	{
		*(long*)result = *(long*)list;
		return result;
	}

	internal unsafe static it* IrDataPointer(ir* iterator)
	{
		return (it*)*(long*)iterator;
	}

	internal unsafe static io* EoDataPointer(eo* iterator)
	{
		return (io*)*(long*)iterator;
	}

	internal unsafe static bool SlNotEquals(Record8Slot063* left, Record8Slot063* right)
	{
		return (byte)((*(long*)left != *(long*)right) ? 1u : 0u) != 0;
	}

	internal unsafe static io* SlDataPointer(Record8Slot063* iterator)
	{
		return (io*)(*(long*)iterator + 16);
	}

	/// <summary>
	/// Runs inp on the block at the list's first word, then frees that 24-byte block.
	/// </summary>
	internal unsafe static void DestroyIqBuffer(iq* list)
	{
		inp((wr*)list, *(long*)list);
		delete((void*)*(long*)list, 24uL);
	}

	internal unsafe static Record8Slot063* CopyIqHandle(iq* list, Record8Slot063* result)
	{
		*(long*)result = *(long*)list;
		return result;
	}

	internal unsafe static eg* IoDataPointer(io* iterator)
	{
		return (eg*)*(long*)iterator;
	}

	internal unsafe static er* EpDataPointer(ep* iterator)
	{
		return (er*)*(long*)iterator;
	}

	internal unsafe static Record8Slot116* InitFpFromNode(Record8Slot116* iterator, Record24Slot085* node, Record16Slot131* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	/// <summary>
	/// Like KeIsLess, this returns whether the two stored addresses are equal.
	/// </summary>
	internal unsafe static bool KhIsLess(Record8Slot062* left, Record8Slot062* right)
	{
		return *(long*)left == *(long*)right;
	}

	internal unsafe static er* KhNodePointer(Record8Slot062* iterator)
	{
		return (er*)(*(long*)iterator + 16);
	}

	/// <summary>
	/// Only reinterprets the pointer type. The Alt variant is identical.
	/// </summary>
	internal unsafe static qi* ItAsQi(it* list)
	{
		return (qi*)list;
	}

	internal unsafe static qi* ItAsQiAlt(it* list)
	{
		return (qi*)list;
	}

	/// <summary>
	/// Runs ins on the block at the list's first word, then frees that 24-byte block. It is reached
	/// through ReleaseItBuffer.
	/// </summary>
	internal unsafe static void DestroyItBuffer(it* list)
	{
		ins((qi*)list, *(long*)list);
		delete((void*)*(long*)list, 24uL);
	}

	internal unsafe static Record8Slot062* CopyItToKh(it* list, Record8Slot062* result)
	{
		*(long*)result = *(long*)list;
		return result;
	}

	internal unsafe static Record8Slot116* CopyItToFp(it* list, Record8Slot116* result)
	{
		*(long*)result = *(long*)list;
		return result;
	}

	/// <summary>
	/// Passes the list with its first word as the position argument to inw, along with the value.
	/// </summary>
	internal unsafe static void AssignItFromValue(it* list, er* value)
	{
		inw(list, *(long*)list, value);
	}

	internal unsafe static hv* EnDataPointer(en* iterator)
	{
		return (hv*)*(long*)iterator;
	}

	/// <summary>
	/// Stores the node address in the iterator. The list argument is not read.
	/// </summary>
	internal unsafe static Record8Slot115* InitFqFromNode(Record8Slot115* iterator, Record56Slot084* node, Record16Slot130* list)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}
}
