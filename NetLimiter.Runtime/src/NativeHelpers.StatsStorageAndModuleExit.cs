/*
 * Supplies the low-level plumbing for the statistics containers, the service-config holder and the
 * C++ module's load and exit hooks. It provides pointer casts and identity pass-throughs between
 * allocator and container views, link and iterator helpers that store or compare one raw node
 * pointer, and sized allocate and free routines for fixed-size records. The allocating routines
 * share one pattern: reject a count whose byte size would overflow a ulong, return null for zero
 * bytes, send requests of 4096 bytes or more to AllocateManuallyAligned and send smaller ones to
 * AllocateObject. Service handles and service-config buffers are held as a single pointer in their
 * first field, which the release and move helpers close or free and then clear. The startup flags
 * read by IsNativeStartupPending are cleared again by OnExitCallback, so both must agree on what
 * each flag means.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using CoreLib;
using Runtime.Standard;

internal unsafe partial class NativeHelpers
{
    /// <summary>
    /// Writes the node pointer into the link's first eight bytes and returns the same link. The
    /// list argument is never read, so a link records only its node and knows nothing of its list.
    /// </summary>
    internal static Record8Slot060* InitNodeLink(Record8Slot060* link, Record24Slot082* node, Record16Slot128* list)
    {
        *(Record24Slot082**)link = node;
        return link;
    }

    /// <summary>
    /// Same pattern as InitNodeLink for the head-link record: only the node pointer is stored and
    /// the list argument is ignored.
    /// </summary>
    internal static Record8Slot057* InitHeadLink(Record8Slot057* link, Record32Slot077* node, Record16Slot123* list)
    {
        *(Record32Slot077**)link = node;
        return link;
    }

    /// <summary>
    /// Same pattern again for the tail-link record; the link's whole state is the one node pointer
    /// written here.
    /// </summary>
    internal static Record8Slot056* InitTailLink(Record8Slot056* link, Record32Slot076* node, Record16Slot122* list)
    {
        *(Record32Slot076**)link = node;
        return link;
    }

    /// <summary>
    /// Returns its argument unchanged. The Identity and PassThrough helpers further down do the
    /// same for their own pointer types and have no side effects.
    /// </summary>
    internal static UintList* PassThroughAnx(UintList* list)
    {
        return list;
    }

    /// <summary>
    /// Runs no per-element cleanup on the range [first, last), so nothing in these records needs
    /// tearing down before their memory is released by the free routines.
    /// </summary>
    internal static void DestroyIntervalRange(NLSTATS2_TRANSFER_DATA_NOTIME* first, NLSTATS2_TRANSFER_DATA_NOTIME* last, IntervalAllocator* allocator)
    {
    }

    internal static void DestroyStatsV6Range(NLSTATS_TRANSFER_V6* first, NLSTATS_TRANSFER_V6* last, StatsV6Allocator* allocator)
    {
    }

    internal static void DestroyStatsV4Range(NLSTATS_TRANSFER_V4* first, NLSTATS_TRANSFER_V4* last, StatsV4Allocator* allocator)
    {
    }

    internal static Record16Slot128* IdentityTcPointer(Record16Slot128* value)
    {
        return value;
    }

    internal static Record16Slot123* IdentityPpPointer(Record16Slot123* value)
    {
        return value;
    }

    internal static Record16Slot122* IdentityPrPointer(Record16Slot122* value)
    {
        return value;
    }

    /// <summary>
    /// Reinterprets the vector data as its allocator view at the same address, which holds only if
    /// the allocator part sits at offset zero of the data.
    /// </summary>
    internal static IntervalAllocator* CastToAofPointer(IntervalVectorData* data)
    {
        return (IntervalAllocator*)data;
    }

    internal static StatsV6VectorStorage* CastToOhPointer(StatsV6VectorData* data)
    {
        return (StatsV6VectorStorage*)data;
    }

    internal static Block104Allocator* CastToOiPointer(StatsV6VectorData* data)
    {
        return (Block104Allocator*)data;
    }

    internal static StatsV4VectorStorage* CastToOjPointer(StatsV4VectorData* data)
    {
        return (StatsV4VectorStorage*)data;
    }

    internal static Block624Allocator* CastToOkPointer(StatsV4VectorData* data)
    {
        return (Block624Allocator*)data;
    }

    internal static StatsV6Allocator* CastToOlPointer(StatsV6AllocatorPair* pair)
    {
        return (StatsV6Allocator*)pair;
    }

    /// <summary>
    /// Returns the largest count AllocateStatsV6Block accepts; the pair argument is ignored.
    /// 256204778801521550 × 72 = 18446744073709551600, which still fits in a ulong, so count × 72
    /// cannot wrap for any count at or below this limit.
    /// </summary>
    internal static ulong GetOlMaxCount(StatsV6AllocatorPair* pair)
    {
        return 256204778801521550ul;
    }

    internal static StatsV4Allocator* CastToOnPointer(StatsV4AllocatorPair* pair)
    {
        return (StatsV4Allocator*)pair;
    }

    /// <summary>
    /// Largest count for 48-byte V4 records: 384307168202282325 × 48 = 18446744073709551600, the
    /// last product before ulong overflow. The pair argument is not read.
    /// </summary>
    internal static ulong GetOnMaxCount(StatsV4AllocatorPair* pair)
    {
        return 384307168202282325ul;
    }

    /// <summary>
    /// Releases nothing; a node block passed here stays allocated.
    /// </summary>
    internal static void ReleaseNodeBlock(NodeAllocator* allocator, NodeBlock* block)
    {
    }

    /// <summary>
    /// Reads the interval pointer stored in the holder's first pointer-sized field.
    /// </summary>
    internal static Stats2Interval* ReadIntervalPointer(IntervalHolder* holder)
    {
        return *(Stats2Interval**)holder;
    }

    /// <summary>
    /// Stores the node pointer as the sentinel link's only content, in the same way as
    /// InitNodeLink.
    /// </summary>
    internal static Record8Slot114* InitNodeSentinel(Record8Slot114* link, Record24Slot082* node, Record16Slot128* list)
    {
        *(Record24Slot082**)link = node;
        return link;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AreLinksEqual(Record8Slot060* link, Record8Slot060* other)
    {
        // Two links are equal when they hold the same node pointer, compared as raw 64-bit values;
        // the nodes themselves are never examined, so distinct nodes with equal contents compare
        // unequal.
        return *(long*)link == *(long*)other;
    }

    internal static long* GetLinkValueAddress(Record8Slot060* link)
    {
        // Follows the stored node pointer and returns the address 16 bytes past the node's start.
        // The link must hold a non-null node, because the pointer is dereferenced with no check.
        return (long*)(*(byte**)link + 16);
    }

    internal static Record8Slot111* InitNbNode(Record8Slot111* link, Record32Slot077* node, Record16Slot123* list)
    {
        *(Record32Slot077**)link = node;
        return link;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AreHeadLinksEqual(Record8Slot057* link, Record8Slot057* other)
    {
        // Raw 64-bit comparison of the stored node pointers, as in AreLinksEqual.
        return *(long*)link == *(long*)other;
    }

    internal static CStatsUserIdPair* GetUserIdPairPointer(Record8Slot057* link)
    {
        // Uses the same 16-byte offset into the node as GetLinkValueAddress, typed as the user-id
        // pair stored there.
        return (CStatsUserIdPair*)(*(byte**)link + 16);
    }

    internal static void ReleaseLinkPp(Record16Slot123* value)
    {
    }

    internal static AppUserNodeAllocator* CastToRfPointer(AppUserNodeAllocatorPair* pair)
    {
        return (AppUserNodeAllocator*)pair;
    }

    internal static Record8Slot110* InitNdNode(Record8Slot110* link, Record32Slot076* node, Record16Slot122* list)
    {
        *(Record32Slot076**)link = node;
        return link;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AreTailLinksEqual(Record8Slot056* link, Record8Slot056* other)
    {
        // Tail links compare by raw node pointer, like the other link comparisons.
        return *(long*)link == *(long*)other;
    }

    internal static CStatsAppIdPair* GetAppIdPairPointer(Record8Slot056* link)
    {
        // Returns the app-id pair found 16 bytes into the node the tail link points at; a null
        // link content is not guarded.
        return (CStatsAppIdPair*)(*(byte**)link + 16);
    }

    internal static void ReleasePr(Record16Slot122* value)
    {
    }

    internal static UserNodeAllocator* CastToRhPointer(UserNodeAllocatorPair* pair)
    {
        return (UserNodeAllocator*)pair;
    }

    internal static NLSTATS2_TRANSFER_DATA_NOTIME* PassThroughStats2Data(NLSTATS2_TRANSFER_DATA_NOTIME* value)
    {
        return value;
    }

    /// <summary>
    /// Frees one 104-byte block through sized delete; the allocator argument is unused.
    /// </summary>
    internal static void FreeIntervalBlock(Block104Allocator* allocator, Block104* block)
    {
        delete((void*)block, 104ul);
    }

    internal static void FreeStatsBlock(Block624Allocator* allocator, Block624* block)
    {
        // Frees one 624-byte block; the size passed to delete is fixed at a single record.
        delete((void*)block, 624ul);
    }

    /// <summary>
    /// Reads the count through the pointer and defers to AllocateStatsV6Block, which performs the
    /// overflow check and chooses between the aligned and plain allocation paths.
    /// </summary>
    internal static NLSTATS_TRANSFER_V6* AllocateStatsV6ForCount(StatsV6Allocator* allocator, ulong* count)
    {
        return AllocateStatsV6Block(allocator, *count);
    }

    internal static NLSTATS_TRANSFER_V6* DereferenceStatsV6Iterator(NLSTATS_TRANSFER_V6** iterator)
    {
        return *iterator;
    }

    internal static NLSTATS_TRANSFER_V6* IdentityStatsV6Pointer(NLSTATS_TRANSFER_V6* value)
    {
        return value;
    }

    /// <summary>
    /// Dereferences the count and hands off to AllocateStatsV4Block, where the 48-byte sizing and
    /// the overflow limit apply.
    /// </summary>
    internal static NLSTATS_TRANSFER_V4* AllocateStatsV4ForCount(StatsV4Allocator* allocator, ulong* count)
    {
        return AllocateStatsV4Block(allocator, *count);
    }

    internal static NLSTATS_TRANSFER_V4* DereferenceStatsV4Iterator(NLSTATS_TRANSFER_V4** iterator)
    {
        return *iterator;
    }

    internal static NLSTATS_TRANSFER_V4* IdentityStatsV4Pointer(NLSTATS_TRANSFER_V4* value)
    {
        return value;
    }

    internal static Stats2Interval** IdentityStats2IntervalPointerPointer(Stats2Interval** value)
    {
        return value;
    }

    internal static Stats2Interval* DereferenceStats2IntervalIterator(Stats2Interval** iterator)
    {
        return *iterator;
    }

    internal static Stats2Interval* DereferenceStats2IntervalPointer(Stats2Interval** value)
    {
        return *value;
    }

    internal static CStatsUserIdPair* IdentityUserIdPairPointer(CStatsUserIdPair* value)
    {
        return value;
    }

    internal static CStatsAppIdPair* IdentityAppIdPairPointer(CStatsAppIdPair* value)
    {
        return value;
    }

    internal static StatsV6VectorStorage* IdentityOhPointer(StatsV6VectorStorage* value)
    {
        return value;
    }

    internal static StatsV4VectorStorage* IdentityOjPointer(StatsV4VectorStorage* value)
    {
        return value;
    }

    /// <summary>
    /// Copies the pointer value only; the record it points to is not copied or touched.
    /// </summary>
    internal static void AssignPoPointer(Record32Slot077** target, Record32Slot077** source)
    {
        *target = *source;
    }

    /// <summary>
    /// Frees one 32-byte node; the allocator argument is not used and the size is fixed regardless
    /// of how many nodes were allocated together.
    /// </summary>
    internal static void FreeRfBlock(AppUserNodeAllocator* allocator, Record32Slot077* block)
    {
        delete((void*)block, 32ul);
    }

    internal static void AssignPqPointer(Record32Slot076** target, Record32Slot076** source)
    {
        *target = *source;
    }

    internal static void FreeRhBlock(UserNodeAllocator* allocator, Record32Slot076* block)
    {
        delete((void*)block, 32ul);
    }

    internal static IntervalAllocator* CastToAofFromAog(IntervalAllocatorBase* allocator)
    {
        return (IntervalAllocator*)allocator;
    }

    internal static IntervalAllocator* IdentityAofPointer(IntervalAllocator* allocator)
    {
        return allocator;
    }

    internal static Block104Allocator* CastToOiFromAov(Record16Slot025* holder)
    {
        return (Block104Allocator*)holder;
    }

    /// <summary>
    /// Overwrites the first pointer-sized field of data with what GetOiValue returns for the same
    /// memory viewed as a Block104Allocator. The call's argument is evaluated before the store, so
    /// the read sees the old contents.
    /// </summary>
    internal static void SetAnzFromOi(StatsV6VectorData* data)
    {
        *(void**)data = (void*)GetOiValue((Block104Allocator*)data);
    }

    internal static Block624Allocator* CastToOkFromAow(Record16Slot024* holder)
    {
        return (Block624Allocator*)holder;
    }

    /// <summary>
    /// V4 counterpart of SetAnzFromOi: the value obtained through the Block624Allocator view
    /// replaces the first pointer slot of the same data.
    /// </summary>
    internal static void SetAoaFromOk(StatsV4VectorData* data)
    {
        *(void**)data = (void*)GetOkValue((Block624Allocator*)data);
    }

    internal static StatsV6Allocator* CastToOlFromAom(StatsV6AllocatorHolder* holder)
    {
        return (StatsV6Allocator*)holder;
    }

    internal static ulong GetOlMaxCountFromInstance(StatsV6Allocator* allocator)
    {
        // Same V6 limit as GetOlMaxCount, reached through an allocator pointer instead of a pair;
        // the argument is ignored.
        return 256204778801521550ul;
    }

    internal static StatsV6Allocator* CastToOlFromAob(StatsV6AllocatorPair* pair)
    {
        return (StatsV6Allocator*)pair;
    }

    internal static StatsV6Allocator* IdentityOlPointer(StatsV6Allocator* allocator)
    {
        return allocator;
    }

    internal static StatsV4Allocator* CastToOnFromAoo(StatsV4AllocatorHolder* holder)
    {
        return (StatsV4Allocator*)holder;
    }

    internal static ulong GetOnMaxCountFromInstance(StatsV4Allocator* allocator)
    {
        return 384307168202282325ul;
    }

    internal static StatsV4Allocator* CastToOnFromAoc(StatsV4AllocatorPair* pair)
    {
        return (StatsV4Allocator*)pair;
    }

    internal static StatsV4Allocator* IdentityOnPointer(StatsV4Allocator* allocator)
    {
        return allocator;
    }

    internal static AppUserNodeAllocator* CastToRfFromRg(Record16Slot001* holder)
    {
        return (AppUserNodeAllocator*)holder;
    }

    /// <summary>
    /// Allocates count 32-byte nodes. The limit 576460752303423487 is 2^59 − 1, and × 32 it gives
    /// 18446744073709551584, the largest multiple of 32 that fits in a ulong, so the size below
    /// cannot wrap.
    /// </summary>
    internal static Record32Slot077* AllocateRfBlock(AppUserNodeAllocator* allocator, ulong count)
    {
        // A count above the limit goes to ThrowBadArrayNewLength instead of being allocated.
        if (count > 576460752303423487ul)
        {
            ThrowBadArrayNewLength();
        }
        ulong size = count * 32ul;
        // Zero bytes yields null without calling either allocator. For example, count 100 gives
        // 3200 bytes and goes to AllocateObject, while count 200 gives 6400 bytes and goes to
        // AllocateManuallyAligned.
        void* block = size == 0ul ? null : size >= 4096ul ? AllocateManuallyAligned(size) : AllocateObject(size);
        return (Record32Slot077*)block;
    }

    internal static AppUserNodeAllocator* IdentityRfPointer(AppUserNodeAllocator* allocator)
    {
        return allocator;
    }

    internal static ulong GetRfMaxCount(AppUserNodeAllocatorPair* pair)
    {
        return 576460752303423487ul;
    }

    internal static UserNodeAllocator* CastToRhFromRi(UserNodeAllocatorHolder* holder)
    {
        return (UserNodeAllocator*)holder;
    }

    /// <summary>
    /// Same sizing, limit and routing as AllocateRfBlock, for the other 32-byte node type.
    /// </summary>
    internal static Record32Slot076* AllocateRhBlock(UserNodeAllocator* allocator, ulong count)
    {
        if (count > 576460752303423487ul)
        {
            ThrowBadArrayNewLength();
        }
        ulong size = count * 32ul;
        void* block = size == 0ul ? null : size >= 4096ul ? AllocateManuallyAligned(size) : AllocateObject(size);
        return (Record32Slot076*)block;
    }

    internal static UserNodeAllocator* IdentityRhPointer(UserNodeAllocator* allocator)
    {
        return allocator;
    }

    /// <summary>
    /// The same 2^59 − 1 limit that AllocateRhBlock checks; the pair argument is not read.
    /// </summary>
    internal static ulong GetRhMaxCount(UserNodeAllocatorPair* pair)
    {
        return 576460752303423487ul;
    }

    /// <summary>
    /// Reads the count through the pointer and passes it to AllocateIntervalBlock, where the
    /// 30-byte sizing and the limit are applied.
    /// </summary>
    internal static NLSTATS2_TRANSFER_DATA_NOTIME* AllocateIntervalForCount(IntervalAllocator* allocator, ulong* count)
    {
        return AllocateIntervalBlock(allocator, *count);
    }

    internal static NLSTATS2_TRANSFER_DATA_NOTIME* IdentityIntervalPointer(NLSTATS2_TRANSFER_DATA_NOTIME* value)
    {
        return value;
    }

    internal static NLSTATS2_TRANSFER_DATA_NOTIME* DereferenceIntervalIterator(NLSTATS2_TRANSFER_DATA_NOTIME** iterator)
    {
        return *iterator;
    }

    /// <summary>
    /// Installs the new block pointer and returns the old one. Afterwards *value no longer refers
    /// to the old block, so the caller alone holds the returned pointer.
    /// </summary>
    internal static Block104* SwapAoqPointer(Block104** value, Block104** newValue)
    {
        Block104* previous = *value;
        *value = *newValue;
        return previous;
    }

    /// <summary>
    /// Sized delete of one 104-byte record; the allocator is not consulted.
    /// </summary>
    internal static void FreeOiBlock(Block104Allocator* allocator, Block104* block)
    {
        delete((void*)block, 104ul);
    }

    internal static void NoOpAoqPointerPointer(Block104** value)
    {
    }

    /// <summary>
    /// Swap for 624-byte block pointers; the old pointer is returned and the new one takes its
    /// place.
    /// </summary>
    internal static Block624* SwapAorPointer(Block624** value, Block624** newValue)
    {
        Block624* previous = *value;
        *value = *newValue;
        return previous;
    }

    /// <summary>
    /// Frees one 624-byte record through sized delete; the allocator argument is unused.
    /// </summary>
    internal static void FreeOkBlock(Block624Allocator* allocator, Block624* block)
    {
        delete((void*)block, 624ul);
    }

    internal static void NoOpAorPointerPointer(Block624** value)
    {
    }

    internal static NLSTATS_TRANSFER_V6* IdentityStatsV6Arg(NLSTATS_TRANSFER_V6* value)
    {
        return value;
    }

    internal static NLSTATS_TRANSFER_V6* IdentityStatsV6Ptr(NLSTATS_TRANSFER_V6* value)
    {
        return value;
    }

    internal static NLSTATS_TRANSFER_V6* DereferenceStatsV6Value(NLSTATS_TRANSFER_V6** value)
    {
        return *value;
    }

    internal static NLSTATS_TRANSFER_V4* IdentityStatsV4Arg(NLSTATS_TRANSFER_V4* value)
    {
        return value;
    }

    internal static NLSTATS_TRANSFER_V4* IdentityStatsV4Ptr(NLSTATS_TRANSFER_V4* value)
    {
        return value;
    }

    internal static NLSTATS_TRANSFER_V4* DereferenceStatsV4Value(NLSTATS_TRANSFER_V4** value)
    {
        return *value;
    }

    internal static Stats2Interval** IdentityStats2IntervalPtrPtr(Stats2Interval** value)
    {
        return value;
    }

    internal static CStatsUserIdPair* IdentityUserIdPairValue(CStatsUserIdPair* value)
    {
        return value;
    }

    internal static CStatsAppIdPair* IdentityAppIdPairValue(CStatsAppIdPair* value)
    {
        return value;
    }

    internal static Record32Slot077** IdentityPoPointerPointer(Record32Slot077** value)
    {
        return value;
    }

    internal static Record32Slot077** IdentityPoPointerPointerArg(Record32Slot077** value)
    {
        return value;
    }

    internal static void NoOpPoPointerPointer(Record32Slot077** value)
    {
    }

    internal static Record32Slot076** IdentityPqPointerPointer(Record32Slot076** value)
    {
        return value;
    }

    internal static Record32Slot076** IdentityPqPointerPointerArg(Record32Slot076** value)
    {
        return value;
    }

    internal static void NoOpPqPointerPointer(Record32Slot076** value)
    {
    }

    /// <summary>
    /// Copies the pointer stored at source into target; neither node is touched.
    /// </summary>
    internal static void AssignPqPointerPointer(Record32Slot076** target, Record32Slot076** source)
    {
        *target = *source;
    }

    /// <summary>
    /// Pointer-only assignment, as in AssignPqPointerPointer, for the other node type.
    /// </summary>
    internal static void AssignPoPointerPointer(Record32Slot077** target, Record32Slot077** source)
    {
        *target = *source;
    }

    internal static void NoOpApd(UnusedTagB* value)
    {
    }

    internal static void NoOpApc(UnusedTagA* value)
    {
    }

    /// <summary>
    /// Reinterprets the start of the list as its first uint element, which places the element data
    /// at offset zero of the list.
    /// </summary>
    internal static uint* CastToUintPointer(UintList* list)
    {
        return (uint*)list;
    }

    internal static void DestroyIntervalRangeAny(IntervalVectorData* data, NLSTATS2_TRANSFER_DATA_NOTIME* first, NLSTATS2_TRANSFER_DATA_NOTIME* last)
    {
    }

    /// <summary>
    /// Limit for 30-byte interval records: 614891469123651720 × 30 = 18446744073709551600, which
    /// still fits in a ulong. The data argument is ignored.
    /// </summary>
    internal static ulong GetAnyMaxCount(IntervalVectorData* data)
    {
        return 614891469123651720ul;
    }

    internal static StatsV6Allocator* CastToAolFromAom(StatsV6AllocatorHolder* holder)
    {
        return (StatsV6Allocator*)holder;
    }

    internal static void DestroyStatsV6RangeAob(StatsV6AllocatorPair* pair, NLSTATS_TRANSFER_V6* first, NLSTATS_TRANSFER_V6* last)
    {
    }

    /// <summary>
    /// Allocates count 72-byte V6 records. The 4096-byte threshold falls between 56 records, which
    /// give 4032 bytes and use AllocateObject, and 57 records, which give 4104 bytes and use
    /// AllocateManuallyAligned. Count 0 returns null.
    /// </summary>
    internal static NLSTATS_TRANSFER_V6* AllocateStatsV6Block(StatsV6Allocator* allocator, ulong count)
    {
        if (count > 256204778801521550ul)
        {
            ThrowBadArrayNewLength();
        }
        ulong size = count * 72ul;
        void* block = size == 0ul ? null : size >= 4096ul ? AllocateManuallyAligned(size) : AllocateObject(size);
        return (NLSTATS_TRANSFER_V6*)block;
    }

    internal static StatsV4Allocator* CastToOnFromAoo2(StatsV4AllocatorHolder* holder)
    {
        return (StatsV4Allocator*)holder;
    }

    internal static void DestroyStatsV4RangeAoc(StatsV4AllocatorPair* pair, NLSTATS_TRANSFER_V4* first, NLSTATS_TRANSFER_V4* last)
    {
    }

    /// <summary>
    /// Allocates count 48-byte V4 records. 85 records give 4080 bytes and use AllocateObject; 86
    /// records give 4128 bytes and switch to AllocateManuallyAligned. A count above the limit
    /// throws before any multiplication.
    /// </summary>
    internal static NLSTATS_TRANSFER_V4* AllocateStatsV4Block(StatsV4Allocator* allocator, ulong count)
    {
        if (count > 384307168202282325ul)
        {
            ThrowBadArrayNewLength();
        }
        ulong size = count * 48ul;
        void* block = size == 0ul ? null : size >= 4096ul ? AllocateManuallyAligned(size) : AllocateObject(size);
        return (NLSTATS_TRANSFER_V4*)block;
    }

    internal static ulong GetRfMaxCountFromInstance(AppUserNodeAllocator* allocator)
    {
        return 576460752303423487ul;
    }

    internal static AppUserNodeAllocator* CastToRfFromNc(AppUserNodeAllocatorPair* pair)
    {
        return (AppUserNodeAllocator*)pair;
    }

    internal static ulong GetRhMaxCountFromInstance(UserNodeAllocator* allocator)
    {
        return 576460752303423487ul;
    }

    internal static UserNodeAllocator* CastToRhFromNe(UserNodeAllocatorPair* pair)
    {
        return (UserNodeAllocator*)pair;
    }

    internal static NLSTATS2_TRANSFER_DATA_NOTIME* IdentityIntervalValue(NLSTATS2_TRANSFER_DATA_NOTIME* value)
    {
        return value;
    }

    internal static NLSTATS2_TRANSFER_DATA_NOTIME* IdentityIntervalArg(NLSTATS2_TRANSFER_DATA_NOTIME* value)
    {
        return value;
    }

    internal static NLSTATS2_TRANSFER_DATA_NOTIME* DereferenceIntervalValuePointer(NLSTATS2_TRANSFER_DATA_NOTIME** value)
    {
        return *value;
    }

    internal static ProxyObjectA* IdentityApiPointer(ProxyObjectA* value)
    {
        return value;
    }

    internal static void NoOpApi(Block104Allocator* allocator, ProxyObjectA* value)
    {
    }

    internal static ProxyObjectB* IdentityApjPointer(ProxyObjectB* value)
    {
        return value;
    }

    internal static void NoOpApj(Block624Allocator* allocator, ProxyObjectB* value)
    {
    }

    internal static NLSTATS_TRANSFER_V6** IdentityStatsV6PointerPointer(NLSTATS_TRANSFER_V6** value)
    {
        return value;
    }

    internal static NLSTATS_TRANSFER_V6* IdentityStatsV6Arg2(NLSTATS_TRANSFER_V6* value)
    {
        return value;
    }

    internal static NLSTATS_TRANSFER_V6* IdentityStatsV6Val(NLSTATS_TRANSFER_V6* value)
    {
        return value;
    }

    internal static NLSTATS_TRANSFER_V4** IdentityStatsV4PointerPointer(NLSTATS_TRANSFER_V4** value)
    {
        return value;
    }

    internal static NLSTATS_TRANSFER_V4* IdentityStatsV4Arg2(NLSTATS_TRANSFER_V4* value)
    {
        return value;
    }

    internal static NLSTATS_TRANSFER_V4* IdentityStatsV4Val(NLSTATS_TRANSFER_V4* value)
    {
        return value;
    }

    internal static Record32Slot076** IdentityPqPointerArg(Record32Slot076** value)
    {
        return value;
    }

    internal static Record32Slot077** IdentityPoPointerArg(Record32Slot077** value)
    {
        return value;
    }

    internal static void AssignAoqPointerPointer(Block104** target, Block104** source)
    {
        *target = *source;
    }

    internal static void AssignAorPointerPointer(Block624** target, Block624** source)
    {
        *target = *source;
    }

    internal static void NoOpAph(UnusedTagC* value)
    {
    }

    internal static ulong GetAofMaxCount(IntervalAllocator* allocator)
    {
        return 614891469123651720ul;
    }

    internal static IntervalAllocator* CastToAofFromAny(IntervalVectorData* data)
    {
        return (IntervalAllocator*)data;
    }

    /// <summary>
    /// Allocates count 30-byte interval records. 136 records give 4080 bytes on the plain path, 137
    /// give 4110 bytes on the aligned path, and count 0 returns null.
    /// </summary>
    internal static NLSTATS2_TRANSFER_DATA_NOTIME* AllocateIntervalBlock(IntervalAllocator* allocator, ulong count)
    {
        if (count > 614891469123651720ul)
        {
            ThrowBadArrayNewLength();
        }
        ulong size = count * 30ul;
        void* block = size == 0ul ? null : size >= 4096ul ? AllocateManuallyAligned(size) : AllocateObject(size);
        return (NLSTATS2_TRANSFER_DATA_NOTIME*)block;
    }

    /// <summary>
    /// 104-byte blocks with the limit 177372539170284150; × 104 that is 18446744073709551600, still
    /// within a ulong. 39 blocks give 4056 bytes through AllocateObject, and 40 give 4160 bytes
    /// through AllocateManuallyAligned.
    /// </summary>
    internal static Block104* AllocateAoqBlock(Block104Allocator* allocator, ulong count)
    {
        if (count > 177372539170284150ul)
        {
            ThrowBadArrayNewLength();
        }
        ulong size = count * 104ul;
        void* block = size == 0ul ? null : size >= 4096ul ? AllocateManuallyAligned(size) : AllocateObject(size);
        return (Block104*)block;
    }

    internal static Block104Allocator* IdentityOiPointer(Block104Allocator* allocator)
    {
        return allocator;
    }

    /// <summary>
    /// 624-byte blocks with the limit 29562089861714025; × 624 that is 18446744073709551600. 6
    /// blocks give 3744 bytes on the plain path, and 7 blocks give 4368 bytes on the aligned path.
    /// </summary>
    internal static Block624* AllocateAorBlock(Block624Allocator* allocator, ulong count)
    {
        if (count > 29562089861714025ul)
        {
            ThrowBadArrayNewLength();
        }
        ulong size = count * 624ul;
        void* block = size == 0ul ? null : size >= 4096ul ? AllocateManuallyAligned(size) : AllocateObject(size);
        return (Block624*)block;
    }

    internal static Block624Allocator* IdentityOkPointer(Block624Allocator* allocator)
    {
        return allocator;
    }

    internal static AppUserNodeAllocator* CastToRfFromRg2(Record16Slot001* holder)
    {
        return (AppUserNodeAllocator*)holder;
    }

    internal static UserNodeAllocator* CastToRhFromRi2(UserNodeAllocatorHolder* holder)
    {
        return (UserNodeAllocator*)holder;
    }

    internal static NLSTATS2_TRANSFER_DATA_NOTIME** IdentityIntervalPointerPointer(NLSTATS2_TRANSFER_DATA_NOTIME** value)
    {
        return value;
    }

    internal static NLSTATS2_TRANSFER_DATA_NOTIME* IdentityIntervalArg2(NLSTATS2_TRANSFER_DATA_NOTIME* value)
    {
        return value;
    }

    internal static Block104** IdentityAoqPointerPointer(Block104** value)
    {
        return value;
    }

    internal static Block104** IdentityAoqPointerArg(Block104** value)
    {
        return value;
    }

    internal static Block624** IdentityAorPointerPointer(Block624** value)
    {
        return value;
    }

    internal static Block624** IdentityAorPointerArg(Block624** value)
    {
        return value;
    }

    /// <summary>
    /// Returns a byte size rather than a count: after the same overflow check as
    /// AllocateIntervalBlock it multiplies by 30, so count 10 yields 300.
    /// </summary>
    internal static ulong GetIntervalMaxCount(ulong count)
    {
        if (count > 614891469123651720ul)
        {
            ThrowBadArrayNewLength();
        }
        return count * 30ul;
    }

    /// <summary>
    /// Byte size for count 104-byte records after the overflow check; count 3 yields 312.
    /// </summary>
    internal static ulong GetAoqMaxCount(ulong count)
    {
        if (count > 177372539170284150ul)
        {
            ThrowBadArrayNewLength();
        }
        return count * 104ul;
    }

    /// <summary>
    /// Byte size for count 624-byte records; count 2 yields 1248, and any count above the limit
    /// throws.
    /// </summary>
    internal static ulong GetAorMaxCount(ulong count)
    {
        if (count > 29562089861714025ul)
        {
            ThrowBadArrayNewLength();
        }
        return count * 624ul;
    }

    internal static IntervalAllocator* CastToAofFromAog2(IntervalAllocatorBase* allocator)
    {
        return (IntervalAllocator*)allocator;
    }

    /// <summary>
    /// Thin wrapper over the wide-character Win32 call; following the Win32 convention, a nonzero
    /// result means success.
    /// </summary>
    internal static int SetCurrentDirectory(char* lpPathName)
    {
        return SetCurrentDirectoryW(lpPathName);
    }

    internal static int DeleteFile(char* lpFileName)
    {
        return DeleteFileW(lpFileName);
    }

    /// <summary>
    /// Passes bFailIfExists straight through; with a nonzero value, Win32 fails the copy when the
    /// destination already exists.
    /// </summary>
    internal static int CopyFile(char* lpExistingFileName, char* lpNewFileName, int bFailIfExists)
    {
        return CopyFileW(lpExistingFileName, lpNewFileName, bFailIfExists);
    }

    /// <summary>
    /// Placement delete has nothing to release, because placement new obtained no memory.
    /// </summary>
    internal static void delete(void* pointer, void* place, CppImplementationDetails.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// Placement new returns the supplied address unchanged; size is ignored and no allocation
    /// happens.
    /// </summary>
    internal static void* NewPlacement(ulong size, void* place, CppImplementationDetails.__clr_placement_new_t tag)
    {
        return place;
    }

    internal static void* NewPlacement(ulong size, void* place, CrtPlacementDetails.__clr_placement_new_t tag)
    {
        return place;
    }

    internal static void delete(void* pointer, void* place, CrtPlacementDetails.__clr_placement_new_t tag)
    {
    }

    internal static ExceptionPtrValue* AssignApu(ExceptionPtrValue* target, ExceptionPtrValue* source)
    {
        return target;
    }

    /// <summary>
    /// Hands the exception_ptr's storage to __ExceptionPtrDestroy, which releases whatever
    /// exception it holds.
    /// </summary>
    internal static void DestroyExceptionPtr(exception_ptr* pointer)
    {
        __ExceptionPtrDestroy((void*)pointer);
    }

    /// <summary>
    /// Copies only the first pointer-sized field from source into target, and returns target so
    /// calls can be chained.
    /// </summary>
    internal static _Iterator_base12* AssignIteratorBase12(_Iterator_base12* target, _Iterator_base12* source)
    {
        *(void**)target = *(void**)source;
        return target;
    }

    internal static void CloseServiceHandleOf(SC_HANDLE__* handle)
    {
        CloseServiceHandle(handle);
    }

    internal static MapEntry* GetAcnFromAqo(MapIterator* iterator)
    {
        // The map entry begins 32 bytes into the node the iterator points at; the iterator must
        // not be null or at a sentinel without an entry.
        return (MapEntry*)(*(byte**)iterator + 32);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NotEqualAqp(MapConstIterator* iterator, MapConstIterator* other)
    {
        // Iterators differ when they hold different node pointers, which makes this the
        // end-of-range test for loops over the map.
        return *(long*)iterator != *(long*)other;
    }

    internal static MapIterator* CopyRpToAqo(MapIteratorSource* source, MapIterator* target)
    {
        *(void**)target = *(void**)source;
        return target;
    }

    /// <summary>
    /// Closes the handle only when one is held, then clears the field, so a second release, or
    /// ReleaseServiceHandleAlt called afterwards, does nothing.
    /// </summary>
    internal static void ReleaseServiceHandle(CoreLib.ServiceHandle* serviceHandle)
    {
        SC_HANDLE__* handle = *(SC_HANDLE__**)serviceHandle;
        if (handle != null)
        {
            CloseServiceHandle(handle);
            *(SC_HANDLE__**)serviceHandle = null;
        }
    }

    /// <summary>
    /// The iterator's only state is the node pointer; the tree argument is not stored.
    /// </summary>
    internal static MapIterator* InitAqoFromAac(MapIterator* iterator, MapNode* node, MapTree* tree)
    {
        *(MapNode**)iterator = node;
        return iterator;
    }

    internal static MapConstIterator* InitAqpFromAac(MapConstIterator* iterator, MapNode* node, MapTree* tree)
    {
        *(MapNode**)iterator = node;
        return iterator;
    }

    internal static MapEntry* IdentityAcnPointer(MapEntry* value)
    {
        return value;
    }

    internal static MapIteratorBase* InitArcFromAac(MapIteratorBase* iterator, MapNode* node, MapTree* tree)
    {
        *(MapNode**)iterator = node;
        return iterator;
    }

    internal static MapEntry* GetAcnFromAqoAlt(MapIterator* iterator)
    {
        return (MapEntry*)(*(byte**)iterator + 32);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AreAqpEqual(MapConstIterator* iterator, MapConstIterator* other)
    {
        return *(long*)iterator == *(long*)other;
    }

    /// <summary>
    /// Resets through the base-iterator view, which relies on the const iterator sharing its layout
    /// with that base at offset zero.
    /// </summary>
    internal static MapConstIterator* ResetAqp(MapConstIterator* iterator)
    {
        ResetArc((MapIteratorBase*)iterator);
        return iterator;
    }

    internal static void ReleaseServiceHandleAlt(CoreLib.ServiceHandle* serviceHandle)
    {
        SC_HANDLE__* handle = *(SC_HANDLE__**)serviceHandle;
        if (handle != null)
        {
            CloseServiceHandle(handle);
            *(SC_HANDLE__**)serviceHandle = null;
        }
    }

    internal static ErrorCode* AssignAgh(ErrorCode* target, ErrorCode* source)
    {
        return target;
    }

    internal static ErrorCategory* AssignRr(ErrorCategory* target, ErrorCategory* source)
    {
        return target;
    }

    internal static MapEntry* GetAcnFromAqp(MapConstIterator* iterator)
    {
        return (MapEntry*)(*(byte**)iterator + 32);
    }

    /// <summary>
    /// Sets the stored config pointer to null without freeing it, so it suits only a holder that
    /// owns nothing yet; any earlier pointer would be dropped.
    /// </summary>
    internal static ArrayList* ClearArl(ArrayList* holder)
    {
        *(_QUERY_SERVICE_CONFIGW**)holder = null;
        return holder;
    }

    /// <summary>
    /// Takes the pointer from other and clears other before freeing the holder's previous config.
    /// For a self-move, other is holder: moved is read, the field is cleared, previous reads null,
    /// and moved is stored back, so nothing is freed and the config survives.
    /// </summary>
    internal static ArrayList* MoveAssignArl(ArrayList* holder, ArrayList* other)
    {
        _QUERY_SERVICE_CONFIGW* moved = *(_QUERY_SERVICE_CONFIGW**)other;
        *(_QUERY_SERVICE_CONFIGW**)other = null;
        _QUERY_SERVICE_CONFIGW* previous = *(_QUERY_SERVICE_CONFIGW**)holder;
        *(_QUERY_SERVICE_CONFIGW**)holder = moved;
        if (previous != null)
        {
            delete((void*)previous, 64ul);
        }
        return holder;
    }

    /// <summary>
    /// A null char pointer gives a null string; otherwise the characters up to the terminating null
    /// are copied into a new managed string.
    /// </summary>
    internal static string ToStringFromCharPointer(char** source)
    {
        char* text = *source;
        return text == null ? null : new string(text);
    }

    internal static _QUERY_SERVICE_CONFIGW* GetQueryServiceConfigPointer(ArrayList* holder)
    {
        return *(_QUERY_SERVICE_CONFIGW**)holder;
    }

    /// <summary>
    /// Frees the 64-byte config when one is held; the holder field is left unchanged.
    /// </summary>
    internal static void ReleaseArl(ArrayList* holder)
    {
        _QUERY_SERVICE_CONFIGW* config = *(_QUERY_SERVICE_CONFIGW**)holder;
        if (config != null)
        {
            delete((void*)config, 64ul);
        }
    }

    internal static SC_HANDLE__** CastToScHandlePointer(CoreLib.ServiceHandle* serviceHandle)
    {
        return (SC_HANDLE__**)serviceHandle;
    }

    /// <summary>
    /// Takes ownership of the raw handle by storing it in the wrapper's first field, where the
    /// release helpers later find it.
    /// </summary>
    internal static CoreLib.ServiceHandle* InitAqqFromHandle(CoreLib.ServiceHandle* serviceHandle, SC_HANDLE__* handle)
    {
        *(SC_HANDLE__**)serviceHandle = handle;
        return serviceHandle;
    }

    /// <summary>
    /// Starts the pair with a null pointer; the tag argument only selects this overload.
    /// </summary>
    internal static Record8Slot032* InitArmZero(Record8Slot032* pair, _Zero_then_variadic_args_t tag)
    {
        *(void**)pair = null;
        return pair;
    }

    internal static ServiceConfigDeleter* IdentityArn(ServiceConfigDeleter* value)
    {
        return value;
    }

    internal static ServiceConfigDeleter* CastToArnFromArm(Record8Slot032* pair)
    {
        return (ServiceConfigDeleter*)pair;
    }

    /// <summary>
    /// Stores the new config before freeing the old one, so the holder never refers to freed memory
    /// between the two steps.
    /// </summary>
    internal static void ResetArlPointer(ArrayList* holder, _QUERY_SERVICE_CONFIGW* config)
    {
        _QUERY_SERVICE_CONFIGW* previous = *(_QUERY_SERVICE_CONFIGW**)holder;
        *(_QUERY_SERVICE_CONFIGW**)holder = config;
        if (previous != null)
        {
            delete((void*)previous, 64ul);
        }
    }

    /// <summary>
    /// Gives ownership back to the caller: the holder is cleared, so ReleaseArl and the reset
    /// helpers will no longer free this config.
    /// </summary>
    internal static _QUERY_SERVICE_CONFIGW* ReleaseArlPointer(ArrayList* holder)
    {
        _QUERY_SERVICE_CONFIGW* config = *(_QUERY_SERVICE_CONFIGW**)holder;
        *(_QUERY_SERVICE_CONFIGW**)holder = null;
        return config;
    }

    /// <summary>
    /// Frees the config as one 64-byte object; the deleter argument is not read.
    /// </summary>
    internal static void FreeArnPointer(ServiceConfigDeleter* deleter, _QUERY_SERVICE_CONFIGW* config)
    {
        delete((void*)config, 64ul);
    }

    internal static _QUERY_SERVICE_CONFIGW* SwapQueryServiceConfigPointer(_QUERY_SERVICE_CONFIGW** value, _QUERY_SERVICE_CONFIGW** newValue)
    {
        _QUERY_SERVICE_CONFIGW* previous = *value;
        *value = *newValue;
        return previous;
    }

    /// <summary>
    /// Same swap as SwapQueryServiceConfigPointer, except the new value is read through a void**
    /// and reinterpreted.
    /// </summary>
    internal static _QUERY_SERVICE_CONFIGW* SwapQueryServiceConfigVoidPointer(_QUERY_SERVICE_CONFIGW** value, void** newValue)
    {
        _QUERY_SERVICE_CONFIGW* previous = *value;
        *value = *(_QUERY_SERVICE_CONFIGW**)newValue;
        return previous;
    }

    /// <summary>
    /// Carries both the exception that first stopped the module load and the one raised while
    /// handling it, so neither is lost.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
    {
        throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadExceptionWithInner(string errorMessage, Exception innerException)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// Adds the handler to the module uninitializer's list, which makes registration the only step
    /// needed for the handler to run on unload.
    /// </summary>
    internal static void RegisterUnloadHandler(EventHandler handler)
    {
        CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        // Only the reason values 0 and 1 report managed code as unsafe; any other value, including
        // one not listed, returns true.
        switch (__scrt_native_dllmain_reason)
        {
            case 0:
            case 1:
                return false;
        }
        return true;
    }

    [SecuritySafeCritical]
    internal static int UnusedCookieCallback(void* cookie)
    {
        // The cookie is never read and the result is always 0.
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNativeStartupPending()
    {
        // Pending when domain init is required but not done, or when process init is required, not
        // done, and native startup is still uninitialized. For example, with process init
        // required, isProcessInitialized false and the state uninitialized, this returns true even
        // if the domain is initialized.
        return (IsDomainInitRequired() && !isDomainInitialized)
            || (IsProcessInitRequired() && !isProcessInitialized && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GetNativeInitialized()
    {
        return isNativeInitialized;
    }

    internal static void ResetHkt()
    {
        // Each Reset helper restores exactly one module-state field to its starting value and
        // leaves the others alone, so resetting several fields takes one call per field.
        retryCount = 0;
    }

    internal static void ResetHkk()
    {
        pendingCount = 0;
    }

    internal static void ResetHkv()
    {
        isCancelled = false;
    }

    internal static void ResetHkw()
    {
        currentProgress = CrtImplementationDetails.Progress.NotStarted;
    }

    internal static void ResetHkm()
    {
        primaryProgress = CrtImplementationDetails.Progress.NotStarted;
    }

    internal static void ResetHky()
    {
        lastProgress = CrtImplementationDetails.Progress.NotStarted;
    }

    internal static void ResetHko()
    {
        secondaryProgress = CrtImplementationDetails.Progress.NotStarted;
    }

    [SecuritySafeCritical]
    internal static void OnDefaultAppDomainInitFailed(CrtImplementationDetails.LanguageSupport* languageSupport)
    {
        // Records the failure message before calling InitializeDefaultDomain, so the load state
        // already holds it if that call throws.
        SetLoadFailureMessage((ModuleLoadState*)languageSupport, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        InitializeDefaultDomain();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void RegisterUnloadEventsFailed(CrtImplementationDetails.LanguageSupport* languageSupport)
    {
        // The message is set before the unload handler is registered, so a failure during
        // registration is reported with it.
        SetLoadFailureMessage((ModuleLoadState*)languageSupport, "The C++ module failed to load during registration for the unload events.\n");
        RegisterUnloadHandler(new EventHandler(OnDomainUnloadEvent));
    }

    [SecurityCritical]
    internal static void OnAppExit()
    {
        // Forwards to _app_exit_callback with no state changes of its own.
        _app_exit_callback();
    }

    [SecurityCritical]
    internal static int OnExitCallback(void* cookie)
    {
        // Runs the managed exit callback first, then marks the domain uninitialized, so
        // IsNativeStartupPending can report pending again for a domain that needs init.
        _exit_callback();
        isDomainInitialized = false;
        // Only when ownsNativeStartup is set does this run _cexit, put the startup state back to
        // uninitialized and drop the ownership flag; the flag is cleared so a repeated callback
        // skips this block.
        if (ownsNativeStartup)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            ownsNativeStartup = false;
        }
        // Cleared last, after any native teardown; together with an uninitialized startup state,
        // it lets IsNativeStartupPending report pending again when process init is required.
        isProcessInitialized = false;
        return 0;
    }
}
