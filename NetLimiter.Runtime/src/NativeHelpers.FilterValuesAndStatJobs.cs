/*
 * Small unsafe helpers over native memory: pointer casts, wide-string setters with a fixed
 * capacity, sized allocation and release of element arrays, accessors that read a node pointer and
 * step into the node, and cleanup of Stat2SaversDataJob objects, their map and transfer-record
 * vectors. Many routines treat the first 8 bytes of a struct as the pointer it holds, so the
 * copies, equality tests and resets here act on that one field. Each allocation helper checks a
 * count bound before multiplying by its element size, and the matching max-size getters return the
 * same bounds. Release helpers pass either an explicit byte size to delete or the raw buffer to
 * myz.
 */
using System;
using System.Runtime.InteropServices;
using Standard = Runtime.Standard;

internal unsafe partial class NativeHelpers
{
    /// <summary>
    /// Has no body, so the aku value is left unchanged; the other empty-bodied Reset and Clear
    /// helpers in this class behave the same way.
    /// </summary>
    internal static void ResetAkuBuffer(aku* self)
    {
    }

    /// <summary>
    /// Stores item into the first pointer-sized field of self and returns self so the call can be
    /// chained; the rest of ajy is not touched.
    /// </summary>
    internal static ajy* SetAjyFromAkv(ajy* self, akv* item)
    {
        *(akv**)self = item;
        return self;
    }

    internal static void ResetAkwBuffer(akw* self)
    {
    }

    /// <summary>
    /// Same pattern as SetAjyFromAkv: item goes into the first pointer-sized field and self is
    /// returned.
    /// </summary>
    internal static aka* SetAkaFromAkx(aka* self, akx* item)
    {
        *(akx**)self = item;
        return self;
    }

    internal static void ResetAkyBuffer(aky* self)
    {
    }

    internal static void ResetXpBuffer(xp* self)
    {
    }

    /// <summary>
    /// Reinterprets the pointer only; no data is read or converted, so the object at self must
    /// already have the ain layout.
    /// </summary>
    internal static Standard.ain* CastToAin(Standard.Record16Slot007* self)
    {
        return (Standard.ain*)self;
    }

    /// <summary>
    /// Returns memory for _Count elements of 56 bytes each.
    /// </summary>
    internal static Standard.oo* AllocateOoArray(Standard.qc* self, ulong _Count)
    {
        // The bound is ulong.MaxValue / 56, the largest count whose product with 56 still fits in
        // a ulong, so larger counts go to ken before the multiply is done.
        if (_Count > 329406144173384850UL)
        {
            ken();
        }
        ulong size = _Count * 56UL;

        void* memory;
        // Zero size yields null and allocates nothing. Blocks of 4096 bytes or more come from keb,
        // smaller ones from AllocateObject. Example: _Count 3 gives 168 bytes through
        // AllocateObject; _Count 100 gives 5600 bytes through keb.
        if (size == 0UL)
        {
            memory = null;
        }
        else if (size >= 4096UL)
        {
            memory = keb(size);
        }
        else
        {
            memory = AllocateObject(size);
        }

        return (Standard.oo*)memory;

    }

    internal static Standard.qc* IdentityQcPtr(Standard.qc* self)
    {
        return self;
    }

    /// <summary>
    /// Same scheme as AllocateOoArray with 40-byte elements; the bound is ulong.MaxValue / 40.
    /// Example: _Count 2 asks AllocateObject for 80 bytes.
    /// </summary>
    internal static Standard.vd* AllocateVdArray(Standard.qe* self, ulong _Count)
    {
        if (_Count > 461168601842738790UL)
        {
            ken();
        }
        ulong size = _Count * 40UL;

        void* memory;
        if (size == 0UL)
        {
            memory = null;
        }
        else if (size >= 4096UL)
        {
            memory = keb(size);
        }
        else
        {
            memory = AllocateObject(size);
        }

        return (Standard.vd*)memory;

    }

    internal static Standard.qe* IdentityQePtr(Standard.qe* self)
    {
        return self;
    }

    internal static Standard.re* CastToRe(Standard.Record16Slot006* self)
    {
        return (Standard.re*)self;
    }

    internal static Standard.rl* CastToRl(Standard.Record16Slot002* self)
    {
        return (Standard.rl*)self;
    }

    /// <summary>
    /// Leaves the item as it is; the item kinds handled by DeleteAppTags, DeleteRule, DeleteFilter
    /// and DeleteFltFun are freed, but this one is not.
    /// </summary>
    internal static void ClearWiFiItem(acs* self, CNtwWiFi** pItem)
    {
    }

    /// <summary>
    /// Passes p to myz; self is not read, so it only selects the overload for the buffer owner
    /// type.
    /// </summary>
    internal static void ReleaseTfBuffer(tf* self, void* p)
    {
        myz(p);
    }

    internal static void ClearNtwItem(act* self, CNtwItem** pItem)
    {
    }

    internal static void ReleaseThBuffer(th* self, void* p)
    {
        myz(p);
    }

    internal static Standard.we* CastToWe(Standard.rn* self)
    {
        return (Standard.we*)self;
    }

    /// <summary>
    /// Frees the object in the slot with a sized delete of 684 bytes. The slot itself is not
    /// cleared and still holds the freed address afterwards.
    /// </summary>
    internal static void DeleteAppTags(akz* self, NL_IO_APP_TAGS** pItem)
    {
        delete((void*)(*pItem), 684UL);

    }

    internal static void ReleaseTnBuffer(tn* self, void* p)
    {
        myz(p);
    }

    /// <summary>
    /// Same as DeleteAppTags for a rule object, with a size of 108 bytes; pItem keeps the old
    /// address.
    /// </summary>
    internal static void DeleteRule(ala* self, NL_IO_RULE** pItem)
    {
        delete((void*)(*pItem), 108UL);

    }

    internal static void ReleaseTqBuffer(tq* self, void* p)
    {
        myz(p);
    }

    internal static Standard.wg* CastToWg(Standard.Record16Slot012* self)
    {
        return (Standard.wg*)self;
    }

    /// <summary>
    /// Sized delete of 28 bytes for the filter object; the slot is not nulled.
    /// </summary>
    internal static void DeleteFilter(adb* self, NL_IO_FLT** pItem)
    {
        delete((void*)(*pItem), 28UL);

    }

    internal static void ReleaseTuBuffer(tu* self, void* p)
    {
        myz(p);
    }

    internal static void ClearSvcFilter(acu* self, CNLSvcFilter** pItem)
    {
    }

    internal static void ResetYkBuffer(yk* self)
    {
    }

    internal static void ReleaseYkBuffer(yk* self, void* p)
    {
        myz(p);
    }

    internal static void ClearFltFun(acv* self, CNLFltFun** pItem)
    {
    }

    internal static void ResetYmBuffer(ym* self)
    {
    }

    internal static void ReleaseYmBuffer(ym* self, void* p)
    {
        myz(p);
    }

    /// <summary>
    /// Returns its argument unchanged; the identity helpers in this class let pointers pass through
    /// call sites without any conversion.
    /// </summary>
    internal static Standard.oo** IdentityOoPtrPtr(Standard.oo** _Arg)
    {
        return _Arg;
    }

    internal static Standard.vd** IdentityVdPtrVal(Standard.vd** _Val)
    {
        return _Val;
    }

    internal static Standard.vd** IdentityVdPtrArg(Standard.vd** _Arg)
    {
        return _Arg;
    }

    internal static void ResetAkiBuffer(aki* self)
    {
    }

    internal static void ResetAkkBuffer(akk* self)
    {
    }

    internal static void ResetAkmBuffer(akm* self)
    {
    }

    internal static void ResetAkoBuffer(ako* self)
    {
    }

    internal static void ResetAkqBuffer(akq* self)
    {
    }

    internal static void ResetAksBuffer(aks* self)
    {
    }

    internal static void ResetAkuBufferAlt(aku* self)
    {
    }

    internal static void ResetAkwBufferAlt(akw* self)
    {
    }

    internal static void ResetAkyBufferAlt(aky* self)
    {
    }

    /// <summary>
    /// Sized delete of 16 bytes; as with the other Delete helpers, the slot keeps the freed
    /// address.
    /// </summary>
    internal static void DeleteFltFun(acy* self, NL_IO_FLT_FUN** pItem)
    {
        delete((void*)(*pItem), 16UL);

    }

    internal static void ReleaseXpBuffer(xp* self, void* p)
    {
        myz(p);
    }

    internal static void ClearDomainName(alb* self, CDomainName* pItem)
    {
    }

    internal static void ReleaseAkiBuffer(aki* self, void* p)
    {
        myz(p);
    }

    internal static void ClearTag(alc* self, CTag* pItem)
    {
    }

    internal static void ReleaseAkkBuffer(akk* self, void* p)
    {
        myz(p);
    }

    internal static void ClearAppId(ald* self, CNLAppId* pItem)
    {
    }

    internal static void ReleaseAkmBuffer(akm* self, void* p)
    {
        myz(p);
    }

    internal static void ClearSid(ale* self, CSid* pItem)
    {
    }

    internal static void ReleaseAkoBuffer(ako* self, void* p)
    {
        myz(p);
    }

    internal static void ClearPort(alf* self, ushort* pItem)
    {
    }

    internal static void ReleaseAkqBuffer(akq* self, void* p)
    {
        myz(p);
    }

    internal static void ClearUlongValue(alg* self, ulong* pItem)
    {
    }

    internal static void ReleaseAksBuffer(aks* self, void* p)
    {
        myz(p);
    }

    internal static void ClearPortRange(alh* self, CPortRange* pItem)
    {
    }

    internal static void ReleaseAkuBufferAlt2(aku* self, void* p)
    {
        myz(p);
    }

    internal static void ClearIpRange(ali* self, CIPRange* pItem)
    {
    }

    internal static void ReleaseAkwBufferAlt2(akw* self, void* p)
    {
        myz(p);
    }

    internal static void ClearPath(alj* self, CPath* pItem)
    {
    }

    internal static void ReleaseAkyBufferAlt2(aky* self, void* p)
    {
        myz(p);
    }

    /// <summary>
    /// Writing zero into the first byte marks the SID as empty; the remaining bytes keep their
    /// earlier contents.
    /// </summary>
    internal static void ResetSid(CSid* self)
    {
        *(sbyte*)self = 0;
    }

    /// <summary>
    /// Same zeroing of the first byte as ResetSid, returning self for chaining.
    /// </summary>
    internal static CSid* ResetSidReturn(CSid* self)
    {
        *(sbyte*)self = 0;
        return self;
    }

    /// <summary>
    /// Stores a fresh block of _size bytes from AllocateBlock in the first field and returns self.
    /// A pointer held there before is overwritten and not freed.
    /// </summary>
    internal static msclr.interop.details.alw* AllocateAlwBuffer(msclr.interop.details.alw* self, ulong _size)
    {
        *(sbyte**)self = (sbyte*)AllocateBlock(_size);
        return self;
    }

    /// <summary>
    /// Hands the held pointer to myz but leaves it in the field, so the holder still refers to the
    /// released block.
    /// </summary>
    internal static void FreeAlwBuffer(msclr.interop.details.alw* self)
    {
        myz(*(sbyte**)self);

    }

    internal static sbyte* GetAlwPointer(msclr.interop.details.alw* self)
    {
        return *(sbyte**)self;

    }

    /// <summary>
    /// Returns the buffer to the caller and nulls the field, so a later FreeAlwBuffer on this
    /// holder passes null rather than the detached buffer.
    /// </summary>
    internal static sbyte* DetachAlwPointer(msclr.interop.details.alw* self)
    {
        sbyte* buffer = *(sbyte**)self;
        *(sbyte**)self = null;
        return buffer;
    }

    /// <summary>
    /// Copies domainName into the inline wide buffer through WideCopy with a capacity of 261. A
    /// null source instead writes a zero first char, which leaves an empty string.
    /// </summary>
    internal static void SetDomainName(CDomainName* self, char* domainName)
    {
        if (domainName != null)
        {
            WideCopy((char*)self, 261UL, domainName);
        }
        else
        {
            *(short*)self = 0;
        }
    }

    /// <summary>
    /// Same as SetDomainName but returns self for chaining; the WideCopy result is discarded.
    /// </summary>
    internal static CDomainName* SetDomainNameReturn(CDomainName* self, char* path)
    {
        if (path != null)
        {
            WideCopy((char*)self, 261UL, path);
        }
        else
        {
            *(short*)self = 0;
        }

        return self;

    }

    /// <summary>
    /// Unlike SetAlxString, this passes _Source to WideCopy even when it is null, and returns
    /// WideCopy's result; the capacity is 41.
    /// </summary>
    internal static int CopyToAlx(b.alx* _Destination, char* _Source)
    {
        return WideCopy((char*)_Destination, 41UL, _Source);
    }

    /// <summary>
    /// Null src becomes an empty string through a zero first char; otherwise WideCopy copies with a
    /// capacity of 41.
    /// </summary>
    internal static void SetAlxString(b.alx* dst, char* src)
    {
        if (src != null)
        {
            WideCopy((char*)dst, 41UL, src);
        }
        else
        {
            *(short*)dst = 0;
        }
    }

    /// <summary>
    /// Tags use the same capacity of 41 as alx strings; a null tag empties the buffer.
    /// </summary>
    internal static void SetTag(CTag* self, char* tag)
    {
        if (tag != null)
        {
            WideCopy((char*)self, 41UL, tag);
        }
        else
        {
            *(short*)self = 0;
        }
    }

    internal static CTag* SetTagReturn(CTag* self, char* tag)
    {
        if (tag != null)
        {
            WideCopy((char*)self, 41UL, tag);
        }
        else
        {
            *(short*)self = 0;
        }

        return self;

    }

    /// <summary>
    /// Counts the wide chars MultiByteToWideChar would produce from _count bytes by passing a null
    /// output buffer, then adds one for the terminator.
    /// </summary>
    internal static ulong GetWideCharCount(sbyte* _str, ulong _count)
    {
        // MultiByteToWideChar takes the byte count as an int, so counts above int.MaxValue are
        // rejected before the cast could truncate them.
        if (_count > 2147483647UL)
        {
            throw new System.ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
        }
        ulong length = (ulong)MultiByteToWideChar(3U, 0U, _str, (int)_count, null, 0);
        // A zero result from non-empty input means the conversion failed. Empty input returns 1,
        // just the terminator. Example: 5 single-byte characters give 5, so the method returns 6.
        if (length == 0UL && _count != 0UL)
        {
            throw new System.ArgumentException("Conversion from MultiByte to WideChar failed.  Please check the content of the string and/or locale settings.");
        }

        return length + 1UL;
    }

    /// <summary>
    /// Allocates room for _size chars of 2 bytes each and stores the pointer in the first field.
    /// </summary>
    internal static msclr.interop.details.alz* AllocateAlzBuffer(msclr.interop.details.alz* self, ulong _size)
    {
        ulong byteCount;
        // Doubling a value above long.MaxValue would wrap, so the byte count saturates at
        // ulong.MaxValue instead. Example: _size 10 asks AllocateBlock for 20 bytes.
        if (_size <= 9223372036854775807UL)
        {
            byteCount = _size * 2UL;
        }
        else
        {
            byteCount = ulong.MaxValue;
        }
        *(char**)self = (char*)AllocateBlock(byteCount);
        return self;
    }

    /// <summary>
    /// Releases the buffer through myz but leaves the pointer in the field.
    /// </summary>
    internal static void FreeAlzBuffer(msclr.interop.details.alz* self)
    {
        myz(*(char**)self);

    }

    internal static char* GetAlzPointer(msclr.interop.details.alz* self)
    {
        return *(char**)self;

    }

    /// <summary>
    /// Path buffers use a capacity of 261 chars; null src writes a zero first char.
    /// </summary>
    internal static void SetAerPath(b.aer* dst, char* src)
    {
        if (src != null)
        {
            WideCopy((char*)dst, 261UL, src);
        }
        else
        {
            *(short*)dst = 0;
        }
    }

    /// <summary>
    /// Same copy-or-empty rule as SetAerPath, with a capacity of 261.
    /// </summary>
    internal static void SetPath(CPath* self, char* path)
    {
        if (path != null)
        {
            WideCopy((char*)self, 261UL, path);
        }
        else
        {
            *(short*)self = 0;
        }
    }

    /// <summary>
    /// Same as SetPath, returning self; the WideCopy result is dropped.
    /// </summary>
    internal static CPath* SetPathReturn(CPath* self, char* path)
    {
        if (path != null)
        {
            WideCopy((char*)self, 261UL, path);
        }
        else
        {
            *(short*)self = 0;
        }

        return self;

    }

    /// <summary>
    /// EqualSid returns nonzero for equal SIDs; the byte variables only turn that result into a
    /// bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SidEquals(_SID* sid1, _SID* sid2)
    {
        byte equal;
        if (EqualSid((void*)sid1, (void*)sid2) == 0)
        {
            equal = 0;
        }
        else
        {
            equal = 1;
        }

        byte result = equal;
        return result != 0;

    }

    /// <summary>
    /// An app id counts as empty when its first 16-bit unit is zero; nothing past it is inspected.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsAppIdEmpty(CNLAppId* self)
    {
        return (byte)(*(ushort*)self == 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// Same as SidEquals, with the first SID given as raw bytes.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SidEqualsRaw(byte* sid1, _SID* sid2)
    {
        byte equal;
        if (EqualSid((void*)sid1, (void*)sid2) == 0)
        {
            equal = 0;
        }
        else
        {
            equal = 1;
        }

        byte result = equal;
        return result != 0;

    }

    /// <summary>
    /// A null tag never matches, even an empty stored tag. Otherwise a zero from the
    /// case-insensitive compare means the two are equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TagEqualsIgnoreCase(CTag* self, char* tag)
    {
        if (tag == null)
        {
            return false;
        }

        return (byte)(0 == WideStringCompareIgnoreCase((char*)self, tag) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Nulls the string pointer and returns self; any string held before is not freed here.
    /// </summary>
    internal static ud* ResetUdString(ud* self)
    {
        *(char**)self = null;
        return self;

    }

    /// <summary>
    /// Drops self's earlier pointer without freeing it, then hands str's character pointer to lwh.
    /// </summary>
    internal static ud* AssignUdString(ud* self, ud* str)
    {
        *(char**)self = null;
        lwh(self, *(char**)str);

        return self;

    }

    /// <summary>
    /// Like CopyToAlx but with a capacity of 261; a null source is passed straight to WideCopy.
    /// </summary>
    internal static int CopyToAerPath(b.aer* _Destination, char* _Source)
    {
        return WideCopy((char*)_Destination, 261UL, _Source);
    }

    /// <summary>
    /// Copies at most 68 bytes, so dst needs room for 68. A 100-byte array copies 68 bytes and a
    /// 10-byte array copies 10. A null src throws at src.Length before anything is copied.
    /// </summary>
    internal static void CopyBytesToBuffer(byte* dst, byte[] src)
    {
        int length = src.Length;

        int count;
        if (68 >= length)
        {
            count = length;
        }
        else
        {
            count = 68;
        }
        IntPtr destination;
        int copyCount = count;

        destination = new IntPtr((void*)dst);
        Marshal.Copy(src, 0, destination, copyCount);
    }

    /// <summary>
    /// Fills self through SetWin32ErrorMessage with no message text and code 14, then returns self.
    /// </summary>
    internal static CoreLib.OutOfMemoryException* InitOutOfMemoryException(CoreLib.OutOfMemoryException* self)
    {
        SetWin32ErrorMessage((CoreLib.Win32Exception*)self, null, 14U);
        return self;

    }

    /// <summary>
    /// Frees the text and nulls the pointer, so a second call sees null and does nothing.
    /// </summary>
    internal static void FreeUdString(ud* self)
    {
        char* text = *(char**)self;
        if (text != null)
        {
            free(text);
            *(char**)self = null;
        }
    }

    /// <summary>
    /// Same free-then-null steps as FreeUdString.
    /// </summary>
    internal static void FreeUdStringAlt(ud* self)
    {
        char* text = *(char**)self;
        if (text != null)
        {
            free(text);
            *(char**)self = null;
        }
    }

    /// <summary>
    /// The string constructor takes an int length, so counts beyond int.MaxValue are rejected.
    /// Otherwise exactly _count chars are copied, and embedded zero chars do not end the string.
    /// </summary>
    internal static string CreateStringFromChars(char* _src, ulong _count)
    {
        if (_count > 2147483647UL)
        {
            throw new System.ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
        }

        return new string(_src, 0, (int)_count);

    }

    /// <summary>
    /// Placement form: the memory belongs to the caller, so nothing is released.
    /// </summary>
    internal static void delete(void* pointer, void* place, ab.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// Placement new returns the given address; size and tag are not used.
    /// </summary>
    internal static void* NewPlacement(ulong size, void* _Where, ab.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Passes self, viewed as an Exception, to lwz.
    /// </summary>
    internal static void ThrowWin32Exception(CoreLib.Win32Exception* self)
    {
        lwz((CoreLib.Exception*)self);
    }

    /// <summary>
    /// Frees the 40-byte block referenced by the job's first field when it is non-null. The field
    /// still holds that address afterwards, and the job itself stays allocated.
    /// </summary>
    internal static void ReleaseStatJobData(Stat2SaversDataJob* self)
    {
        void* watermarks = *(void**)self;
        if (watermarks != null)
        {
            delete(watermarks, 40UL);
        }
    }

    /// <summary>
    /// Frees the job's 40-byte block first, then frees the 16-byte job itself only when bit 0 of
    /// flags is set. Example: flags 1 frees both, flags 0 frees only the inner block. self is
    /// returned in both cases, even after it was freed.
    /// </summary>
    internal static void* DestroyStatJob(Stat2SaversDataJob* self, uint flags)
    {
        void* watermarks = *(void**)self;
        if (watermarks != null)
        {
            delete(watermarks, 40UL);
        }

        if ((flags & 1U) != 0U)
        {
            delete((void*)self, 16UL);
        }

        return (void*)self;

    }

    /// <summary>
    /// Thread entry point: runs lxq with the argument as a Stats2Saver, then _endthreadex ends the
    /// thread with exit code 0, so the return statement is not reached in normal flow.
    /// </summary>
    internal static uint ThreadFunc(void* pArguments)
    {
        lxq((Stats2Saver*)pArguments);
        _endthreadex(0U);
        return 0U;
    }

    /// <summary>
    /// Passes the head node, stored in the map's first field, to lzh together with _Val.
    /// </summary>
    internal static void InsertStatJob(Standard.amk* self, Stat2SaversDataJob** _Val)
    {
        lzh(self, *(Standard.Record24Slot081**)self, _Val);
    }

    /// <summary>
    /// Delegates to ReleaseStatMap, which tears down the nodes and then frees the head.
    /// </summary>
    internal static void ClearStatJobs(Standard.amk* self)
    {
        ReleaseStatMap(self);
    }

    /// <summary>
    /// Reads the node pointer from the first field and returns the address 32 bytes into that node.
    /// </summary>
    internal static Standard.jy* GetJxValuePointer(Standard.jx* self)
    {
        return (Standard.jy*)(*(byte**)self + 32);

    }

    /// <summary>
    /// Two positions differ when their stored node pointers differ; only the first 8 bytes are
    /// compared.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NotEqualJz(Standard.jz* self, Standard.jz* _Right)
    {
        return (byte)((byte)(*(long*)self == *(long*)_Right ? 1 : 0) == 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// Stores the node pointer that lzj returns for the IPv6 key into result, and returns result.
    /// </summary>
    internal static Standard.jx* InsertIpV6Key(Standard.jv* self, Standard.jx* result, in6_addr* _Keyval)
    {
        *(void**)result = lzj(self, _Keyval);
        return result;
    }

    /// <summary>
    /// Copies only the first 8 bytes, which hold the node pointer.
    /// </summary>
    internal static Standard.jx* CopyJvToJx(Standard.jv* self, Standard.jx* result)
    {
        *(long*)result = *(long*)self;

        return result;
    }

    /// <summary>
    /// Values in vd-based nodes sit 28 bytes past the node start, unlike the 32-byte offset used
    /// for oo nodes.
    /// </summary>
    internal static Standard.ack* GetAmlPointer(Standard.aml* self)
    {
        return (Standard.ack*)(*(byte**)self + 28);

    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NotEqualAmm(Standard.amm* self, Standard.amm* _Right)
    {
        return (byte)((byte)(*(long*)self == *(long*)_Right ? 1 : 0) == 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// Stores the node pointer that lzk returns for the uint key into result.
    /// </summary>
    internal static Standard.aml* InsertUintKey(Standard.ka* self, Standard.aml* result, uint* _Keyval)
    {
        *(void**)result = lzk(self, _Keyval);
        return result;
    }

    internal static Standard.aml* CopyKaToAml(Standard.ka* self, Standard.aml* result)
    {
        *(long*)result = *(long*)self;

        return result;
    }

    /// <summary>
    /// The list argument is not used; only the node pointer is stored. The other Init...FromNode
    /// helpers below follow the same rule.
    /// </summary>
    internal static Standard.jx* InitJxFromNode(Standard.jx* self, Standard.oo* node, Standard.oq* list)
    {
        *(Standard.oo**)self = node;

        return self;
    }

    internal static Standard.aml* InitAmlFromNode(Standard.aml* self, Standard.vd* node, Standard.qd* list)
    {
        *(Standard.vd**)self = node;

        return self;
    }

    internal static Standard.jz* InitJzFromNode(Standard.jz* self, Standard.oo* node, Standard.oq* list)
    {
        *(Standard.oo**)self = node;

        return self;
    }

    internal static Standard.amm* InitAmmFromNode(Standard.amm* self, Standard.vd* node, Standard.qd* list)
    {
        *(Standard.vd**)self = node;

        return self;
    }

    internal static long* IdentityLongPtr(long* _Arg)
    {
        return _Arg;
    }

    internal static uint* IdentityUintPtr(uint* _Arg)
    {
        return _Arg;
    }

    internal static Standard.ack* IdentityAckPtr(Standard.ack* _Arg)
    {
        return _Arg;
    }

    internal static Standard.ack* IdentityAckVal(Standard.ack* _Val)
    {

        return _Val;
    }

    internal static Standard.jy* IdentityJyVal(Standard.jy* _Val)
    {

        return _Val;
    }

    /// <summary>
    /// Hands the head node to maq and then frees the head with a 24-byte sized delete; maq receives
    /// the head before it is released. The map's head field is not cleared.
    /// </summary>
    internal static void ReleaseStatMap(Standard.amk* self)
    {
        maq((Standard.amv*)self, *(Standard.Record24Slot081**)self);
        ulong size = 24UL;

        delete(*(Standard.Record24Slot081**)self, size);

    }

    internal static Standard.sh* InitShFromNode(Standard.sh* self, Standard.oo* _Pnode, Standard.oq* _Plist)
    {
        *(Standard.oo**)self = _Pnode;

        return self;
    }

    /// <summary>
    /// Returns the same address as GetJxValuePointer, the node plus 32 bytes.
    /// </summary>
    internal static Standard.jy* GetJxEndPointer(Standard.jx* self)
    {
        return (Standard.jy*)(*(byte**)self + 32);

    }

    /// <summary>
    /// The inverse of NotEqualJz: true when the stored node pointers match.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EqualJz(Standard.jz* self, Standard.jz* _Right)
    {
        return (byte)(*(long*)self == *(long*)_Right ? 1 : 0) != 0;
    }

    internal static Standard.amr* InitAmrFromNode(Standard.amr* self, Standard.vd* _Pnode, Standard.qd* _Plist)
    {
        *(Standard.vd**)self = _Pnode;

        return self;
    }

    internal static Standard.ack* GetAmlEndPointer(Standard.aml* self)
    {
        return (Standard.ack*)(*(byte**)self + 28);

    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EqualAmm(Standard.amm* self, Standard.amm* _Right)
    {
        return (byte)(*(long*)self == *(long*)_Right ? 1 : 0) != 0;
    }

    internal static Standard.jx* IdentityJxPtr(Standard.jx* _Arg)
    {
        return _Arg;
    }

    internal static Standard.ack* IdentityAckArg(Standard.ack* _Arg)
    {
        return _Arg;
    }

    internal static Standard.aml* IdentityAmlPtr(Standard.aml* _Arg)
    {
        return _Arg;
    }

    internal static Stat2SaversDataJob** IdentityStatJobPtr(Stat2SaversDataJob** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copies the node pointer from source into _Obj; nothing is freed or counted.
    /// </summary>
    internal static void AssignAmoPtr(Standard.Record24Slot081** _Obj, Standard.Record24Slot081** source)
    {
        *_Obj = *source;

    }

    /// <summary>
    /// Frees _Ptr with a size of 24; the allocator argument is not read.
    /// </summary>
    internal static void DeallocateAmo(Standard.amv* _Al, Standard.Record24Slot081* _Ptr)
    {
        ulong size = 24UL;

        delete((void*)_Ptr, size);

    }

    internal static void DeallocateAmoAlt(Standard.amv* _Al, Standard.Record24Slot081* _Ptr)
    {
        ulong size = 24UL;

        delete((void*)_Ptr, size);

    }

    /// <summary>
    /// Returns true for any pair, including nulls, without reading either argument.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AlwaysEqualRr(Standard.rr* _Lhs, Standard.rr* _Rhs)
    {
        return true;
    }

    /// <summary>
    /// Passes self, viewed as anc, to mcq.
    /// </summary>
    internal static void ClearAmuTree(Standard.Record16Slot097* self)
    {
        mcq((Standard.anc*)self);
    }

    /// <summary>
    /// Reinterprets the stored value as a uint; nothing is read here.
    /// </summary>
    internal static uint* GetAckUintPointer(Standard.ack* _Val)
    {
        return (uint*)_Val;
    }

    internal static void ClearAmtTree(Standard.amt* self)
    {
        mct((Standard.amw*)self);
    }

    /// <summary>
    /// The second argument is ignored; _Val comes back unchanged.
    /// </summary>
    internal static in6_addr* IdentityIn6Addr(in6_addr* _Val, long* unused)
    {
        return _Val;

    }

    internal static void ClearVbTree(Standard.vb* self)
    {
        mcv((Standard.xk*)self);
    }

    /// <summary>
    /// Has no body; _Ptr is not released.
    /// </summary>
    internal static void NoOpAmyRelease(Standard.Record16Slot127* self, Standard.Record24Slot081* _Ptr)
    {
    }

    /// <summary>
    /// Same scheme as AllocateOoArray with 24-byte nodes; the bound is ulong.MaxValue / 24.
    /// Example: _Count 1 gives 24 bytes through AllocateObject, and _Count 171 gives 4104 bytes
    /// through keb.
    /// </summary>
    internal static Standard.Record24Slot081* AllocateAmoArray(Standard.amv* self, ulong _Count)
    {
        if (_Count > 768614336404564650UL)
        {
            ken();
        }
        ulong size = _Count * 24UL;

        void* memory;
        if (size == 0UL)
        {
            memory = null;
        }
        else if (size >= 4096UL)
        {
            memory = keb(size);
        }
        else
        {
            memory = AllocateObject(size);
        }

        return (Standard.Record24Slot081*)memory;

    }

    internal static Standard.amv* IdentityAmvPtr(Standard.amv* self)
    {
        return self;
    }

    internal static Standard.amv* CastToAmv(Standard.amk* self)
    {
        return (Standard.amv*)self;
    }

    /// <summary>
    /// Returns the same bound AllocateAmoArray checks, so the reported maximum and the allocation
    /// check agree.
    /// </summary>
    internal static ulong GetAmkMaxSize(Standard.amk* self)
    {
        return 768614336404564650UL;
    }

    internal static Standard.jy* GetJzValuePointer(Standard.jz* self)
    {
        return (Standard.jy*)(*(byte**)self + 32);

    }

    internal static Standard.oq* CastToOq(Standard.jv* self)
    {
        return (Standard.oq*)self;
    }

    internal static Standard.ack* GetAmmPointer(Standard.amm* self)
    {
        return (Standard.ack*)(*(byte**)self + 28);

    }

    internal static Standard.qd* CastToQd(Standard.ka* self)
    {
        return (Standard.qd*)self;
    }

    internal static void ClearYtTree(Standard.yt* self)
    {
        mcv((Standard.xk*)self);
    }

    internal static void ClearAmzTree(Standard.amz* self)
    {
        mct((Standard.amw*)self);
    }

    internal static in6_addr* CastToIn6Addr(Standard.jy* _Val)
    {
        return (in6_addr*)_Val;
    }

    internal static Standard.oo** IdentityOoPtrArg(Standard.oo** _Arg)
    {
        return _Arg;
    }

    internal static void AssignOoPtr(Standard.oo** _Obj, Standard.oo** source)
    {
        *_Obj = *source;

    }

    internal static Standard.oo** IdentityOoPtrAlt(Standard.oo** _Arg)
    {
        return _Arg;
    }

    internal static uint* GetAckUintPointerAlt(Standard.ack* _Val)
    {
        return (uint*)_Val;
    }

    internal static Standard.vd** IdentityVdPtrAlt(Standard.vd** _Arg)
    {
        return _Arg;
    }

    internal static void AssignVdPtr(Standard.vd** _Obj, Standard.vd** source)
    {
        *_Obj = *source;

    }

    internal static Standard.vd** IdentityVdPtrAlt2(Standard.vd** _Arg)
    {
        return _Arg;
    }

    internal static Stat2SaversDataJob** IdentityStatJobPtrVal(Stat2SaversDataJob** _Val)
    {
        return _Val;
    }

    internal static void AssignStatJobPtr(Standard.amv* allocator, Stat2SaversDataJob** _Ptr, Stat2SaversDataJob** source)
    {
        *_Ptr = *source;

    }

    internal static Standard.Record24Slot081** IdentityAmoPtrVal(Standard.Record24Slot081** _Val)
    {
        return _Val;
    }

    internal static Standard.Record24Slot081** IdentityAmoPtrArg(Standard.Record24Slot081** _Arg)
    {
        return _Arg;
    }

    internal static void NoOpAmoPtr(Standard.Record24Slot081** _Obj)
    {
    }

    internal static void NoOpStatJobPtr(Standard.amv* allocator, Stat2SaversDataJob** _Ptr)
    {
    }

    internal static Standard.rr* IdentityRrPtr(Standard.rr* _Arg)
    {
        return _Arg;
    }

    internal static void AssignAmoPtrAlt(Standard.Record24Slot081** _Obj, Standard.Record24Slot081** source)
    {
        *_Obj = *source;

    }

    /// <summary>
    /// Stores *_New_val into *_Val and returns the previous pointer, so the caller can still
    /// release or reuse it.
    /// </summary>
    internal static Standard.vd* ExchangeVdPtr(Standard.vd** _Val, void** _New_val)
    {
        Standard.vd* old = *_Val;
        *_Val = (Standard.vd*)(*_New_val);

        return old;
    }

    /// <summary>
    /// Same exchange as ExchangeVdPtr for oo node pointers.
    /// </summary>
    internal static Standard.oo* ExchangeOoPtr(Standard.oo** _Val, void** _New_val)
    {
        Standard.oo* old = *_Val;
        *_Val = (Standard.oo*)(*_New_val);

        return old;
    }

    internal static Standard.oq* IdentityOqPtr(Standard.oq* _Val)
    {
        return _Val;
    }

    internal static Standard.qd* IdentityQdPtr(Standard.qd* _Val)
    {
        return _Val;
    }

    internal static Standard.amv* CastToAmv(Standard.Record16Slot005* self)
    {
        return (Standard.amv*)self;
    }

    internal static ulong GetAmvMaxSize(Standard.amv* allocator)
    {
        return 768614336404564650UL;
    }

    internal static Standard.amv* CastToAmvAlt(Standard.amk* self)
    {
        return (Standard.amv*)self;
    }

    internal static cmpIpV6Addr* CastToIpV6Addr(Standard.jv* self)
    {
        return (cmpIpV6Addr*)self;
    }

    /// <summary>
    /// Matches the bound checked in AllocateOoArray for 56-byte nodes.
    /// </summary>
    internal static ulong GetJvMaxSize(Standard.jv* self)
    {
        return 329406144173384850UL;
    }

    internal static Standard.si* CastToSi(Standard.ka* self)
    {
        return (Standard.si*)self;
    }

    /// <summary>
    /// Matches the bound checked in AllocateVdArray for 40-byte nodes.
    /// </summary>
    internal static ulong GetKaMaxSize(Standard.ka* self)
    {
        return 461168601842738790UL;
    }

    /// <summary>
    /// Strict less-than on the uint keys; equal keys give false in both orders.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool LessThanUint(Standard.si* self, uint* _Left, uint* _Right)
    {
        return (byte)(*_Left < *_Right ? 1 : 0) != 0;
    }

    internal static Standard.Record24Slot081** IdentityAmoPtrAlt(Standard.Record24Slot081** _Arg)
    {
        return _Arg;
    }

    internal static Standard.amv* CastToAmvAlt2(Standard.Record16Slot005* self)
    {
        return (Standard.amv*)self;
    }

    internal static cmpIpV6Addr* CastToIpV6AddrAlt(Standard.wm* self)
    {
        return (cmpIpV6Addr*)self;
    }

    /// <summary>
    /// Same bound as GetJvMaxSize and the AllocateOoArray check.
    /// </summary>
    internal static ulong GetQcMaxSize(Standard.qc* allocator)
    {
        return 329406144173384850UL;
    }

    internal static Standard.qc* CastToQc(Standard.jv* self)
    {
        return (Standard.qc*)self;
    }

    internal static Standard.si* CastToSiAlt(Standard.Record16Slot041* self)
    {
        return (Standard.si*)self;
    }

    /// <summary>
    /// Same bound as GetKaMaxSize and the AllocateVdArray check.
    /// </summary>
    internal static ulong GetQeMaxSize(Standard.qe* allocator)
    {
        return 461168601842738790UL;
    }

    internal static Standard.qe* CastToQe(Standard.ka* self)
    {
        return (Standard.qe*)self;
    }

    internal static Standard.qc* CastToQcAlt(Standard.Record16Slot016* self)
    {
        return (Standard.qc*)self;
    }

    internal static Standard.qe* CastToQeAlt(Standard.Record16Slot023* self)
    {
        return (Standard.qe*)self;
    }

    /// <summary>
    /// The null test short-circuits, so IsValidSid is only called for non-null pointers, and null
    /// yields false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsValidSidPointer(_SID* pSid)
    {
        int valid;
        if (pSid != null && IsValidSid((void*)pSid) != 0)
        {
            valid = 1;
        }
        else
        {
            valid = 0;
        }

        return (byte)valid != 0;
    }

    internal static void delete(void* pointer, void* place, v.__clr_placement_new_t tag)
    {
    }

    internal static void* NewPlacement(ulong size, void* _Where, v.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal static void delete(void* pointer, void* place, g.__clr_placement_new_t tag)
    {
    }

    internal static void* NewPlacement(ulong size, void* _Where, g.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// The pair count is read from the first 16-bit field of the list.
    /// </summary>
    internal static ushort GetAppIdPairCount(CStatsAppIdPairList* self)
    {
        return *(ushort*)self;
    }

    /// <summary>
    /// Zeroes the stored node pointer, leaving a position that points at no node.
    /// </summary>
    internal static Standard.Record8Slot068* ResetGxList(Standard.Record8Slot068* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static Standard.Record8Slot056* ResetGyList(Standard.Record8Slot056* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static ushort GetUserIdPairCount(CStatsUserIdPairList* self)
    {
        return *(ushort*)self;
    }

    internal static Standard.Record8Slot069* ResetGzList(Standard.Record8Slot069* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static Standard.Record8Slot057* ResetHaList(Standard.Record8Slot057* self)
    {
        *(long*)self = 0L;
        return self;
    }

    /// <summary>
    /// t counts milliseconds, since each unit adds 10000 ticks of 100 ns. Example: t 1500 adds
    /// 15,000,000 ticks, 1.5 seconds past the UTC epoch built below. Results outside DateTime's
    /// range make AddTicks throw ArgumentOutOfRangeException.
    /// </summary>
    internal static System.DateTime FileTimeToDateTime(ulong t)
    {
        DateTime epoch = new DateTime(1601, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

        return epoch.AddTicks((Int64)t * 10000L);

    }

    /// <summary>
    /// Delegates to ClearAoaTree with the same pointer viewed as aoa.
    /// </summary>
    internal static void ClearAnvTree(Standard.anv* self)
    {
        ClearAoaTree((Standard.aoa*)self);
    }

    internal static void ClearAnwTree(Standard.anw* self)
    {
        ClearAnzTree((Standard.anz*)self);
    }

    /// <summary>
    /// Passes self, viewed as lh, with result and _Val to miu, then returns result.
    /// </summary>
    internal static Standard.iw* InitIwFromHq(Standard.hq* self, Standard.iw* result, Standard.anx* _Val)
    {
        miu((Standard.lh*)self, result, _Val);
        return result;
    }

    /// <summary>
    /// Record _Pos sits _Pos * 30 bytes past the data pointer, so _Pos 2 gives offset 60. No bounds
    /// check is made, so _Pos must be below the element count.
    /// </summary>
    internal static NLSTATS2_TRANSFER_DATA_NOTIME* GetTransferDataNoTimeAt(Standard.any* self, ulong _Pos)
    {
        return (NLSTATS2_TRANSFER_DATA_NOTIME*)(*(byte**)self + _Pos * 30UL);

    }

    internal static void InsertTransferDataNoTime(Standard.any* self, NLSTATS2_TRANSFER_DATA_NOTIME* _Val)
    {
        miw(self, _Val);
    }

    internal static void ClearTransferDataNoTime(Standard.any* self)
    {
        mjv(self);
    }

    internal static void ClearAnzTree(Standard.anz* self)
    {
        miy((Standard.aoh*)self, (Standard.aoi*)self);
    }

    internal static void ClearAoaTree(Standard.aoa* self)
    {
        miz((Standard.aoj*)self, (Standard.aok*)self);
    }

    /// <summary>
    /// IPv6 transfer records are 72 bytes apart, so _Pos 3 starts at offset 216; no bounds check is
    /// made.
    /// </summary>
    internal static NLSTATS_TRANSFER_V6* GetTransferV6At(Standard.aob* self, ulong _Pos)
    {
        return (NLSTATS_TRANSFER_V6*)(*(byte**)self + _Pos * 72UL);

    }

    internal static void InsertTransferV6(Standard.aob* self, NLSTATS_TRANSFER_V6* _Val)
    {
        mjc(self, _Val);
    }

    internal static void ClearTransferV6(Standard.aob* self)
    {
        mkm(self);
    }

    /// <summary>
    /// IPv4 transfer records are 48 bytes apart, so _Pos 2 starts at offset 96; no bounds check is
    /// made.
    /// </summary>
    internal static NLSTATS_TRANSFER_V4* GetTransferV4At(Standard.aoc* self, ulong _Pos)
    {
        return (NLSTATS_TRANSFER_V4*)(*(byte**)self + _Pos * 48UL);

    }

    internal static void InsertTransferV4(Standard.aoc* self, NLSTATS_TRANSFER_V4* _Val)
    {
        mjg(self, _Val);
    }

    internal static void ClearTransferV4(Standard.aoc* self)
    {
        mkr(self);
    }

    /// <summary>
    /// Accepts every record without reading it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AcceptTransferV6(anu* self, NLSTATS_TRANSFER_V6* t)
    {
        return true;
    }

    /// <summary>
    /// Accepts every IPv4 record without reading it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AcceptTransferV4(ant* self, NLSTATS_TRANSFER_V4* t)
    {
        return true;
    }

    /// <summary>
    /// Stores the node pointer that mji returns for the 16-bit key into result.
    /// </summary>
    internal static Standard.kw* InitKwFromKz(Standard.kz* self, Standard.kw* result, ushort* _Keyval)
    {
        *(void**)result = mji(self, _Keyval);
        return result;
    }

    /// <summary>
    /// Stores the node pointer that mjj returns for the uint key into result.
    /// </summary>
    internal static Standard.le* InitLeFromLh(Standard.lh* self, Standard.le* result, uint* _Keyval)
    {
        *(void**)result = mjj(self, _Keyval);
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NotEqualAod(Standard.Record8Slot060* self, Standard.Record8Slot060* _Right)
    {
        return (byte)((byte)(*(long*)self == *(long*)_Right ? 1 : 0) == 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// Returns the address 16 bytes into the node that the first field points to.
    /// </summary>
    internal static long* GetAoeEndPointer(Standard.Record8Slot070* self)
    {
        return (long*)(*(byte**)self + 16);

    }

    internal static Standard.Record8Slot070* CopyCiToAoe(Standard.ci* self, Standard.Record8Slot070* result)
    {
        *(long*)result = *(long*)self;

        return result;
    }

    internal static Standard.Record8Slot111* ResetNb(Standard.Record8Slot111* self)
    {
        *(long*)self = 0L;
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NotEqualHa(Standard.Record8Slot057* self, Standard.Record8Slot057* _Right)
    {
        return (byte)((byte)(*(long*)self == *(long*)_Right ? 1 : 0) == 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// The user id pair sits 16 bytes into the node referenced by the first field.
    /// </summary>
    internal static CStatsUserIdPair* GetGzUserIdPairPointer(Standard.Record8Slot069* self)
    {
        return (CStatsUserIdPair*)(*(byte**)self + 16);

    }

    /// <summary>
    /// Passes the head node from the first field to mjn along with _Val.
    /// </summary>
    internal static void InsertUserIdPair(Standard.nc* self, CStatsUserIdPair* _Val)
    {
        mjn(self, *(Standard.nf**)self, _Val);
    }

    internal static Standard.Record8Slot069* CopyNcToGz(Standard.nc* self, Standard.Record8Slot069* result)
    {
        *(long*)result = *(long*)self;

        return result;
    }

    internal static void ClearUserIdPairs(Standard.nc* self)
    {
        mli(self);
    }

    internal static Standard.Record8Slot110* ResetNd(Standard.Record8Slot110* self)
    {
        *(long*)self = 0L;
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NotEqualGy(Standard.Record8Slot056* self, Standard.Record8Slot056* _Right)
    {
        return (byte)((byte)(*(long*)self == *(long*)_Right ? 1 : 0) == 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// The app id pair also sits 16 bytes into its node.
    /// </summary>
    internal static CStatsAppIdPair* GetGxAppIdPairPointer(Standard.Record8Slot068* self)
    {
        return (CStatsAppIdPair*)(*(byte**)self + 16);

    }

    /// <summary>
    /// Passes the head node from the first field to mjr along with _Val.
    /// </summary>
    internal static void InsertAppIdPair(Standard.ne* self, CStatsAppIdPair* _Val)
    {
        mjr(self, *(Standard.nh**)self, _Val);
    }

    internal static Standard.Record8Slot068* CopyNeToGx(Standard.ne* self, Standard.Record8Slot068* result)
    {
        *(long*)result = *(long*)self;

        return result;
    }

    internal static void ClearAppIdPairs(Standard.ne* self)
    {
        mlp(self);
    }

    /// <summary>
    /// The list argument is not used; only the node pointer is stored.
    /// </summary>
    internal static Standard.Record8Slot070* InitAoeFromRd(Standard.Record8Slot070* self, Standard.Record24Slot082* node, Standard.Record16Slot128* list)
    {
        *(Standard.Record24Slot082**)self = node;

        return self;
    }

    internal static Standard.Record8Slot069* InitGzFromPo(Standard.Record8Slot069* self, Standard.Record32Slot077* node, Standard.Record16Slot123* list)
    {
        *(Standard.Record32Slot077**)self = node;

        return self;
    }

    internal static Standard.Record8Slot068* InitGxFromPq(Standard.Record8Slot068* self, Standard.Record32Slot076* node, Standard.Record16Slot122* list)
    {
        *(Standard.Record32Slot076**)self = node;

        return self;
    }
}
