/*
 * Bridges managed code and native structures through static helpers that read, write, move and
 * clear the 64-bit pointer stored in the first eight bytes of small holder structs. They also
 * allocate UTF-16 buffers, wrap managed objects in GCHandles kept as native integers, and send
 * fixed-size input blocks to a driver device. Filter predicates test a CDummyFltArg or a range
 * against it. Each holder family follows one pattern: Set* overwrites the slot, Get* reads it, and
 * Free* deletes the pointee with a fixed byte size. The static dwk pointer holds the one shared
 * CDllImports instance between CreateDllImports and DestroyDllImports.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using j;
using b;
using msclr.interop;
using NetLimiter.Service;
using Runtime.Standard;

internal partial class NativeHelpers {
    /// <summary>
    /// Does nothing; neither argument is read, so this can be called on any iterator without
    /// effect.
    /// </summary>
    internal static unsafe void ReleaseIteratorBase(_Iterator_base0* iterator, void* unused)
    {
        return;
    }

    /// <summary>
    /// Writes _Parg into the first eight bytes of self and ignores _Pstring, so the result only
    /// records the character pointer.
    /// </summary>
    internal static unsafe aq* StoreStringPointer(aq* self, sbyte* _Parg, _Container_base0* _Pstring)
    {
        *(long*) (void*) self = (long) _Parg;
        return self;
    }

    internal static unsafe aca* PassAcaPointer(aca* _Val)
    {
        return _Val;
    }

    internal static unsafe sbyte* PassSBytePointer(sbyte* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe sbyte* PassThroughSByte(sbyte* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Reinterprets source as an aca, passes it to ooy, and stores the returned pointer in the
    /// first eight bytes of target.
    /// </summary>
    internal static unsafe aq* StoreAcaValue(eb* source, aq* target)
    {
        *(long*) (void*) target = (long) ooy((aca*) (void*) source);
        return target;
    }

    internal static unsafe agh* PassAghPointer(agh* self, agh* _Al)
    {
        return self;
    }

    internal static unsafe xi* PassXiPointer(xi* _Val)
    {
        return _Val;
    }

    internal static unsafe xi* CastRpToXi(rp* self)
    {
        return (xi*) (void*) self;
    }

    internal static unsafe acn* PassAcnPointer(acn* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Exchanges pointer slots as raw 64-bit values: *_Val receives *_New_val and the old *_Val is
    /// returned. For example, a slot holding A with a new value B ends up holding B and returns A,
    /// while *_New_val is left unchanged.
    /// </summary>
    internal static unsafe aac* SwapLongValues(aac** _Val, aac** _New_val)
    {
        ulong* slot = (ulong*) (void*) _Val;
        ulong* source = (ulong*) (void*) _New_val;
        ulong previous = *slot;
        *slot = *source;
        return (aac*) (void*) previous;
    }

    internal static unsafe void ReleaseProxyPointer(aac** _Obj)
    {
        return;
    }

    /// <summary>
    /// Frees 96 bytes at _Ptr; the allocator argument is not used, so the size passed here must
    /// match the size the object was allocated with.
    /// </summary>
    internal static unsafe void DeallocateAac(rq* _Al, aac* _Ptr)
    {
        delete((void*) _Ptr, 96UL);
    }

    internal static unsafe rq* CastYpToRq(Record16Slot017* self)
    {
        return (rq*) (void*) self;
    }

    internal static unsafe rq* CastRpToRq(rp* self)
    {
        return (rq*) (void*) self;
    }

    /// <summary>
    /// Passes one address to kce twice, viewed as both xi and rq, so the struct must begin with
    /// both layouts at offset zero.
    /// </summary>
    internal static unsafe void InitializeRp(rp* self)
    {
        kce((xi*) (void*) self, (rq*) (void*) self);
    }

    /// <summary>
    /// Initializes an ny by treating its start as an rp, which requires rp to be the leading part
    /// of ny's layout.
    /// </summary>
    internal static unsafe void InitializeNy(ny* self)
    {
        InitializeRp((rp*) (void*) self);
    }

    internal static unsafe StringBuffer* PassHpPointer(StringBuffer* _Val)
    {
        return _Val;
    }

    internal static unsafe void NoOpAghPair(agh* _Left, agh* _Right)
    {
        return;
    }

    /// <summary>
    /// Returns early on self-assignment so kdo never runs on the source before kdh copies from it;
    /// otherwise it clears self with kdo, then copies _Right into it with kdh, and returns self for
    /// chaining.
    /// </summary>
    internal static unsafe StringBuffer* AssignHpPointer(StringBuffer* self, StringBuffer* _Right)
    {
        if (self == _Right)
            return self;
        kdo(self);
        kdh(self, _Right);
        return self;
    }

    internal static ulong PassLength(ulong _Len)
    {
        return _Len;
    }

    /// <summary>
    /// Marshalled as a one-byte bool; the result is constant false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AlwaysFalse()
    {
        return false;
    }

    internal static unsafe agh* PassAghAddress(agh* self)
    {
        return self;
    }

    /// <summary>
    /// Only returns self; the allocator and container are not read, so nothing is constructed.
    /// </summary>
    internal static unsafe _Fake_proxy_ptr_impl* InitFakeProxy(_Fake_proxy_ptr_impl* self, _Fake_allocator* allocator,
        _Container_base0* container)
    {
        return self;
    }

    internal static unsafe void ReleaseFakeProxy(_Fake_proxy_ptr_impl* self)
    {
        return;
    }

    internal static unsafe agh* PassAghArgument(agh* _Arg)
    {
        return _Arg;
    }

    internal static unsafe agh* PassAghReference(agh* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void InitContainerBase(_Container_base0* self, _Fake_allocator* allocator)
    {
        return;
    }

    internal static unsafe abz* PassAbzPointer(abz* _Val)
    {
        return _Val;
    }

    internal static unsafe void CopyContainerBase(_Container_base0* self, _Container_base0* source)
    {
        return;
    }

    internal static unsafe void CopyHpUnchecked(StringBuffer* self, StringBuffer* _Right)
    {
        return;
    }

    internal static unsafe char** PassCharPointerPointer(char** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copies the pointer value held at source into _Obj as a raw 64-bit word; neither string is
    /// touched.
    /// </summary>
    internal static unsafe void AssignCharPointer(char** _Obj, char** source)
    {
        *(long*) (void*) _Obj = *(long*) (void*) source;
    }

    internal static unsafe void ReleaseAbz(abz* self)
    {
        return;
    }

    internal static unsafe void ReleaseAbzBxty(abz._Bxty* self)
    {
        return;
    }

    internal static unsafe void ClearAbz(abz* self)
    {
        return;
    }

    internal static unsafe void ReleaseAgl(Record32Slot031* self)
    {
        return;
    }

    internal static unsafe void ReleaseCharPointer(char** _Obj)
    {
        return;
    }

    internal static unsafe void ClearAbzBxty(abz._Bxty* self)
    {
        return;
    }

    /// <summary>
    /// Copies _Count UTF-16 units as _Count * 2 bytes with memmove, so overlapping ranges are
    /// handled; for example, 3 chars moves 6 bytes. The destination is returned.
    /// </summary>
    internal static unsafe char* CopyChars(char* _First1, char* _First2, ulong _Count)
    {
        memmove((void*) _First1, (void*) _First2, _Count * 2UL);
        return _First1;
    }

    /// <summary>
    /// Returns the constant 0x7FFFFFFFFFFFFFFF regardless of the allocator passed.
    /// </summary>
    internal static unsafe ulong MaxAghSize(agh* allocator)
    {
        return 0x7FFFFFFFFFFFFFFFUL;
    }

    internal static unsafe agh* CastAglToAgh(Record32Slot031* self)
    {
        return (agh*) (void*) self;
    }

    internal static unsafe agh* CastHpToAgh(StringBuffer* self)
    {
        return (agh*) (void*) self;
    }

    /// <summary>
    /// Compares the pointed-to values and returns the pointer to the larger one; on a tie _Left is
    /// returned.
    /// </summary>
    internal static unsafe ulong* MaxUlongPointer(ulong* _Left, ulong* _Right)
    {
        return *_Left >= *_Right ? _Left : _Right;
    }

    /// <summary>
    /// Returns the pointer to the smaller pointed-to value; on a tie *_Right &gt;= *_Left holds, so
    /// _Left is returned.
    /// </summary>
    internal static unsafe ulong* MinUlongPointer(ulong* _Left, ulong* _Right)
    {
        return *_Right >= *_Left ? _Left : _Right;
    }

    internal static long MaxLongValue()
    {
        return 0x7FFFFFFFFFFFFFFF;
    }

    /// <summary>
    /// Returns the constant 0x7FFFFFFFFFFFFFFE, one below the value MaxAghSize returns; self is not
    /// read.
    /// </summary>
    internal static unsafe ulong MaxHpSize(StringBuffer* self)
    {
        return 0x7FFFFFFFFFFFFFFEUL;
    }

    internal static unsafe agh* ConvertAglToAgh(Record32Slot031* self)
    {
        return (agh*) (void*) self;
    }

    internal static unsafe agh* ConvertHpToAgh(StringBuffer* self)
    {
        return (agh*) (void*) self;
    }

    internal static unsafe void* AllocateBytes(ulong _Bytes)
    {
        return (void*) AllocateObject(_Bytes);
    }

    /// <summary>
    /// Routes by size: zero bytes gives null without allocating, 4096 bytes or more go to keb, and
    /// smaller requests go to AllocateObject. For example, 100 bytes uses AllocateObject and 8192
    /// uses keb.
    /// </summary>
    internal static unsafe void* AllocateBytesChecked(ulong _Bytes)
    {
        if (_Bytes == 0UL)
            return null;
        if (_Bytes >= 0x1000UL)
            return keb(_Bytes);
        return (void*) AllocateObject(_Bytes);
    }

    /// <summary>
    /// Calls ken when _Count exceeds long.MaxValue; otherwise doubles it to a byte count, which
    /// cannot overflow a ulong at that limit. For example, 5 chars gives 10 bytes.
    /// </summary>
    internal static ulong CheckedCharBytes(ulong _Count)
    {
        if (_Count > 0x7FFFFFFFFFFFFFFF)
            ken();
        return _Count * 2UL;
    }

    /// <summary>
    /// Combines the CheckedCharBytes guard with the AllocateBytesChecked routing. For example, 0
    /// chars returns null, 100 chars asks AllocateObject for 200 bytes, and 2048 chars reaches
    /// exactly 4096 bytes and goes to keb. The allocator argument is not used.
    /// </summary>
    internal static unsafe char* AllocateCharBuffer(agh* allocator, ulong _Count)
    {
        if (_Count > 0x7FFFFFFFFFFFFFFF)
            ken();
        ulong byteCount = _Count * 2UL;
        void* buffer;
        if (byteCount == 0UL)
            buffer = null;
        else if (byteCount >= 0x1000UL)
            buffer = keb(byteCount);
        else
            buffer = (void*) AllocateObject(byteCount);
        return (char*) buffer;
    }

    /// <summary>
    /// Reads the count through _Count and forwards it; the caller's value is not changed.
    /// </summary>
    internal static unsafe char* AllocateCharBufferFromRef(agh* _Al, ulong* _Count)
    {
        return AllocateCharBuffer(_Al, *(ulong*) (void*) _Count);
    }

    /// <summary>
    /// Temporarily adds one to the caller's capacity so the buffer has room for one extra UTF-16
    /// unit, then restores the original value. For example, a capacity of 10 allocates 11 chars (22
    /// bytes) and leaves *_Capacity at 10.
    /// </summary>
    internal static unsafe char* AllocateCharBufferGuarded(agh* _Al, ulong* _Capacity)
    {
        *(long*) (void*) _Capacity = *(long*) (void*) _Capacity + 1L;
        ulong capacity = *(ulong*) (void*) _Capacity;
        char* buffer = AllocateCharBuffer(_Al, capacity);
        *(long*) (void*) _Capacity = *(long*) (void*) _Capacity + -1L;
        return buffer;
    }

    internal static unsafe void ReleaseContainerBase(_Container_base0* self)
    {
        return;
    }

    /// <summary>
    /// Copies a single 16-bit unit from _Right to _Left.
    /// </summary>
    internal static unsafe void CopyWideChar(char* _Left, char* _Right)
    {
        *(short*) (void*) _Left = *(short*) (void*) _Right;
    }

    /// <summary>
    /// Performs no allocation: _Size is ignored and the caller's storage address is returned
    /// unchanged.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong _Size, void* _Where)
    {
        return _Where;
    }

    internal static unsafe char** PassCharPointerRef(char** _Val)
    {
        return _Val;
    }

    internal static unsafe char** PassCharPointerArg(char** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void AssignCharPointerRef(char** _Obj, char** source)
    {
        *(long*) (void*) _Obj = *(long*) (void*) source;
    }

    internal static unsafe char* PassCharPtr(char* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Treats the StringBuffer as an abz and returns the character pointer opc yields for it.
    /// </summary>
    internal static unsafe char* GetHpChars(StringBuffer* self)
    {
        return opc((abz*) (void*) self);
    }

    /// <summary>
    /// The handle slot holds a GCHandle stored as an integer; it is turned back into a GCHandle,
    /// and its Target is cast to ILogger. SetLoggerHandle must have filled the slot first.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe ILogger GetLogger(LoggerHandle* handle)
    {
        return (ILogger) GCHandle.FromIntPtr((IntPtr) (*(long*) (void*) handle)).Target;
    }

    /// <summary>
    /// Frees the GCHandle and then zeroes the slot, so the logger can be collected and the slot no
    /// longer refers to the released handle.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeLoggerHandle(LoggerHandle* handle)
    {
        GCHandle.FromIntPtr((IntPtr) (*(long*) (void*) handle)).Free();
        *(long*) (void*) handle = 0L;
    }

    /// <summary>
    /// Allocates a normal GCHandle that keeps the logger alive until FreeLoggerHandle runs, and
    /// writes its integer form into the slot. Any earlier handle in the slot is overwritten without
    /// being freed.
    /// </summary>
    internal static unsafe LoggerHandle* SetLoggerHandle(LoggerHandle* handle, ILogger logger)
    {
        IntPtr pointer = GCHandle.ToIntPtr(GCHandle.Alloc(logger));
        *(long*) (void*) handle = (long) pointer.ToPointer();
        return handle;
    }

    /// <summary>
    /// Placement form of delete: storage supplied by the caller is not released, so this has no
    /// effect.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* place, __clr_placement_new_t tag)
    {
        return;
    }

    internal static unsafe void* NewPlacement(ulong size, void* _Where, __clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// The filter-argument helpers below ignore their argument and return a fixed null, zero or
    /// reinterpreted pointer.
    /// </summary>
    internal static unsafe char* NullCharPointer(CDummyFltArg* arg)
    {
        return null;
    }

    internal static unsafe char* GetNullCharPointer(CDummyFltArg* arg)
    {
        return null;
    }

    internal static unsafe short ZeroShort(CDummyFltArg* arg)
    {
        return 0;
    }

    internal static unsafe short ZeroShortValue(CDummyFltArg* arg)
    {
        return 0;
    }

    /// <summary>
    /// Reinterprets the filter argument as an IP address, so CDummyFltArg must start with a
    /// CIPAddress layout.
    /// </summary>
    internal static unsafe CIPAddress* CastDummyToIp(CDummyFltArg* arg)
    {
        return (CIPAddress*) (void*) arg;
    }

    internal static unsafe CIPAddress* CastDummyToIpRef(CDummyFltArg* arg)
    {
        return (CIPAddress*) (void*) arg;
    }

    internal static unsafe ushort ZeroUshort(CDummyFltArg* arg)
    {
        return 0;
    }

    internal static unsafe ushort ZeroUshortValue(CDummyFltArg* arg)
    {
        return 0;
    }

    internal static unsafe _SID* NullSid(CDummyFltArg* arg)
    {
        return null;
    }

    internal static unsafe CNLAppId* NullAppId(CDummyFltArg* arg)
    {
        return null;
    }

    internal static unsafe gq* NullGq(CDummyFltArg* arg)
    {
        return null;
    }

    internal static unsafe int ZeroInt(CDummyFltArg* arg)
    {
        return 0;
    }

    /// <summary>
    /// Validates the argument by viewing it as a CIPAddress.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsIpAddressValid(CDummyFltArg* arg)
    {
        return IsAddressValid((CIPAddress*) (void*) arg);
    }

    /// <summary>
    /// Applies kvk with id to the filter viewed as nv and returns the same pointer so calls can be
    /// chained.
    /// </summary>
    internal static unsafe CNLSvcFilter* ResetSvcFilter(CNLSvcFilter* filter, uint id)
    {
        kvk((nv*) (void*) filter, id);
        return filter;
    }

    internal static unsafe void ReleaseNvFilter(gr* filter)
    {
        kor((nv*) (void*) filter);
    }

    /// <summary>
    /// The first eight bytes of CDllImports hold the loaded module handle; zero means no module is
    /// loaded, and FreeLibrary is skipped.
    /// </summary>
    internal static unsafe void FreeDllImports(CDllImports* imports)
    {
        ulong module = (ulong) *(long*) (void*) imports;
        if (module == 0UL)
            return;
        FreeLibrary(module);
    }

    internal static unsafe CDllImports* GetDllImports()
    {
        return dwk;
    }

    /// <summary>
    /// Does nothing when dwk is already set, so repeated calls keep the first instance. It
    /// allocates 56 bytes and constructs them with khk. The constructed flag makes the finally
    /// block free the raw block only if khk throws. If AllocateObject returns null, dwk stays null.
    /// </summary>
    internal static unsafe void CreateDllImports()
    {
        if (dwk != null)
            return;
        CDllImports* allocated = (CDllImports*) AllocateObject(56UL);
        bool constructed = false;
        try
        {
            CDllImports* imports;
            if (allocated != null)
            {
                imports = khk(allocated);
                constructed = true;
            }
            else
            {
                imports = null;
                constructed = true;
            }
            dwk = imports;
        }
        finally
        {
            if (!constructed)
                delete((void*) allocated, 56UL);
        }
    }

    /// <summary>
    /// Frees the loaded module if there is one, releases the 56-byte block, and resets dwk to null
    /// so a later CreateDllImports builds a fresh instance.
    /// </summary>
    internal static unsafe void DestroyDllImports()
    {
        if (dwk == null)
            return;
        CDllImports* imports = dwk;
        ulong module = (ulong) *(long*) (void*) dwk;
        if (module != 0UL)
            FreeLibrary(module);
        delete((void*) imports, 56UL);
        dwk = null;
    }

    /// <summary>
    /// Always frees the module handle, but bit 0 of flags decides whether the 56-byte block itself
    /// is deleted. For example, flags 1 releases the memory and flags 0 leaves the storage to its
    /// owner. The original pointer is returned either way.
    /// </summary>
    internal static unsafe void* DeleteDllImports(CDllImports* imports, uint flags)
    {
        ulong module = (ulong) *(long*) (void*) imports;
        if (module != 0UL)
            FreeLibrary(module);
        if ((flags & 1U) != 0U)
            delete((void*) imports, 56UL);
        return (void*) imports;
    }

    internal static unsafe void ReleaseHxHandle(hx* self)
    {
        ReleaseKaHandle((ka*) (void*) self);
    }

    internal static unsafe void ReleaseHyHandle(hy* self)
    {
        ReleaseJvHandle((jv*) (void*) self);
    }

    /// <summary>
    /// Closes the device first, then deletes its 88 bytes only when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* DeleteDrvDevice(CoreLib.CDrvDevice* device, uint flags)
    {
        DriverDeviceClose(device);
        if ((flags & 1U) != 0U)
            delete((void*) device, 88UL);
        return (void*) device;
    }

    /// <summary>
    /// Releases the exception through lwz on its CoreLib.Exception view, so the base part must sit
    /// at the start of the object.
    /// </summary>
    internal static unsafe void ReleaseOutOfMemory(CoreLib.OutOfMemoryException* exception)
    {
        lwz((CoreLib.Exception*) (void*) exception);
    }

    /// <summary>
    /// Filter-change callback: the context pointer is ignored, and every change goes to the service
    /// singleton's OnDnsChange.
    /// </summary>
    internal static unsafe void FwpmFilterChangeCallback0(void* context, FWPM_FILTER_CHANGE0_* change)
    {
        CNLService.Instance.OnDnsChange(change);
    }

    internal static unsafe void ReleaseHResException(CoreLib.HResException* exception)
    {
        lwz((CoreLib.Exception*) (void*) exception);
    }

    /// <summary>
    /// Runs kih on the saver before the optional 336-byte delete, so cleanup happens even when
    /// flags bit 0 is clear.
    /// </summary>
    internal static unsafe void* DeleteStats2Saver(Stats2Saver* saver, uint flags)
    {
        kih(saver);
        if ((flags & 1U) != 0U)
            delete((void*) saver, 336UL);
        return (void*) saver;
    }

    /// <summary>
    /// Matches when the argument, viewed as a CIPAddress, is a multicast address.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MatchIpAddressA(CDummyFltArg* arg)
    {
        return IsAddressMulticast((CIPAddress*) (void*) arg);
    }

    /// <summary>
    /// Matches when the argument, viewed as a CIPAddress, is the unspecified address.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MatchIpAddressB(CDummyFltArg* arg)
    {
        return IsAddressUnspecified((CIPAddress*) (void*) arg);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MatchIpAddressC(CDummyFltArg* arg)
    {
        return IsAddressValid((CIPAddress*) (void*) arg);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MatchNever(CDummyFltArg* arg)
    {
        return false;
    }

    /// <summary>
    /// Passes the path's start as a character pointer to lwd with null as the first argument; the
    /// filter argument is not read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MatchPathWithFlt(CPath* val, CDummyFltArg* arg)
    {
        return lwd(null, (char*) (void*) val);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MatchTagNever(CTag* val, CDummyFltArg* arg)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MatchPathNever(CPath* val, CDummyFltArg* arg)
    {
        return false;
    }

    /// <summary>
    /// Checks whether the filter argument, viewed as a CIPAddress, falls in the range according to
    /// lwa.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MatchIpRange(CIPRange* range, CDummyFltArg* arg)
    {
        return lwa(range, (CIPAddress*) (void*) arg);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MatchIpRangeSecond(CIPRange* range, CDummyFltArg* arg)
    {
        return lwa(range, (CIPAddress*) (void*) arg);
    }

    /// <summary>
    /// Only the first 16-bit field of the range is read: the result is true when it is zero and
    /// false otherwise. For example, a range starting at 0 matches and one starting at 80 does not.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MatchPortRange(CPortRange* range, CDummyFltArg* arg)
    {
        int result;
        if ((int) *(ushort*) (void*) range > 0)
            result = 0;
        else
            result = 1;
        return result != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MatchPortRangeSecond(CPortRange* range, CDummyFltArg* arg)
    {
        int result;
        if ((int) *(ushort*) (void*) range > 0)
            result = 0;
        else
            result = 1;
        return result != 0;
    }

    /// <summary>
    /// True only when the network index is zero; the filter argument is not consulted.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MatchNtwIndexZero(ushort* ntwIx, CDummyFltArg* arg)
    {
        int result;
        if ((int) *ntwIx == 0)
            result = 1;
        else
            result = 0;
        return result != 0;
    }

    /// <summary>
    /// True only when the protocol value is zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MatchProtocolZero(ushort* proto, CDummyFltArg* arg)
    {
        int result;
        if ((int) *proto == 0)
            result = 1;
        else
            result = 0;
        return result != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MatchSidNever(CSid* sid, CDummyFltArg* arg)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MatchAppIdNever(CNLAppId* appId, CDummyFltArg* arg)
    {
        return false;
    }

    /// <summary>
    /// Matches a domain name the same way MatchPathWithFlt matches a path, by passing its
    /// characters to lwd.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MatchDomainName(CDomainName* val, CDummyFltArg* arg)
    {
        return lwd(null, (char*) (void*) val);
    }

    /// <summary>
    /// Transfers ownership: the pointer moves to target and the source slot is zeroed, so only
    /// target refers to it afterwards.
    /// </summary>
    internal static unsafe ahm* MoveFgHandle(fg* source, ahm* target)
    {
        *(long*) (void*) target = *(long*) (void*) source;
        *(long*) (void*) source = 0L;
        return target;
    }

    /// <summary>
    /// Sends a 24-byte input block to the device with no output buffer and no byte-count pointer;
    /// the control call's result is discarded.
    /// </summary>
    internal static unsafe void SendFwrReply(CoreLib.CDrvDevice* device, uint ioCtlCode, NL_IO_FWR_REPLY* pInData)
    {
        DriverDeviceControl(device, ioCtlCode, (void*) pInData, 24U, null, 0U, null);
    }

    internal static unsafe ahp* MoveFhHandle(fh* source, ahp* target)
    {
        *(long*) (void*) target = *(long*) (void*) source;
        *(long*) (void*) source = 0L;
        return target;
    }

    /// <summary>
    /// Same pattern as SendFwrReply with an 8-byte input block.
    /// </summary>
    internal static unsafe void SendResetTotals(CoreLib.CDrvDevice* device, uint ioCtlCode, NL_IO_RESET_TOTALS* pInData)
    {
        DriverDeviceControl(device, ioCtlCode, (void*) pInData, 8U, null, 0U, null);
    }

    internal static unsafe void SendKillConnections(CoreLib.CDrvDevice* device, uint ioCtlCode, NL_IO_KILL_CNNS* pInData)
    {
        DriverDeviceControl(device, ioCtlCode, (void*) pInData, 24U, null, 0U, null);
    }

    /// <summary>
    /// Returns null for a null pointer; otherwise reads a null-terminated UTF-16 string starting at
    /// the object's address.
    /// </summary>
    internal static unsafe string StringFromPointer(ahy* _from_object)
    {
        if (_from_object == null)
            return (string) null;
        return new string((char*) (void*) _from_object);
    }

    /// <summary>
    /// The save-stats input is one byte long.
    /// </summary>
    internal static unsafe void SendSaveStats(CoreLib.CDrvDevice* device, uint ioCtlCode, NL_IO_SAVE_STATS* pInData)
    {
        DriverDeviceControl(device, ioCtlCode, (void*) pInData, 1U, null, 0U, null);
    }

    /// <summary>
    /// The app-control input block is 590 bytes long.
    /// </summary>
    internal static unsafe void SendAppControl(CoreLib.CDrvDevice* device, uint ioCtlCode, NL_IO_APP* pInData)
    {
        DriverDeviceControl(device, ioCtlCode, (void*) pInData, 590U, null, 0U, null);
    }

    /// <summary>
    /// Copies src into dst with WideCopy, limited to 33 UTF-16 units. A null src writes a single
    /// zero unit, leaving an empty string instead of stale contents.
    /// </summary>
    internal static unsafe void CopyHostName(ahz* dst, char* src)
    {
        if (src != null)
            WideCopy((char*) (void*) dst, 33UL, src);
        else
            *(short*) (void*) dst = (short) 0;
    }

    /// <summary>
    /// The handle structs below each hold one owned pointer in their first eight bytes; Get and
    /// GetPtr read it the same way.
    /// </summary>
    internal static unsafe NL_IO_QUOTA_STATE_GET* GetQuotaState(QuotaStateHandle* handle)
    {
        return (NL_IO_QUOTA_STATE_GET*) *(long*) (void*) handle;
    }

    internal static unsafe NL_IO_QUOTA_STATE_GET* GetQuotaStatePtr(QuotaStateHandle* handle)
    {
        return (NL_IO_QUOTA_STATE_GET*) *(long*) (void*) handle;
    }

    /// <summary>
    /// Deletes the stored pointer as a 672-byte block but leaves the slot unchanged, so the handle
    /// still holds the freed address until it is overwritten.
    /// </summary>
    internal static unsafe void FreeQuotaState(QuotaStateHandle* handle)
    {
        delete((void*) *(long*) (void*) handle, 672UL);
    }

    /// <summary>
    /// Overwrites the slot without freeing what it held, so the caller must call FreeQuotaState
    /// first if the old block is still owned.
    /// </summary>
    internal static unsafe QuotaStateHandle* SetQuotaState(QuotaStateHandle* handle, NL_IO_QUOTA_STATE_GET* ptr)
    {
        *(long*) (void*) handle = (long) (void*) ptr;
        return handle;
    }

    internal static unsafe NL_IO_GET_CHART* GetChart(ChartHandle* handle)
    {
        return (NL_IO_GET_CHART*) *(long*) (void*) handle;
    }

    internal static unsafe NL_IO_GET_CHART* GetChartPointer(ChartHandle* handle)
    {
        return (NL_IO_GET_CHART*) *(long*) (void*) handle;
    }

    /// <summary>
    /// Deletes the chart block with a size of 56 bytes; the slot is not cleared.
    /// </summary>
    internal static unsafe void FreeChart(ChartHandle* handle)
    {
        delete((void*) *(long*) (void*) handle, 56UL);
    }

    internal static unsafe ChartHandle* SetChart(ChartHandle* handle, NL_IO_GET_CHART* ptr)
    {
        *(long*) (void*) handle = (long) (void*) ptr;
        return handle;
    }

    internal static unsafe NL_IO_GET_CHART_APP_CUT* GetChartAppCut(ChartAppCutHandle* handle)
    {
        return (NL_IO_GET_CHART_APP_CUT*) *(long*) (void*) handle;
    }

    internal static unsafe NL_IO_GET_CHART_APP_CUT* GetChartAppCutPtr(ChartAppCutHandle* handle)
    {
        return (NL_IO_GET_CHART_APP_CUT*) *(long*) (void*) handle;
    }

    /// <summary>
    /// Deletes the app-cut block with a size of 24 bytes; the slot is not cleared.
    /// </summary>
    internal static unsafe void FreeChartAppCut(ChartAppCutHandle* handle)
    {
        delete((void*) *(long*) (void*) handle, 24UL);
    }

    internal static unsafe ChartAppCutHandle* SetChartAppCut(ChartAppCutHandle* handle, NL_IO_GET_CHART_APP_CUT* ptr)
    {
        *(long*) (void*) handle = (long) (void*) ptr;
        return handle;
    }

    /// <summary>
    /// Reads the stored filter pointer and zeroes the slot in one step, handing ownership to the
    /// caller so a later FreeFlt on this handle deletes nothing.
    /// </summary>
    internal static unsafe NL_IO_FLT* TakeFlt(aid* handle)
    {
        ulong* slot = (ulong*) (void*) handle;
        ulong filter = *slot;
        *slot = 0UL;
        return (NL_IO_FLT*) (void*) filter;
    }

    internal static unsafe NL_IO_FLT* GetFlt(aid* handle)
    {
        return (NL_IO_FLT*) *(long*) (void*) handle;
    }

    /// <summary>
    /// Deletes the filter block as 28 bytes; if TakeFlt ran first the slot holds zero.
    /// </summary>
    internal static unsafe void FreeFlt(aid* handle)
    {
        delete((void*) *(long*) (void*) handle, 28UL);
    }

    internal static unsafe aid* SetFlt(aid* handle, NL_IO_FLT* _Ptr)
    {
        *(long*) (void*) handle = (long) (void*) _Ptr;
        return handle;
    }

    internal static unsafe CNLConfig* GetConfig(ConfigHandle* handle)
    {
        return (CNLConfig*) *(long*) (void*) handle;
    }

    internal static unsafe CNLConfig* GetConfigPtr(ConfigHandle* handle)
    {
        return (CNLConfig*) *(long*) (void*) handle;
    }

    /// <summary>
    /// Deletes the configuration block as 132 bytes without clearing the slot.
    /// </summary>
    internal static unsafe void FreeConfig(ConfigHandle* handle)
    {
        delete((void*) *(long*) (void*) handle, 132UL);
    }

    internal static unsafe ConfigHandle* SetConfig(ConfigHandle* handle, CNLConfig* ptr)
    {
        *(long*) (void*) handle = (long) (void*) ptr;
        return handle;
    }

    /// <summary>
    /// Resolves the stored GCHandle and casts its Target to CNLService; the result is null while
    /// the handle still has the null target AllocServiceHandle gives it.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe CNLService GetServiceFromHandle(ServiceHandle* handle)
    {
        return (CNLService) GCHandle.FromIntPtr((IntPtr) (*(long*) (void*) handle)).Target;
    }

    /// <summary>
    /// Replaces the target of an existing GCHandle instead of allocating a new one, so
    /// AllocServiceHandle must have filled the slot beforehand.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe ServiceHandle* SetServiceTarget(ServiceHandle* handle, CNLService service)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr((IntPtr) (*(long*) (void*) handle));
        gcHandle.Target = service;
        return handle;
    }

    /// <summary>
    /// Frees the GCHandle and zeroes the slot so the stored integer is no longer used.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeServiceHandle(ServiceHandle* handle)
    {
        GCHandle.FromIntPtr((IntPtr) (*(long*) (void*) handle)).Free();
        *(long*) (void*) handle = 0L;
    }

    /// <summary>
    /// Allocates a GCHandle with a null target; SetServiceTarget later assigns the service object
    /// to this same handle.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe ServiceHandle* AllocServiceHandle(ServiceHandle* handle)
    {
        IntPtr pointer = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        *(long*) (void*) handle = (long) pointer.ToPointer();
        return handle;
    }

    internal static unsafe CNLSvcFilter* GetSvcFilter(fh* handle)
    {
        return (CNLSvcFilter*) *(long*) (void*) handle;
    }

    /// <summary>
    /// Skips a null slot; otherwise it releases the filter with kor and frees 96 bytes, the same
    /// steps as DeleteSvcFilter with bit 0 set. The slot itself is not cleared.
    /// </summary>
    internal static unsafe void FreeSvcFilter(fh* handle)
    {
        CNLSvcFilter* filter = (CNLSvcFilter*) *(long*) (void*) handle;
        if (filter == null)
            return;
        kor((nv*) (void*) filter);
        delete((void*) filter, 96UL);
    }

    internal static unsafe fh* SetSvcFilter(fh* handle, CNLSvcFilter* _Ptr)
    {
        *(long*) (void*) handle = (long) (void*) _Ptr;
        return handle;
    }

    /// <summary>
    /// Passes one address to kpw as both oq and qc, which requires both views to start at offset
    /// zero.
    /// </summary>
    internal static unsafe void ReleaseJvHandle(jv* self)
    {
        kpw((oq*) (void*) self, (qc*) (void*) self);
    }

    internal static unsafe void ReleaseKaHandle(ka* self)
    {
        kpx((qd*) (void*) self, (qe*) (void*) self);
    }

    /// <summary>
    /// Passes the pointer currently stored in self to kpz along with the new value, so kpz receives
    /// both the existing and the incoming data.
    /// </summary>
    internal static unsafe void SetLongValue(ci* self, long* _Val)
    {
        kpz(self, *(long*) (void*) self, _Val);
    }

    /// <summary>
    /// Same pattern as SetLongValue, using kqb and the stored pointer for the bad-rows value.
    /// </summary>
    internal static unsafe void SetBadRows(nf* self, NLStatsBadRows* _Val)
    {
        kqb(self, *(long*) (void*) self, _Val);
    }

    /// <summary>
    /// Returns true when the two stored pointers differ and false when they are equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CompareNgHandles(ng* self, ng* other)
    {
        int result;
        if (*(long*) (void*) self == *(long*) (void*) other)
            result = 0;
        else
            result = 1;
        return result != 0;
    }

    /// <summary>
    /// Returns the address 16 bytes past the stored node pointer, where the CNtwWiFi pointer sits;
    /// the stored pointer must not be null.
    /// </summary>
    internal static unsafe CNtwWiFi** GetNgWiFiSlot(ng* self)
    {
        return (CNtwWiFi**) (*(long*) (void*) self + 16L);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CompareNhHandles(nh* self, nh* other)
    {
        int result;
        if (*(long*) (void*) self == *(long*) (void*) other)
            result = 0;
        else
            result = 1;
        return result != 0;
    }

    internal static unsafe CNtwItem** GetNhItemSlot(nh* self)
    {
        return (CNtwItem**) (*(long*) (void*) self + 16L);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CompareNiHandles(ni* self, ni* other)
    {
        int result;
        if (*(long*) (void*) self == *(long*) (void*) other)
            result = 0;
        else
            result = 1;
        return result != 0;
    }

    /// <summary>
    /// Adds 16 bytes to the stored pointer to reach the route row pointer; a zero slot would give
    /// address 16.
    /// </summary>
    internal static unsafe _MIB_IPFORWARD_ROW2** GetNiRowSlot(ni* self)
    {
        return (_MIB_IPFORWARD_ROW2**) (*(long*) (void*) self + 16L);
    }

    /// <summary>
    /// Zeroes target and returns it; self is not read.
    /// </summary>
    internal static unsafe ng* ClearNgHandle(nj* self, ng* target)
    {
        *(long*) (void*) target = 0L;
        return target;
    }

    internal static unsafe nh* ClearNhHandle(nk* self, nh* target)
    {
        *(long*) (void*) target = 0L;
        return target;
    }

    internal static unsafe ni* ClearNiHandle(nl* self, ni* target)
    {
        *(long*) (void*) target = 0L;
        return target;
    }

    /// <summary>
    /// True when the two stored 64-bit values differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEqualNm(Record8Slot055* self, Record8Slot055* _Right)
    {
        int result;
        if (*(long*) (void*) self != *(long*) (void*) _Right)
            result = 1;
        else
            result = 0;
        return result != 0;
    }

    /// <summary>
    /// Returns the item located 16 bytes past the stored node pointer; GetNnItemPtr computes the
    /// same address.
    /// </summary>
    internal static unsafe CNodeDataReqCache.Item* GetNnItem(Record8Slot067* self)
    {
        return (CNodeDataReqCache.Item*) (*(long*) (void*) self + 16L);
    }

    internal static unsafe CNodeDataReqCache.Item* GetNnItemPtr(Record8Slot067* self)
    {
        return (CNodeDataReqCache.Item*) (*(long*) (void*) self + 16L);
    }

    /// <summary>
    /// Copies the pointer into target but, unlike MoveFgHandle, leaves the source slot set, so both
    /// hold the same value afterwards.
    /// </summary>
    internal static unsafe Record8Slot067* MoveNnHandle(no* source, Record8Slot067* target)
    {
        *(long*) (void*) target = *(long*) (void*) source;
        return target;
    }

    internal static unsafe void ReleaseNoHandle(no* self)
    {
        ktf(self);
    }

    internal static unsafe void SetNoItem(no* self, CNodeDataReqCache.Item* _Val)
    {
        kqf(self, *(long*) (void*) self, _Val);
    }

    internal static unsafe NL_IO_NETWORK_TABLE* GetNetworkTable(fg* handle)
    {
        return (NL_IO_NETWORK_TABLE*) *(long*) (void*) handle;
    }

    /// <summary>
    /// Deletes the network table as a 12-byte block and leaves the slot as it was.
    /// </summary>
    internal static unsafe void FreeNetworkTable(fg* handle)
    {
        delete((void*) *(long*) (void*) handle, 12UL);
    }

    internal static unsafe fg* SetNetworkTable(fg* handle, NL_IO_NETWORK_TABLE* _Ptr)
    {
        *(long*) (void*) handle = (long) (void*) _Ptr;
        return handle;
    }

    internal static unsafe void SetIbValue(ib* self, uint* _Val)
    {
        kqh(self, *(long*) (void*) self, _Val);
    }

    internal static unsafe void ReleaseIbHandle(ib* self)
    {
        kuy(self);
    }

    /// <summary>
    /// Same steps as ResetSvcFilter but typed for a gr.
    /// </summary>
    internal static unsafe gr* SetFilterId(gr* filter, uint id)
    {
        kvk((nv*) (void*) filter, id);
        return filter;
    }

    /// <summary>
    /// The holder's first four bytes are the flag word.
    /// </summary>
    internal static unsafe uint GetFlagsValue(FlagsHolder* holder)
    {
        return (uint) *(int*) (void*) holder;
    }

    internal static unsafe FlagsHolder* SetFlagsValue(FlagsHolder* holder, uint flags)
    {
        *(int*) (void*) holder = (int) flags;
        return holder;
    }

    /// <summary>
    /// Sets the given bits when value is true and clears them otherwise. For example, a word of
    /// 0b0101 with flag 0b0100 and value false becomes 0b0001.
    /// </summary>
    internal static unsafe void SetFlagBit(FlagsHolder* holder, uint flag, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        if (value)
        {
            int* bits = (int*) (void*) holder;
            *bits |= (int) flag;
        }
        else
        {
            int* bits = (int*) (void*) holder;
            *bits &= ~(int) flag;
        }
    }

    /// <summary>
    /// Zeroes self before converting, so self holds null if the conversion throws. The string goes
    /// through the marshal_context's naf into lwh, and the context is then disposed.
    /// </summary>
    internal static unsafe ud* ConvertStringToUtf(ud* self, string str)
    {
        marshal_context context = null;
        *(long*) (void*) self = 0L;
        marshal_context created = new marshal_context();
        bool completed = false;
        try
        {
            context = created;
            lwh(self, context.naf(str));
            completed = true;
        }
        finally
        {
            if (!completed)
                ((IDisposable) context).Dispose();
        }
        ((IDisposable) context).Dispose();
        return self;
    }

    internal static unsafe sbyte* GetAftPointer(aft* self)
    {
        return (sbyte*) *(long*) (void*) self;
    }

    internal static unsafe void ReleaseAihHandle(AsyncIoHandle* self)
    {
        kwb(self);
    }

    /// <summary>
    /// Passes the pointer currently in the slot to krb together with the new StringBuffer.
    /// </summary>
    internal static unsafe void SetAihValue(AsyncIoHandle* self, StringBuffer* _Val)
    {
        krb(self, *(long*) (void*) self, _Val);
    }

    /// <summary>
    /// Runs kic, then frees 536 bytes when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* DeleteStatsAppIdList(CStatsAppIdPairList* list, uint flags)
    {
        kic(list);
        if ((flags & 1U) != 0U)
            delete((void*) list, 536UL);
        return (void*) list;
    }

    /// <summary>
    /// Runs kif, then frees 544 bytes when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* DeleteStatsUserIdList(CStatsUserIdPairList* list, uint flags)
    {
        kif(list);
        if ((flags & 1U) != 0U)
            delete((void*) list, 544UL);
        return (void*) list;
    }

    internal static unsafe void* DeleteSvcFilter(CNLSvcFilter* filter, uint flags)
    {
        kor((nv*) (void*) filter);
        if ((flags & 1U) != 0U)
            delete((void*) filter, 96UL);
        return (void*) filter;
    }

    /// <summary>
    /// Stores only the first pointer; second is not read.
    /// </summary>
    internal static unsafe Record8Slot067* SetNnPair(Record8Slot067* self, Record32Slot075* first, Record16Slot121* second)
    {
        *(long*) (void*) self = (long) (void*) first;
        return self;
    }

    internal static unsafe void ReleaseSvcFilter(CNLSvcFilter* filter)
    {
        kor((nv*) (void*) filter);
    }

    internal static unsafe Record8Slot055* SetNmPair(Record8Slot055* self, Record32Slot075* first, Record16Slot121* second)
    {
        *(long*) (void*) self = (long) (void*) first;
        return self;
    }

    internal static unsafe long* PassLongPointer(long* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// The ahx argument is ignored; a null pointer gives null, and otherwise the null-terminated
    /// UTF-16 text is copied into a new string.
    /// </summary>
    internal static unsafe string StringFromAhx(ahx unused, char* _from_object)
    {
        if (_from_object == null)
            return (string) null;
        return new string(_from_object);
    }

    /// <summary>
    /// Unlike CopyHostName, this does not check for a null source, and it returns WideCopy's result
    /// to the caller.
    /// </summary>
    internal static unsafe int CopyHostNameChecked(ahz* _Destination, char* _Source)
    {
        return WideCopy((char*) (void*) _Destination, 33UL, _Source);
    }

    internal static unsafe StringBuffer* PassHpArg(StringBuffer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Record16Slot121* PassPtValue(Record16Slot121* _Val)
    {
        return _Val;
    }

    internal static unsafe CNodeDataReqCache.Item* PassItemArg(CNodeDataReqCache.Item* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// True when the two stored pointers differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CompareRsHandles(rs* self, rs* other)
    {
        int result;
        if (*(long*) (void*) self == *(long*) (void*) other)
            result = 0;
        else
            result = 1;
        return result != 0;
    }

    /// <summary>
    /// The filter function pointer lives 16 bytes past the node address held in the slot.
    /// </summary>
    internal static unsafe NL_IO_FLT_FUN** GetRsFunSlot(rs* self)
    {
        return (NL_IO_FLT_FUN**) (*(long*) (void*) self + 16L);
    }

    internal static unsafe rs* ClearRsHandle(rt* self, rs* target)
    {
        *(long*) (void*) target = 0L;
        return target;
    }

    internal static unsafe CNodeDataReqCache.Item* PassItemValue(CNodeDataReqCache.Item* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Adds the seconds to the Unix epoch, and the result has Unspecified kind. For example, 86400
    /// gives one day after the epoch, and the uint input cannot produce an earlier time.
    /// </summary>
    internal static DateTime UnixTimeToDateTime(uint timeStamp)
    {
        return new DateTime(1970, 1, 1).AddSeconds((double) timeStamp);
    }

    internal static DateTime UnixTimeToDateTimeCopy(uint timeStamp)
    {
        return new DateTime(1970, 1, 1).AddSeconds((double) timeStamp);
    }

    /// <summary>
    /// Overwrites the slot with _Right; any previous filter pointer is not released here.
    /// </summary>
    internal static unsafe ahp* SetAhpFilter(ahp* self, CNLSvcFilter* _Right)
    {
        *(long*) (void*) self = (long) (void*) _Right;
        return self;
    }

    internal static unsafe CNLSvcFilter* GetFhFilter(fh* handle)
    {
        return (CNLSvcFilter*) *(long*) (void*) handle;
    }

    internal static unsafe oq* CastJvToOq(jv* self)
    {
        return (oq*) (void*) self;
    }

    internal static unsafe qc* CastJvToQc(jv* self)
    {
        return (qc*) (void*) self;
    }

    internal static unsafe qd* CastKaToQd(ka* self)
    {
        return (qd*) (void*) self;
    }

    internal static unsafe qe* CastKaToQe(ka* self)
    {
        return (qe*) (void*) self;
    }

    /// <summary>
    /// Stores the item pointer as the slot value, so later compare and slot lookups read from this
    /// item.
    /// </summary>
    internal static unsafe ng* SetNgItem(ng* self, te* item)
    {
        *(long*) (void*) self = (long) (void*) item;
        return self;
    }

    internal static unsafe void ReleaseTf(tf* self)
    {
        return;
    }

    internal static unsafe nh* SetNhItem(nh* self, tg* item)
    {
        *(long*) (void*) self = (long) (void*) item;
        return self;
    }

    internal static unsafe void ReleaseTh(th* self)
    {
        return;
    }
}
