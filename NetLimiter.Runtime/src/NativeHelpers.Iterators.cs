/*
 * Provides low-level helpers that work on raw native memory: list-style iterators, node lifetimes
 * and fixed-size records. An iterator here is an eight-byte cell that holds a node pointer.
 * Constructors store that pointer, comparisons test two cells, dereference helpers return the
 * address sixteen bytes into the node, and end producers write zero. The allocation helpers turn
 * an element count into a byte count behind an overflow guard and send small and large requests to
 * different allocators. The free helpers pass fixed block sizes to delete, and the rest cast
 * pointers, swap stored pointers, edit flag bits, unbox values and marshal a managed string.
 */
using System;
using msclr.interop;
using Standard = Runtime.Standard;

internal partial class NativeHelpers
{
    /// <summary>
    /// Only the first eight bytes of each cell are compared, so two cells are equal exactly when
    /// they hold the same node address, whatever else follows in memory.
    /// </summary>
    internal static unsafe bool ksl(ni* self, ni* other) => *(long*)self == *(long*)other;
    /// <summary>
    /// Writes the item address into the first eight bytes of self and returns self, so the call can
    /// be chained; no other bytes of the cell change.
    /// </summary>
    internal static unsafe ni* ksm(ni* self, ti* item)
    {
        *(long*)self = (long)item;
        return self;
    }
    internal static unsafe void ksn(tj* self)
    {
    }
    /// <summary>
    /// Only _Pnode is written; _Plist is accepted but not recorded, so the cell carries no link to
    /// its list and compares equal to any cell holding the same node address.
    /// </summary>
    internal static unsafe Standard.Record8Slot109* kta(Standard.Record8Slot109* self, Standard.Record32Slot075* _Pnode, Standard.Record16Slot121* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }
    internal static unsafe bool ktb(Standard.Record8Slot055* self, Standard.Record8Slot055* _Right) => *(long*)self == *(long*)_Right;
    /// <summary>
    /// Adds 16 to the stored node pointer to reach the payload; a node at 0x1000 yields an Item
    /// pointer of 0x1010. The pointer is not checked, so a zero cell yields address 16.
    /// </summary>
    internal static unsafe CNodeDataReqCache.Item* ktd(Standard.Record8Slot055* self) => (CNodeDataReqCache.Item*)(*(long*)self + 16L);
    internal static unsafe void ktf(Standard.no* self)
    {
        // kxa gets the stored node pointer while its 32-byte block is still allocated; if delete
        // ran first, kxa would receive a pointer to released memory.
        kxa((Standard.we*)self, *(Standard.Record32Slot075**)self);
        // Releases the block with an explicit size of 32, the same element size kzg multiplies by
        // when it allocates this record type.
        delete((void*)*(long*)self, 32ul);
    }
    /// <summary>
    /// Returns true when the stored pointers differ; against a cell filled by ktn it is true for
    /// any non-zero node pointer.
    /// </summary>
    internal static unsafe bool kth(nq* self, nq* other) => *(long*)self != *(long*)other;
    /// <summary>
    /// The payload at offset 16 is itself a pointer, so callers get a pointer-to-pointer and must
    /// dereference it once more to reach the tags.
    /// </summary>
    internal static unsafe NL_IO_APP_TAGS** ktj(nq* self) => (NL_IO_APP_TAGS**)(*(long*)self + 16L);
    internal static unsafe nq* ktk(nq* self, tl* item)
    {
        *(long*)self = (long)item;
        return self;
    }
    internal static unsafe void ktl(tn* self)
    {
    }
    /// <summary>
    /// Zero goes into result, not self, and self is never read, so the returned cell is a null cell
    /// whatever self holds.
    /// </summary>
    internal static unsafe nq* ktn(np* self, nq* result)
    {
        *(long*)result = 0L;
        return result;
    }
    internal static unsafe Standard.ahm* ktt(Standard.ahm* self, NL_IO_NETWORK_TABLE* _Right)
    {
        *(long*)self = (long)_Right;
        return self;
    }
    /// <summary>
    /// Moves the pointer out of the cell: the old value is read before the cell is zeroed, so self
    /// no longer refers to the table afterwards. A cell holding 0x2000 returns 0x2000 and then
    /// holds 0.
    /// </summary>
    internal static unsafe NL_IO_NETWORK_TABLE* ktv(Standard.fg* self)
    {
        long previous = *(long*)self;
        *(long*)self = 0L;
        return (NL_IO_NETWORK_TABLE*)previous;
    }
    internal static unsafe bool ktw(ns* self, ns* other) => *(long*)self != *(long*)other;
    /// <summary>
    /// The same offset-16 payload rule as ktj, here giving a pointer to the stored rule pointer.
    /// </summary>
    internal static unsafe NL_IO_RULE** kty(ns* self) => (NL_IO_RULE**)(*(long*)self + 16L);
    internal static unsafe ns* ktz(ns* self, tp* item)
    {
        *(long*)self = (long)item;
        return self;
    }
    internal static unsafe void kua(tq* self)
    {
    }
    /// <summary>
    /// Like ktn, this writes a null cell into result and leaves self unread.
    /// </summary>
    internal static unsafe ns* kuc(nr* self, ns* result)
    {
        *(long*)result = 0L;
        return result;
    }
    internal static unsafe bool kui(Standard.Record8Slot065* self, Standard.Record8Slot065* _Right) => *(long*)self != *(long*)_Right;
    internal static unsafe uint* kuk(Standard.Record8Slot073* self) => (uint*)(*(long*)self + 16L);
    internal static unsafe bool kul(nu* self, nu* other) => *(long*)self != *(long*)other;
    /// <summary>
    /// Payload at offset 16 of the node, returned as a pointer to the stored filter pointer.
    /// </summary>
    internal static unsafe NL_IO_FLT** kun(nu* self) => (NL_IO_FLT**)(*(long*)self + 16L);
    internal static unsafe nu* kuo(nu* self, tt* item)
    {
        *(long*)self = (long)item;
        return self;
    }
    internal static unsafe void kup(tu* self)
    {
    }
    internal static unsafe nu* kur(nt* self, nu* result)
    {
        *(long*)result = 0L;
        return result;
    }
    internal static unsafe void kuy(Standard.ib* self)
    {
        // The same order as ktf for the 24-byte record: kxe sees the node pointer before delete
        // releases that block.
        kxe((Standard.wg*)self, *(Standard.Record24Slot088**)self);
        delete((void*)*(long*)self, 24ul);
    }
    /// <summary>
    /// Copies the pointer stored at the start of the ib record into result, giving a cell
    /// positioned at that node; self is not modified.
    /// </summary>
    internal static unsafe Standard.Record8Slot073* kva(Standard.ib* self, Standard.Record8Slot073* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }
    internal static unsafe bool kvc(tv* self, tv* other) => *(long*)self != *(long*)other;
    internal static unsafe CNLSvcFilter** kve(tv* self) => (CNLSvcFilter**)(*(long*)self + 16L);
    internal static unsafe tv* kvh(tw* self, tv* result)
    {
        *(long*)result = 0L;
        return result;
    }
    internal static unsafe bool kvl(tx* self, tx* other) => *(long*)self != *(long*)other;
    internal static unsafe CNLFltFun** kvn(tx* self) => (CNLFltFun**)(*(long*)self + 16L);
    internal static unsafe tx* kvp(ty* self, tx* result)
    {
        *(long*)result = 0L;
        return result;
    }
    internal static unsafe bool kvs(ub* self, ub* other) => *(long*)self != *(long*)other;
    internal static unsafe CTag** kvu(ub* self) => (CTag**)(*(long*)self + 16L);
    /// <summary>
    /// This one-argument overload resets the cell to zero; the overload further down with an item
    /// argument stores an address instead.
    /// </summary>
    internal static unsafe ub* kvv(ub* self)
    {
        *(long*)self = 0L;
        return self;
    }
    /// <summary>
    /// Writes a null cell into result and leaves self unread, matching ktn and kuc.
    /// </summary>
    internal static unsafe ub* kvw(gq* self, ub* result)
    {
        *(long*)result = 0L;
        return result;
    }
    /// <summary>
    /// Clears the given bits in the first 32-bit word: a value of 0b0110 with flag 0b0010 becomes
    /// 0b0100. Bits not set in flag are kept.
    /// </summary>
    internal static unsafe void kvy(FlagsHolder* self, uint flag) => *(int*)self &= ~(int)flag;
    /// <summary>
    /// Sets the given bits: a value of 0b0110 with flag 0b0001 becomes 0b0111. Setting a bit that
    /// is already set changes nothing.
    /// </summary>
    internal static unsafe void kpf(FlagsHolder* self, uint flag) => *(int*)self |= (int)flag;
    /// <summary>
    /// Treats the first eight bytes as a character pointer and returns it as is; no length or
    /// terminator is checked.
    /// </summary>
    internal static unsafe char* kvz(ud* self) => (char*)*(long*)self;
    /// <summary>
    /// As in kta, only the node address is kept and the list pointer is not stored.
    /// </summary>
    internal static unsafe Standard.Record8Slot073* kwc(Standard.Record8Slot073* self, Standard.Record24Slot088* node, Standard.uj* list)
    {
        *(long*)self = (long)node;
        return self;
    }
    internal static unsafe Standard.Record8Slot065* kwd(Standard.Record8Slot065* self, Standard.Record24Slot088* node, Standard.uj* list)
    {
        *(long*)self = (long)node;
        return self;
    }
    /// <summary>
    /// The allocator argument is not read; the block is released with the fixed size 56, so this
    /// must only be given blocks of that size.
    /// </summary>
    internal static unsafe void kwf(Standard.qc* _Al, Standard.oo* _Ptr)
    {
        delete(_Ptr, 56ul);
    }
    internal static unsafe void kwh(Standard.qe* _Al, Standard.vd* _Ptr)
    {
        // Releases a 40-byte block, and as in kwf the allocator argument plays no part.
        delete(_Ptr, 40ul);
    }
    /// <summary>
    /// Returns its argument unchanged; no copy or pointer adjustment takes place. The helpers down
    /// to kwv follow the same rule.
    /// </summary>
    internal static unsafe NLStatsBadRows* kwj(NLStatsBadRows* _Arg) => _Arg;
    internal static unsafe CNodeDataReqCache.Item* kwl(CNodeDataReqCache.Item* _Arg) => _Arg;
    internal static unsafe uint* kwn(uint* _Arg) => _Arg;
    internal static unsafe Standard.StringBuffer* kwp(Standard.StringBuffer* _Arg) => _Arg;
    internal static unsafe CNodeDataReqCache.Item* kwr(CNodeDataReqCache.Item* _Val) => _Val;
    internal static unsafe Standard.jy* kws(Standard.jy* _Val) => _Val;
    internal static unsafe Standard.oq* kwt(Standard.oq* _Val) => _Val;
    internal static unsafe Standard.qd* kwv(Standard.qd* _Val) => _Val;
    /// <summary>
    /// Copies only the pointer value from source into _Obj; the record itself is not copied, so
    /// both locations now refer to the same record.
    /// </summary>
    internal static unsafe void kwx(Standard.Record24Slot082** _Obj, Standard.Record24Slot082** source) => *_Obj = *source;
    internal static unsafe void kwy(Standard.Record48Slot078** _Obj, Standard.Record48Slot078** source) => *_Obj = *source;
    internal static unsafe void kwz(Standard.Record32Slot075** _Obj, Standard.Record32Slot075** source) => *_Obj = *source;
    internal static unsafe void kxb(Standard.we* _Al, Standard.Record32Slot075* _Ptr)
    {
        delete(_Ptr, 32ul);
    }
    internal static unsafe void kxc(Standard.we* _Al, Standard.Record32Slot075* _Ptr)
    {
        delete(_Ptr, 32ul);
    }
    internal static unsafe void kxd(Standard.Record24Slot088** _Obj, Standard.Record24Slot088** source) => *_Obj = *source;
    internal static unsafe void kxf(Standard.wg* _Al, Standard.Record24Slot088* _Ptr)
    {
        delete(_Ptr, 24ul);
    }
    internal static unsafe Standard.uj* kxg(Standard.uj* _Val) => _Val;
    internal static unsafe void kxh(Standard.Record48Slot083** _Obj, Standard.Record48Slot083** source) => *_Obj = *source;
    internal static unsafe void kxj(Standard.ain* _Al, Standard.Record48Slot083* _Ptr)
    {
        delete(_Ptr, 48ul);
    }
    internal static unsafe void kxn(Standard.Record16Slot102* self) => lmf((Standard.abc*)self);
    internal static unsafe void kxp(Standard.Record16Slot091* self) => lmi((Standard.abd*)self);
    internal static unsafe void kxr(Standard.Record16Slot094* self) => lml((Standard.akc*)self);
    internal static unsafe void kxt(Standard.Record16Slot098* self) => lmo((Standard.akd*)self);
    internal static unsafe rs* kxu(rs* self, xo* item)
    {
        *(long*)self = (long)item;
        return self;
    }
    internal static unsafe void kxv(xp* self)
    {
    }
    /// <summary>
    /// Converts a count of 48-byte records into one allocation and returns it untyped-cast to the
    /// record pointer; nothing is initialised.
    /// </summary>
    internal static unsafe Standard.Record48Slot083* kyc(Standard.ain* self, ulong _Count)
    {
        // 384307168202282325 is the largest count whose product with 48 fits in 64 bits:
        // 384307168202282325 × 48 = 18446744073709551600, only 15 below the unsigned maximum. Any
        // larger count goes to ken first.
        if (_Count > 384307168202282325ul)
        {
            ken();
        }
        // For a count of 3 this gives 144 bytes, which goes to AllocateObject; a count of 100
        // gives 4800 bytes, which goes to keb.
        ulong _Bytes = _Count * 48ul;
        void* _Ptr;
        // A zero count returns null without calling either allocator, so callers must accept a
        // null result for an empty request.
        if (_Bytes == 0ul)
        {
            _Ptr = null;
        }
        else if (_Bytes >= 4096ul)
        {
            // Requests of 4096 bytes or more go to keb; a request of exactly 4096 takes this
            // branch, not the small one.
            _Ptr = keb(_Bytes);
        }
        else
        {
            _Ptr = AllocateObject(_Bytes);
        }
        return (Standard.Record48Slot083*)_Ptr;
    }
    internal static unsafe Standard.ain* kyd(Standard.ain* self) => self;
    internal static unsafe Standard.qc* kye(Standard.Record16Slot016* self) => (Standard.qc*)self;
    internal static unsafe void kyf(Standard.jv* self) => *(long*)self = (long)lix((Standard.qc*)self);
    internal static unsafe Standard.qe* kyg(Standard.Record16Slot023* self) => (Standard.qe*)self;
    internal static unsafe void kyh(Standard.ka* self) => *(long*)self = (long)liy((Standard.qe*)self);
    /// <summary>
    /// Same scheme for 24-byte records; 768614336404564650 × 24 = 18446744073709551600, so the
    /// guard stops the multiplication from wrapping.
    /// </summary>
    internal static unsafe Standard.Record24Slot082* kyj(Standard.re* self, ulong _Count)
    {
        if (_Count > 768614336404564650ul)
        {
            ken();
        }
        ulong _Bytes = _Count * 24ul;
        void* _Ptr;
        if (_Bytes == 0ul)
        {
            _Ptr = null;
        }
        else if (_Bytes >= 4096ul)
        {
            _Ptr = keb(_Bytes);
        }
        else
        {
            _Ptr = AllocateObject(_Bytes);
        }
        return (Standard.Record24Slot082*)_Ptr;
    }
    internal static unsafe Standard.re* kyk(Standard.re* self) => self;
    /// <summary>
    /// Returns the same bound that kyj checks, so a caller that caps its count at this value never
    /// reaches ken.
    /// </summary>
    internal static unsafe ulong kyl(Standard.ci* self) => 768614336404564650ul;
    /// <summary>
    /// The 48-byte variant for a second record type, with the same bound and thresholds as kyc.
    /// </summary>
    internal static unsafe Standard.Record48Slot078* kyn(Standard.rl* self, ulong _Count)
    {
        if (_Count > 384307168202282325ul)
        {
            ken();
        }
        ulong _Bytes = _Count * 48ul;
        void* _Ptr;
        if (_Bytes == 0ul)
        {
            _Ptr = null;
        }
        else if (_Bytes >= 4096ul)
        {
            _Ptr = keb(_Bytes);
        }
        else
        {
            _Ptr = AllocateObject(_Bytes);
        }
        return (Standard.Record48Slot078*)_Ptr;
    }
    internal static unsafe Standard.rl* kyo(Standard.rl* self) => self;
    /// <summary>
    /// Matches the guard in kyn; changing one without the other would let counts pass this limit
    /// and then fail at allocation.
    /// </summary>
    internal static unsafe ulong kyp(Standard.nf* self) => 384307168202282325ul;
    internal static unsafe void kyq(tf* self)
    {
    }
    internal static unsafe void kys(th* self)
    {
    }
    internal static unsafe void kyu(yh* self, _MIB_IPFORWARD_ROW2** pItem)
    {
    }
    internal static unsafe void kyv(tj* self)
    {
    }
    internal static unsafe void kyw(tj* self, void* p) => myz(p);
    internal static unsafe void kze(Standard.Record16Slot121* self, Standard.Record32Slot075* _Ptr)
    {
    }
    /// <summary>
    /// The 32-byte variant; its bound 576460752303423487 is 2^59 − 1, and multiplying by 32 gives
    /// 2^64 − 32, still within range.
    /// </summary>
    internal static unsafe Standard.Record32Slot075* kzg(Standard.we* self, ulong _Count)
    {
        if (_Count > 576460752303423487ul)
        {
            ken();
        }
        // A count of 128 gives exactly 4096 bytes and so goes to keb; a count of 127 gives 4064
        // bytes and goes to AllocateObject.
        ulong _Bytes = _Count * 32ul;
        void* _Ptr;
        if (_Bytes == 0ul)
        {
            _Ptr = null;
        }
        else if (_Bytes >= 4096ul)
        {
            _Ptr = keb(_Bytes);
        }
        else
        {
            _Ptr = AllocateObject(_Bytes);
        }
        return (Standard.Record32Slot075*)_Ptr;
    }
    internal static unsafe Standard.we* kzh(Standard.we* self) => self;
    /// <summary>
    /// Reinterprets the same address as the allocator type; no adjustment is made, so the allocator
    /// is taken to sit at offset 0.
    /// </summary>
    internal static unsafe Standard.we* kzi(Standard.no* self) => (Standard.we*)self;
    /// <summary>
    /// Equals the guard used in kzg for 32-byte records.
    /// </summary>
    internal static unsafe ulong kzj(Standard.no* self) => 576460752303423487ul;
    internal static unsafe Standard.Record8Slot119* kzu(Standard.Record8Slot119* self, Standard.Record24Slot088* _Pnode, Standard.uj* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }
    internal static unsafe bool kzv(Standard.Record8Slot065* self, Standard.Record8Slot065* _Right) => *(long*)self == *(long*)_Right;
    internal static unsafe uint* kzx(Standard.Record8Slot065* self) => (uint*)(*(long*)self + 16L);
    /// <summary>
    /// Allocator for the 24-byte node type that kuy and lij release; its bound and thresholds match
    /// kyj.
    /// </summary>
    internal static unsafe Standard.Record24Slot088* kzz(Standard.wg* self, ulong _Count)
    {
        if (_Count > 768614336404564650ul)
        {
            ken();
        }
        ulong _Bytes = _Count * 24ul;
        void* _Ptr;
        if (_Bytes == 0ul)
        {
            _Ptr = null;
        }
        else if (_Bytes >= 4096ul)
        {
            _Ptr = keb(_Bytes);
        }
        else
        {
            _Ptr = AllocateObject(_Bytes);
        }
        return (Standard.Record24Slot088*)_Ptr;
    }
    internal static unsafe Standard.wg* laa(Standard.wg* self) => self;
    internal static unsafe Standard.wg* lag(Standard.ib* self) => (Standard.wg*)self;
    internal static unsafe ulong lah(Standard.ib* self) => 768614336404564650ul;
    internal static unsafe tv* lai(tv* self, yj* item)
    {
        *(long*)self = (long)item;
        return self;
    }
    internal static unsafe void laj(yk* self)
    {
    }
    /// <summary>
    /// Each type in this group pairs a fixed size from one method with a fixed NLFltFunType from
    /// the next. The types values 0 through 17 each appear exactly once, while sizes repeat (522
    /// for aip, ajb and ajd), so only the type value tells the pairs apart.
    /// </summary>
    internal static unsafe ulong lap(aip* self) => 522ul;
    internal static unsafe NLFltFunType laq(aip* self) => (NLFltFunType)16;
    internal static unsafe ulong law(air* self) => 590ul;
    internal static unsafe NLFltFunType lax(air* self) => (NLFltFunType)14;
    internal static unsafe ulong lbd(ais* self) => 68ul;
    internal static unsafe NLFltFunType lbe(ais* self) => (NLFltFunType)13;
    internal static unsafe ulong lbk(ait* self) => 2ul;
    internal static unsafe NLFltFunType lbl(ait* self) => (NLFltFunType)12;
    internal static unsafe ulong lbr(aiu* self) => 2ul;
    internal static unsafe NLFltFunType lbs(aiu* self) => (NLFltFunType)8;
    internal static unsafe ulong lby(aiv* self) => 8ul;
    internal static unsafe NLFltFunType lbz(aiv* self) => (NLFltFunType)7;
    internal static unsafe ulong lcf(aiw* self) => 8ul;
    internal static unsafe NLFltFunType lcg(aiw* self) => (NLFltFunType)6;
    internal static unsafe ulong lcm(aix* self) => 4ul;
    internal static unsafe NLFltFunType lcn(aix* self) => (NLFltFunType)5;
    internal static unsafe ulong lct(aiy* self) => 4ul;
    internal static unsafe NLFltFunType lcu(aiy* self) => (NLFltFunType)4;
    internal static unsafe ulong lda(aiz* self) => 40ul;
    internal static unsafe NLFltFunType ldb(aiz* self) => (NLFltFunType)3;
    internal static unsafe ulong ldh(aja* self) => 40ul;
    internal static unsafe NLFltFunType ldi(aja* self) => (NLFltFunType)2;
    internal static unsafe ulong ldo(ajb* self) => 522ul;
    internal static unsafe NLFltFunType ldp(ajb* self) => (NLFltFunType)1;
    internal static unsafe ulong ldv(ajc* self) => 82ul;
    internal static unsafe NLFltFunType ldw(ajc* self) => (NLFltFunType)15;
    internal static unsafe ulong lec(ajd* self) => 522ul;
    internal static unsafe NLFltFunType led(ajd* self) => (NLFltFunType)0;
    /// <summary>
    /// The four types from aje to ajh report a size of zero, unlike the rest of the group.
    /// </summary>
    internal static unsafe ulong leg(aje* self) => 0ul;
    internal static unsafe void leh(aje* self, aiq* vals)
    {
    }
    internal static unsafe NLFltFunType lei(aje* self) => (NLFltFunType)17;
    internal static unsafe ulong lem(ajf* self) => 0ul;
    internal static unsafe void leo(ajf* self, aiq* vals)
    {
    }
    internal static unsafe NLFltFunType lep(ajf* self) => (NLFltFunType)11;
    internal static unsafe ulong leu(ajg* self) => 0ul;
    internal static unsafe void lev(ajg* self, aiq* vals)
    {
    }
    internal static unsafe NLFltFunType lew(ajg* self) => (NLFltFunType)10;
    internal static unsafe ulong lfa(ajh* self) => 0ul;
    internal static unsafe void lfb(ajh* self, aiq* vals)
    {
    }
    internal static unsafe NLFltFunType lfc(ajh* self) => (NLFltFunType)9;
    /// <summary>
    /// An unboxing cast: it succeeds only when the boxed value is exactly a ushort, throws
    /// InvalidCastException for any other boxed type, such as an int holding 5, and throws
    /// NullReferenceException on null.
    /// </summary>
    internal static ushort kos(ValueType value) => (ushort)value;
    /// <summary>
    /// The same strict unboxing rule for ulong; a boxed uint or long is rejected even when its
    /// value would fit.
    /// </summary>
    internal static ulong opn(ValueType value) => (ulong)value;
    internal static unsafe tx* lfn(tx* self, yl* item)
    {
        *(long*)self = (long)item;
        return self;
    }
    internal static unsafe void lfo(ym* self)
    {
    }
    /// <summary>
    /// Overload of kvv that stores the item address, so which overload is called decides whether
    /// the cell is cleared or positioned.
    /// </summary>
    internal static unsafe ub* kvv(ub* self, yo* item)
    {
        *(long*)self = (long)item;
        return self;
    }
    internal static unsafe Standard.ain* lfw(Standard.AsyncIoHandle* self) => (Standard.ain*)self;
    /// <summary>
    /// The same 48-byte bound that kyc enforces, reached here through the AsyncIoHandle view of the
    /// allocator.
    /// </summary>
    internal static unsafe ulong lfx(Standard.AsyncIoHandle* self) => 384307168202282325ul;
    /// <summary>
    /// Swaps in the new pointer and returns the old one; the old value is read first, so a call
    /// with 0x10 stored and 0x20 supplied returns 0x10 and leaves 0x20.
    /// </summary>
    internal static unsafe Standard.oo* lhl(Standard.oo** _Val, Standard.oo** _New_val)
    {
        long previous = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (Standard.oo*)previous;
    }
    /// <summary>
    /// Fixed-size release matching kwf; the block size must be 56 for the sized delete to agree
    /// with the allocation.
    /// </summary>
    internal static unsafe void lhm(Standard.qc* _Al, Standard.oo* _Ptr)
    {
        delete(_Ptr, 56ul);
    }
    internal static unsafe void lhn(Standard.oo** _Obj)
    {
    }
    /// <summary>
    /// The same exchange as lhl for the 40-byte record type.
    /// </summary>
    internal static unsafe Standard.vd* lho(Standard.vd** _Val, Standard.vd** _New_val)
    {
        long previous = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (Standard.vd*)previous;
    }
    internal static unsafe void lhp(Standard.qe* _Al, Standard.vd* _Ptr)
    {
        delete(_Ptr, 40ul);
    }
    internal static unsafe void lhq(Standard.vd** _Obj)
    {
    }
    /// <summary>
    /// Constructs an element by copying a single long; the allocator argument is not read.
    /// </summary>
    internal static unsafe void lhr(Standard.re* allocator, long* _Ptr, long* source) => *_Ptr = *source;
    internal static unsafe uint* lhu(uint* _Val) => _Val;
    internal static unsafe void lhv(Standard.wg* allocator, uint* _Ptr, uint* source) => *_Ptr = *source;
    /// <summary>
    /// Unlike its neighbours, which copy a plain value, this forwards to opb, so the copy semantics
    /// for StringBuffer are whatever opb gives.
    /// </summary>
    internal static unsafe void lhw(Standard.ain* allocator, Standard.StringBuffer* _Ptr, Standard.StringBuffer* source) => opb(_Ptr, source);
    internal static unsafe cmpIpV6Addr* lhx(cmpIpV6Addr* _Arg) => _Arg;
    internal static unsafe Standard.si* lhy(Standard.si* _Arg) => _Arg;
    internal static unsafe Standard.Record24Slot082** lhz(Standard.Record24Slot082** _Val) => _Val;
    internal static unsafe Standard.Record24Slot082** lia(Standard.Record24Slot082** _Arg) => _Arg;
    internal static unsafe Standard.Record48Slot078** lib(Standard.Record48Slot078** _Val) => _Val;
    internal static unsafe Standard.Record48Slot078** lic(Standard.Record48Slot078** _Arg) => _Arg;
    internal static unsafe Standard.Record32Slot075** lid(Standard.Record32Slot075** _Val) => _Val;
    internal static unsafe Standard.Record32Slot075** lie(Standard.Record32Slot075** _Arg) => _Arg;
    internal static unsafe void lif(Standard.Record32Slot075** _Obj)
    {
    }
    internal static unsafe void lig(Standard.we* allocator, CNodeDataReqCache.Item* _Ptr)
    {
    }
    internal static unsafe Standard.Record24Slot088** lih(Standard.Record24Slot088** _Val) => _Val;
    internal static unsafe Standard.Record24Slot088** lii(Standard.Record24Slot088** _Arg) => _Arg;
    internal static unsafe void lij(Standard.wg* _Al, Standard.Record24Slot088* _Ptr)
    {
        delete(_Ptr, 24ul);
    }
    internal static unsafe void lik(Standard.Record24Slot088** _Obj)
    {
    }
    internal static unsafe Standard.Record48Slot083** lil(Standard.Record48Slot083** _Val) => _Val;
    internal static unsafe Standard.Record48Slot083** lim(Standard.Record48Slot083** _Arg) => _Arg;
    internal static unsafe void lio(Standard.Record48Slot083** _Obj)
    {
    }
    /// <summary>
    /// Pointer-value copies like kwx; several of these helpers repeat the same assignment for the
    /// same record types.
    /// </summary>
    internal static unsafe void lip(Standard.Record48Slot083** _Obj, Standard.Record48Slot083** source) => *_Obj = *source;
    internal static unsafe void lir(Standard.Record24Slot088** _Obj, Standard.Record24Slot088** source) => *_Obj = *source;
    internal static unsafe void lis(Standard.wg* allocator, uint* _Ptr)
    {
    }
    internal static unsafe void lit(Standard.Record32Slot075** _Obj, Standard.Record32Slot075** source) => *_Obj = *source;
    internal static unsafe void liu(Standard.Record48Slot078** _Obj, Standard.Record48Slot078** source) => *_Obj = *source;
    internal static unsafe void liv(Standard.Record24Slot082** _Obj, Standard.Record24Slot082** source) => *_Obj = *source;
    internal static unsafe void liw(Standard.qc* allocator, Standard.jy* _Ptr)
    {
    }
    /// <summary>
    /// From here the iterator groups repeat one pattern: test the node pointers for inequality,
    /// reach the payload at offset 16, and produce a null end cell in result.
    /// </summary>
    internal static unsafe bool ljc(ajk* self, ajk* other) => *(long*)self != *(long*)other;
    /// <summary>
    /// Here the payload is the CDomainName itself, not a pointer to one, so the result points into
    /// the node's own storage.
    /// </summary>
    internal static unsafe CDomainName* lje(ajk* self) => (CDomainName*)(*(long*)self + 16L);
    internal static unsafe ajk* ljg(ajl* self, ajk* result)
    {
        *(long*)result = 0L;
        return result;
    }
    internal static unsafe bool ljl(ajm* self, ajm* other) => *(long*)self != *(long*)other;
    internal static unsafe CTag* ljn(ajm* self) => (CTag*)(*(long*)self + 16L);
    internal static unsafe ajm* ljp(ajn* self, ajm* result)
    {
        *(long*)result = 0L;
        return result;
    }
    internal static unsafe bool lju(ajo* self, ajo* other) => *(long*)self != *(long*)other;
    internal static unsafe CNLAppId* ljw(ajo* self) => (CNLAppId*)(*(long*)self + 16L);
    internal static unsafe ajo* ljy(ajp* self, ajo* result)
    {
        *(long*)result = 0L;
        return result;
    }
    internal static unsafe bool lkd(ajq* self, ajq* other) => *(long*)self != *(long*)other;
    internal static unsafe CSid* lkf(ajq* self) => (CSid*)(*(long*)self + 16L);
    internal static unsafe ajq* lkh(ajr* self, ajq* result)
    {
        *(long*)result = 0L;
        return result;
    }
    internal static unsafe bool lkm(ajs* self, ajs* other) => *(long*)self != *(long*)other;
    /// <summary>
    /// The payload is a ushort stored inline at offset 16.
    /// </summary>
    internal static unsafe ushort* lko(ajs* self) => (ushort*)(*(long*)self + 16L);
    internal static unsafe ajs* lkq(ajt* self, ajs* result)
    {
        *(long*)result = 0L;
        return result;
    }
    internal static unsafe bool lkv(aju* self, aju* other) => *(long*)self != *(long*)other;
    /// <summary>
    /// The payload is a ulong stored inline at offset 16.
    /// </summary>
    internal static unsafe ulong* lkx(aju* self) => (ulong*)(*(long*)self + 16L);
    internal static unsafe aju* lkz(ajv* self, aju* result)
    {
        *(long*)result = 0L;
        return result;
    }
    internal static unsafe bool lle(ajw* self, ajw* other) => *(long*)self != *(long*)other;
    internal static unsafe CPortRange* llg(ajw* self) => (CPortRange*)(*(long*)self + 16L);
    internal static unsafe ajw* lli(ajx* self, ajw* result)
    {
        *(long*)result = 0L;
        return result;
    }
    internal static unsafe bool lln(ajy* self, ajy* other) => *(long*)self != *(long*)other;
    internal static unsafe CIPRange* llp(ajy* self) => (CIPRange*)(*(long*)self + 16L);
    internal static unsafe ajy* llr(ajz* self, ajy* result)
    {
        *(long*)result = 0L;
        return result;
    }
    internal static unsafe bool llw(aka* self, aka* other) => *(long*)self != *(long*)other;
    internal static unsafe CPath* lly(aka* self) => (CPath*)(*(long*)self + 16L);
    internal static unsafe aka* lma(akb* self, aka* result)
    {
        *(long*)result = 0L;
        return result;
    }
    /// <summary>
    /// Reinterprets the record as the 48-byte allocator at the same address; lmw then reports that
    /// allocator's count bound.
    /// </summary>
    internal static unsafe Standard.ain* lmv(Standard.Record16Slot007* _Al) => (Standard.ain*)_Al;
    internal static unsafe ulong lmw(Standard.ain* allocator) => 384307168202282325ul;
    /// <summary>
    /// Bound for the 24-byte allocator, equal to the guard in kyj and kzz.
    /// </summary>
    internal static unsafe ulong lna(Standard.re* allocator) => 768614336404564650ul;
    internal static unsafe Standard.re* ont(Standard.ci* self) => (Standard.re*)self;
    internal static unsafe ulong lnb(Standard.rl* allocator) => 384307168202282325ul;
    internal static unsafe Standard.rl* onu(Standard.nf* self) => (Standard.rl*)self;
    internal static unsafe Standard.we* lne(Standard.rn* _Al) => (Standard.we*)_Al;
    /// <summary>
    /// Bound for the 32-byte allocator, equal to the guard in kzg.
    /// </summary>
    internal static unsafe ulong lnf(Standard.we* allocator) => 576460752303423487ul;
    internal static unsafe Standard.we* opl(Standard.no* self) => (Standard.we*)self;
    internal static unsafe void lnh(tn* self)
    {
    }
    internal static unsafe void lnj(tq* self)
    {
    }
    internal static unsafe Standard.wg* lnl(Standard.Record16Slot012* _Al) => (Standard.wg*)_Al;
    internal static unsafe ulong lnm(Standard.wg* allocator) => 768614336404564650ul;
    internal static unsafe void lno(tu* self)
    {
    }
    internal static unsafe Standard.wg* opm(Standard.ib* self) => (Standard.wg*)self;
    /// <summary>
    /// Fills an eight-byte cell from a managed string through a marshal_context and disposes the
    /// context before returning self.
    /// </summary>
    internal static unsafe aft* lnx(aft* self, string str)
    {
        // Held as null until the try block assigns it, so the finally block works on the context
        // that was actually adopted.
        marshal_context context = null;
        *(long*)self = 0L;
        marshal_context created = new marshal_context();
        bool completed = false;
        try
        {
            context = created;
            // nag converts the string through the context, and lsd stores the result into self;
            // completed is set only after both return.
            lsd(self, context.nag(str));
            completed = true;
        }
        finally
        {
            // Disposes only when the try block did not finish; on success completed is true, this
            // is skipped and the statement after the block disposes instead, so the context is
            // disposed once on either path.
            if (!completed)
            {
                ((IDisposable)context).Dispose();
            }
        }
        ((IDisposable)context).Dispose();
        return self;
    }
    internal static unsafe Standard.ain* opo(Standard.AsyncIoHandle* self) => (Standard.ain*)self;
    /// <summary>
    /// Pass-through returns like the earlier identity helpers; the pointer comes back unchanged.
    /// </summary>
    internal static unsafe Standard.oo** loa(Standard.oo** _Val) => _Val;
    internal static unsafe Standard.ack* lob(Standard.ack* _Val) => _Val;
    internal static unsafe void loc(Standard.qe* allocator, Standard.ack* _Ptr)
    {
    }
    internal static unsafe Standard.Record48Slot083** lod(Standard.Record48Slot083** _Arg) => _Arg;
    internal static unsafe Standard.Record24Slot088** loe(Standard.Record24Slot088** _Arg) => _Arg;
    internal static unsafe Standard.Record32Slot075** lof(Standard.Record32Slot075** _Arg) => _Arg;
    internal static unsafe Standard.Record48Slot078** log(Standard.Record48Slot078** _Arg) => _Arg;
    internal static unsafe Standard.Record24Slot082** loh(Standard.Record24Slot082** _Arg) => _Arg;
    /// <summary>
    /// Copies a stored pointer from source; the same plain pointer assignment appears for the
    /// 40-byte type in loj.
    /// </summary>
    internal static unsafe void loi(Standard.oo** _Obj, Standard.oo** source) => *_Obj = *source;
    internal static unsafe void loj(Standard.vd** _Obj, Standard.vd** source) => *_Obj = *source;
    /// <summary>
    /// Positions a cell on a node by storing the item address; the same constructor follows for
    /// each iterator type down to lqc.
    /// </summary>
    internal static unsafe ake* lok(ake* self, akf* item)
    {
        *(long*)self = (long)item;
        return self;
    }
    /// <summary>
    /// Sets up the CDomainName iterator that ljc compares and lje dereferences at offset 16.
    /// </summary>
    internal static unsafe ajk* lom(ajk* self, akh* item)
    {
        *(long*)self = (long)item;
        return self;
    }
    internal static unsafe void lon(aki* self)
    {
    }
    internal static unsafe ajm* lot(ajm* self, akj* item)
    {
        *(long*)self = (long)item;
        return self;
    }
    internal static unsafe void lou(akk* self)
    {
    }
    internal static unsafe ajo* lpa(ajo* self, akl* item)
    {
        *(long*)self = (long)item;
        return self;
    }
    internal static unsafe void lpb(akm* self)
    {
    }
    internal static unsafe ajq* lph(ajq* self, akn* item)
    {
        *(long*)self = (long)item;
        return self;
    }
    internal static unsafe void lpi(ako* self)
    {
    }
    internal static unsafe ajs* lpo(ajs* self, akp* item)
    {
        *(long*)self = (long)item;
        return self;
    }
    internal static unsafe void lpp(akq* self)
    {
    }
    internal static unsafe aju* lpv(aju* self, akr* item)
    {
        *(long*)self = (long)item;
        return self;
    }
    internal static unsafe void lpw(aks* self)
    {
    }
    internal static unsafe ajw* lqc(ajw* self, akt* item)
    {
        *(long*)self = (long)item;
        return self;
    }
}
