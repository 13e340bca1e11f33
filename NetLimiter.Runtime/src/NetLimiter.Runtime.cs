/*
 * Managed support code for a statistics component that queries SQLite databases through native
 * code. NativeHelpers runs module start-up and shutdown: LoadModuleSafely raises the shared
 * counter hks, and CleanupAfterFailure and OnAppDomainExit lower it, calling mwr only when it
 * reaches zero. A message string travels through a GCHandle stored in a 64-bit slot. A
 * reference-counted sync object guards the exit-callback lists. The msclr.interop types copy
 * strings to native memory and free them on Dispose. Stats2QueryProcessor turns query result types
 * into bit flags and turns app filters into SQL condition strings.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using Runtime.Standard;
using NetLimiter;
using NetLimiter.Service;
using d;
using CoreLib;
using msclr;

internal partial class StatsToolsParamsCpp : IDisposable
{
    /// <summary>
    /// Raw UTF-16 pointers into native memory; nothing in this class allocates or frees them
    /// directly, so their lifetime is set by whoever fills the block.
    /// </summary>
    public unsafe char* altDbPath;
    public unsafe char* dbFilename;
    public unsafe char* altDbPathV6;
    public unsafe char* mergeApp;
    public long mergeAppId;
    public ValueType start;
    public ValueType end;
    public uint interval;
    public bool delCnnData;
    public bool delTrnData;
    public bool impIsNL4;
    public bool impCnns;
    public bool impTrans;
    public unsafe AppNameList* appList;
    public unsafe AppIdList* appIdList;
    public bool enableCmpr;
    public bool moveDBFile;
    public unsafe StatsBadRowsListInfoCpp* badRowsInfo;
    public StatsToolsAction action;

    /// <summary>
    /// Only the five import/delete flags are set explicitly; every other field keeps its default of
    /// zero, null or false.
    /// </summary>
    public StatsToolsParamsCpp()
    {
      this.delCnnData = false;
      this.delTrnData = false;
      this.impIsNL4 = false;
      this.impCnns = false;
      this.impTrans = false;
    }

    /// <summary>
    /// Only the explicit Dispose path (disposing true) calls nal; a call with disposing false
    /// releases nothing.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
        this.nal();
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
      // KeepAlive keeps this object reachable until Dispose(true) and SuppressFinalize have both
      // returned.
      GC.KeepAlive(this);
    }
}

internal partial class NativeHelpers
{
    [PrePrepareMethod]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void OnAppDomainExit(object sender, EventArgs e)
    {
      // Runs at most once: Interlocked.Exchange sets pendingCount to 1 and returns the old value,
      // so a second call sees 1 and leaves. It also returns early when retryCount is 0.
      if (NativeHelpers.retryCount == 0 || Interlocked.Exchange(ref NativeHelpers.pendingCount, 1) != 0)
        return;
      // The decrement result is captured before OnAppExit, so mwr runs only for the caller that
      // took hks to zero. For example, if two loads each raised hks to 2, only the second exit
      // reaches zero.
      bool flag = Interlocked.Decrement(ref NativeHelpers.hks) == 0;
      NativeHelpers.OnAppExit();
      if (!flag)
        return;
      NativeHelpers.mwr();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void CleanupAfterFailure(d.LanguageSupport* support, Exception innerException)
    {
      // Reverses the hks increment made in LoadModuleSafely; any exception thrown during this
      // cleanup is wrapped with the original load failure through ThrowNestedModuleLoadException.
      try
      {
        bool flag = Interlocked.Decrement(ref NativeHelpers.hks) == 0;
        NativeHelpers.OnAppExit();
        if (!flag)
          return;
        NativeHelpers.mwr();
      }
      catch (Exception ex)
      {
        NativeHelpers.ThrowNestedModuleLoadException(innerException, ex);
      }
      catch
      {
        NativeHelpers.ThrowNestedModuleLoadException(innerException, null);
      }
    }

    [SecurityCritical]
    internal static unsafe d.LanguageSupport* AllocateHandleSlot(d.LanguageSupport* support)
    {
      // The slot pointer is reinterpreted as a GcHandleSlot; AllocHandle writes a fresh handle
      // into its first 8 bytes, and FreeHandleSlot later frees it.
      NativeHelpers.AllocHandle((GcHandleSlot*) support);
      return support;
    }

    [SecurityCritical]
    internal static unsafe void FreeHandleSlot(d.LanguageSupport* support) => NativeHelpers.ReleaseHandle((GcHandleSlot*) support);

    [SecurityCritical]
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void LoadModuleSafely(d.LanguageSupport* support)
    {
      // flag records whether hks was actually incremented, so that on failure CleanupAfterFailure
      // decrements only what this call added.
      bool flag = false;
      RuntimeHelpers.PrepareConstrainedRegions();
      try
      {
        // The failure message is stored in the slot before any loading work, so the catch blocks
        // can read it back and throw it.
        NativeHelpers.SetHandleString((GcHandleSlot*) support, "The C++ module failed to load.\n");
        RuntimeHelpers.PrepareConstrainedRegions();
        // The empty try with a finally inside a constrained region makes the increment and the
        // flag assignment run together, without being split by an asynchronous exception.
        try
        {
        }
        finally
        {
          Interlocked.Increment(ref NativeHelpers.hks);
          flag = true;
        }
        NativeHelpers.mwo(support);
      }
      catch (Exception ex)
      {
        if (flag)
          NativeHelpers.CleanupAfterFailure(support, ex);
        // The message thrown is whatever string the slot holds at this point, wrapped around the
        // caught exception.
        NativeHelpers.ThrowModuleLoadExceptionWithInner(NativeHelpers.GetHandleString((GcHandleSlot*) support), ex);
      }
      catch
      {
        if (flag)
          NativeHelpers.CleanupAfterFailure(support, null);
        NativeHelpers.ThrowModuleLoadExceptionWithInner(NativeHelpers.GetHandleString((GcHandleSlot*) support), null);
      }
    }

    [SecuritySafeCritical]
    internal static unsafe string GetHandleString(GcHandleSlot* slot)
    {
      // The slot holds a GCHandle as a 64-bit integer; it is turned back into a handle and its
      // target is cast to string, so the slot must have been filled by AllocHandle.
      IntPtr handlePtr = new IntPtr(*(long*) slot);
      GCHandle gcHandle = (GCHandle) handlePtr;
      return (string) gcHandle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe GcHandleSlot* SetHandleString(GcHandleSlot* slot, string t)
    {
      IntPtr handlePtr = new IntPtr(*(long*) slot);
      GCHandle gcHandle = (GCHandle) handlePtr;
      // Replaces the handle's target in place; the handle itself and the slot value stay the same.
      gcHandle.Target = t;
      return slot;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void ReleaseHandle(GcHandleSlot* slot)
    {
      IntPtr handlePtr = new IntPtr(*(long*) slot);
      GCHandle gcHandle = (GCHandle) handlePtr;
      // Frees the handle and then zeroes the slot, so the slot no longer holds the freed handle
      // value.
      gcHandle.Free();
      *(long*) slot = 0L;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe GcHandleSlot* AllocHandle(GcHandleSlot* slot)
    {
      // A normal handle with a null target is allocated, ready for SetHandleString to fill.
      IntPtr handlePtr = (IntPtr) GCHandle.Alloc(null);
      *(long*) slot = (long) handlePtr.ToPointer();
      return slot;
    }

    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void __ehvec_dtor(
      void* ptr,
      ulong size,
      int count,
      delegate*<void*, void> destructor)
    {
      // Widens the int count to ulong and forwards to the overload that takes an element size and
      // count.
      NativeHelpers.__ehvec_dtor(ptr, size, (ulong) count, destructor);
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe ValueType GetHandleTarget()
    {
      // Returns the boxed GCHandle for heapHandle, or null when no handle pointer is set.
      if (NativeHelpers.heapHandle != null)
      {
        IntPtr handlePtr = new IntPtr(NativeHelpers.heapHandle);
        return GCHandle.FromIntPtr(handlePtr);
      }
      return null;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void ResetHandleValue(object value)
    {
      // Clears heapHandle before passing the new value on to mxe.
      NativeHelpers.heapHandle = null;
      NativeHelpers.mxe(value);
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasSyncObject() => NativeHelpers.mxf() != null;

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void EnsureSyncObject()
    {
      // Reference counting: the first caller, when no sync object exists, creates one and resets
      // the count to 0. Each call then adds one, so after three calls heapFlags is 3.
      if (!NativeHelpers.HasSyncObject())
      {
        NativeHelpers.ResetHandleValue(new object());
        NativeHelpers.heapFlags = 0;
      }
      ++NativeHelpers.heapFlags;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ReleaseSyncObject()
    {
      // mxg runs only when the count drops back to zero, so each EnsureSyncObject call must be
      // matched by exactly one release.
      --NativeHelpers.heapFlags;
      if (NativeHelpers.heapFlags != 0)
        return;
      NativeHelpers.mxg();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void EnterLock() => Monitor.Enter(NativeHelpers.mxf());

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ExitLock() => Monitor.Exit(NativeHelpers.mxf());

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
      // Returns true only when a sync object existed and the lock was taken, and the caller then
      // owes a matching TryExitLock.
      bool flag = false;
      if (NativeHelpers.HasSyncObject())
      {
        NativeHelpers.EnterLock();
        flag = true;
      }
      return flag;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
      bool flag = false;
      if (NativeHelpers.HasSyncObject())
      {
        NativeHelpers.ExitLock();
        flag = true;
      }
      return flag;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitSyncObject()
    {
      // Adds a reference and then reports whether a sync object is now present; the reference is
      // added even if the answer is false.
      NativeHelpers.EnsureSyncObject();
      return NativeHelpers.HasSyncObject();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ReleaseSyncRef() => NativeHelpers.ReleaseSyncObject();

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe int _initatexit_m()
    {
      int num = 0;
      if (NativeHelpers.InitSyncObject())
      {
        // 256 bytes hold 32 entries of 8 bytes each, matching the capacity 32 stored in hmz; hmy
        // and hnc start at the same encoded pointer.
        IntPtr source = Marshal.AllocHGlobal(256);
        NativeHelpers.hmy = (delegate*<void>*) NativeHelpers.EncodePointer(source.ToPointer());
        NativeHelpers.hnc = NativeHelpers.hmy;
        NativeHelpers.hmz = 32UL;
        // Returns 1 only when the sync object was available and the buffer set up, and 0
        // otherwise.
        num = 1;
      }
      return num;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe int _initatexit_app_domain()
    {
      if (NativeHelpers.InitSyncObject())
      {
        IntPtr source = Marshal.AllocHGlobal(256);
        // Same set-up as _initatexit_m but for the app-domain list: begin and end start equal, so
        // the list holds no entries and has room for 32.
        NativeHelpers.__onexitbegin_app_domain = (delegate*<void>*) NativeHelpers.EncodePointer(source.ToPointer());
        NativeHelpers.__onexitend_app_domain = NativeHelpers.__onexitbegin_app_domain;
        NativeHelpers.__exit_list_size_app_domain = 32UL;
      }
      // Returns 1 even when the sync object could not be set up and no buffer was allocated.
      return 1;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle() => typeof (ThisModule).Module.ModuleHandle;

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
      // The pointer value is treated as a metadata token, truncated to 32 bits, and resolved in
      // this module; the resolved method's native entry point is returned.
      RuntimeMethodHandle methodHandle = NativeHelpers.GetThisModuleHandle().ResolveMethodHandle((int) (IntPtr) (void*) methodToken);
      IntPtr functionPointer = methodHandle.GetFunctionPointer();
      return (delegate*<void*>) functionPointer.ToPointer();
    }
}

namespace vc.cppcli.attributes.z
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string name)
        {
        }
    }
}

namespace vc.cppcli.modopts
{
    internal class IsChar16_t
    {
        public IsChar16_t()
        {
        }
    }

    internal class IsChar32_t
    {
        public IsChar32_t()
        {
        }
    }

    internal class ThisPointer
    {
        public ThisPointer()
        {
        }
    }
}

namespace msclr
{
    internal struct _detail_class
    {
        /// <summary>
        /// The two values are told apart by null versus non-null: _safe_true refers to a static
        /// string instance, _safe_false is null.
        /// </summary>
        public static string _safe_true = _detail_class.dummy_struct.dummy_string;
        public static string _safe_false = null;

        public struct dummy_struct
        {
            public static readonly string dummy_string = "";
        }
    }
}

namespace msclr.interop
{
    internal class context_node_base
    {
        public context_node_base()
        {
        }

        public static bool _Needs_Context = true;
    }

    internal class NativeBufferHandle : context_node_base, IDisposable
    {
        private unsafe sbyte* _ptr;

        private unsafe void ReleaseBuffer()
        {
            // Frees _ptr through myz; nothing here sets _ptr, so it must be assigned by other
            // members of the class.
            NativeHelpers.myz((void*) this._ptr);
            GC.KeepAlive(this);
        }

        private unsafe void FinalizeBuffer()
        {
            NativeHelpers.myz((void*) this._ptr);
            GC.KeepAlive(this);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches free the same buffer through myz; only the route differs.
            if (disposing)
            {
                NativeHelpers.myz((void*) this._ptr);
                GC.KeepAlive(this);
            }
            else
            {
                this.FinalizeBuffer();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    internal class UnmanagedUnicodeString : context_node_base, IDisposable
    {
        private IntPtr _ip;

        public unsafe UnmanagedUnicodeString(char** _to_object, string _from_object)
        {
            // Copies the managed string into unmanaged memory as UTF-16 and writes its address
            // into the caller's char* location. A null string yields IntPtr.Zero, which FreeString
            // then skips.
            this._ip = Marshal.StringToHGlobalUni(_from_object);
            *(long*) _to_object = (long) this._ip.ToPointer();
            GC.KeepAlive(this);
        }

        private void ReleaseString()
        {
            this.FreeString();
        }

        private void FreeString()
        {
            IntPtr ip = this._ip;
            // Frees only a non-zero pointer; _ip is not cleared afterward.
            if (ip != IntPtr.Zero)
                Marshal.FreeHGlobal(ip);
            GC.KeepAlive(this);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.FreeString();
            }
            else
            {
                this.FreeString();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    internal class marshal_context : IDisposable
    {
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        private void DisposeAll()
        {
            // Disposes entries in insertion order; entries that are not IDisposable are skipped
            // without error.
            LinkedList<object>.Enumerator enumerator = this._clean_up_list.GetEnumerator();
            while (enumerator.MoveNext())
            {
                IDisposable disposable = enumerator.Current as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
            GC.KeepAlive(this);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Cleanup of the list runs only on explicit Dispose; with disposing false nothing is
            // released.
            if (disposing)
            {
                this.DisposeAll();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        public class ScopeMarkerOne
        {
            public ScopeMarkerOne()
            {
            }
        }

        public class ScopeMarkerTwo
        {
            public ScopeMarkerTwo()
            {
            }
        }
    }
}

namespace CoreLib
{
    internal class ClrException : Exception
    {
        public ClrException(string msg) : base(msg)
        {
        }
    }
}

internal partial class StatsCnnDictKeyEqualityComparer : IEqualityComparer<StatsCnnDictKey>
{
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool Equals(StatsCnnDictKey k1, StatsCnnDictKey k2)
    {
      // Equality is delegated entirely to StatsCnnDictKey.Equals.
      bool flag = k1.Equals(k2);
      GC.KeepAlive(this);
      return flag;
    }
}

[NativeCppClass]
[CLSCompliant(false)]
public struct Stats2Helper
{
    /// <summary>
    /// Pairs database info with the error from the operation that produced it, so callers get both
    /// from one return value.
    /// </summary>
    public class Stat2DBInfoWithError
    {
        public Stats2DbInfo Info;
        public Stats2Error Error;
    }

    /// <summary>
    /// Row counts for connections, transfer blobs and transfers, returned together with any error.
    /// </summary>
    public class Stat2DBCountWithError
    {
        public ulong CnnsCount;
        public ulong TrnsBlobCount;
        public ulong TrnsCount;
        public Stats2Error Error;
    }
}

internal partial class Stats2QueryProcessor : IDisposable
{
    /// <summary>
    /// Native handles and lookup tables owned by this processor; the shown Dispose paths release
    /// them through CleanUnmanaged.
    /// </summary>
    private unsafe Stats2Reader* m_pReader;
    private Stats2Query m_query;
    private unsafe sqlite3* m_pDbHnd;
    private unsafe DbPathString* m_pDbFile;
    private unsafe DbPathString* m_pDbPath;
    private unsafe AppIpPortTable* m_pAppIpPortLU;
    private unsafe PortLookupTable* m_pPortLU;
    private unsafe PortLookupTable* m_pUserLU;
    private unsafe AppLookupTable* m_pAppLU;
    private unsafe ParseIntervalList* m_pParseIntervals;
    /// <summary>
    /// Flags are built by InitResults: APP 1, APP_IP_PORT 2, PORT 4, USER 8, RAW_DATA 16,
    /// TRAFFIC_CHART 32, SPEED_CHART 64.
    /// </summary>
    private ushort m_CurrentInterval;
    private unsafe CStats2Error* m_pError;
    private bool Initialized;
    public ulong ProcessedRows;
    public ulong ReadRows;
    public uint LastProcessTime;
    public Stats2Results m_results;
    public ushort m_resultFlags;
    public unsafe Stats2FiltersInternal* m_pFilters;
    public bool AppFilters;
    public bool IpFilters;
    public bool PortFilters;
    public bool UserFilters;
    public List<AppInfo> m_appList;

    private unsafe void CloseDB()
    {
      // Closes the SQLite connection only when a handle exists; m_pDbHnd keeps its old value
      // afterward.
      sqlite3* pdbHnd = this.m_pDbHnd;
      if (pdbHnd != null)
        NativeHelpers.sqlite3_close(pdbHnd);
      GC.KeepAlive(this);
    }

    public unsafe CStats2Error* GetError() => this.m_pError;

    private void DestroyInstance() => this.CleanUnmanaged();

    private void FinalizeInstance() => this.CleanUnmanaged();

    public void InitResults()
    {
      Stats2Query query = this.m_query;
      // When the query or its ResultTypes is null, the method returns with m_resultFlags left as
      // it was, not reset to zero.
      if ((object) query == null || query.ResultTypes == null)
        return;
      this.m_resultFlags = 0;
      using (List<StatsQueryResultType>.Enumerator enumerator = query.ResultTypes.GetEnumerator())
      {
        // An empty ResultTypes list leaves the flags at zero.
        if (!enumerator.MoveNext())
          return;
        do
        {
          // Each result type ORs in its bit, and repeats change nothing. For example [APP, PORT,
          // SPEED_CHART] gives 1|4|64 = 69. The transfer-time, total and average speed charts add
          // no bit.
          switch (enumerator.Current)
          {
            case StatsQueryResultType.APP:
              this.m_resultFlags = (ushort) ((uint) this.m_resultFlags | 1U);
              continue;
            case StatsQueryResultType.APP_IP_PORT:
              this.m_resultFlags = (ushort) ((uint) this.m_resultFlags | 2U);
              continue;
            case StatsQueryResultType.PORT:
              this.m_resultFlags = (ushort) ((uint) this.m_resultFlags | 4U);
              continue;
            case StatsQueryResultType.USER:
              this.m_resultFlags = (ushort) ((uint) this.m_resultFlags | 8U);
              continue;
            case StatsQueryResultType.RAW_DATA:
              this.m_resultFlags = (ushort) ((uint) this.m_resultFlags | 16U);
              continue;
            case StatsQueryResultType.TRANFER_TIME_CHART:
              continue;
            case StatsQueryResultType.SPEED_CHART:
              this.m_resultFlags = (ushort) ((uint) this.m_resultFlags | 64U);
              continue;
            case StatsQueryResultType.SPEED_CHART_TOTAL:
              continue;
            case StatsQueryResultType.SPEED_CHART_AVERAGE:
              continue;
            case StatsQueryResultType.TRAFFIC_CHART:
              this.m_resultFlags = (ushort) ((uint) this.m_resultFlags | 32U);
              continue;
            default:
              continue;
          }
        }
        while (enumerator.MoveNext());
      }
    }

    public string CreateSqlCondForSid(
      Sid sid,
      string colName,
      [MarshalAs(UnmanagedType.U1)] bool IsMatch,
      [MarshalAs(UnmanagedType.U1)] bool IsFrag)
    {
      if (sid != (Sid) null)
      {
        // IsFrag selects LIKE / NOT LIKE, otherwise = / !=. Single quotes in the SID text are
        // doubled so the value stays inside its SQL quotes; a null sid returns null, which
        // AddSqlCond skips.
        string sqlCondForSid = colName + (IsFrag ? (IsMatch ? " LIKE " : " NOT LIKE ") : (IsMatch ? "=" : "!=")) + "'" + sid.ToString().Replace("'", "''") + "'";
        GC.KeepAlive(this);
        return sqlCondForSid;
      }
      GC.KeepAlive(this);
      return null;
    }

    public string AddSqlCond(string ffValCond, string newCond, string oper)
    {
      // A null new condition leaves the chain unchanged. The first non-null one opens a
      // parenthesis, and later ones are joined with the operator. For example null, then "A", then
      // "B" with "OR" gives "(A OR B".
      if (newCond == null)
      {
        GC.KeepAlive(this);
        return ffValCond;
      }
      string text = ffValCond == null ? "(" : ffValCond + " " + oper + " ";
      string str = text + newCond;
      GC.KeepAlive(this);
      return str;
    }

    public string CloseSqlCond(string ffValCond)
    {
      // Adds the closing parenthesis; a null chain, meaning nothing was added, stays null.
      if (ffValCond != null)
      {
        string str = ffValCond + ")";
        GC.KeepAlive(this);
        return str;
      }
      GC.KeepAlive(this);
      return null;
    }

    public string CreateSqlCondForPath(
      string path,
      string colName,
      [MarshalAs(UnmanagedType.U1)] bool IsMatch,
      [MarshalAs(UnmanagedType.U1)] bool IsFrag)
    {
      // The literal "null-path" is handled like null and produces no condition.
      if (path != null && path != "null-path")
      {
        string str = path.ToLower();
        string text = IsMatch ? "=" : "!=";
        // The path is lowercased, and any * or ? switches to LIKE with % and _ wildcards. For
        // example "C:\Tools\*.exe" with IsMatch false gives "Path NOT LIKE 'c:\tools\%.exe'".
        if (-1 < str.IndexOf('*') || -1 < str.IndexOf('?'))
        {
          str = str.Replace('*', '%');
          str = str.Replace('?', '_');
          text = IsMatch ? " LIKE " : " NOT LIKE ";
        }
        string sqlCondForPath = colName + text + "'" + str.Replace("'", "''") + "'";
        GC.KeepAlive(this);
        return sqlCondForPath;
      }
      GC.KeepAlive(this);
      return null;
    }

    public string CreateSqlCondForAppId(AppId appid, [MarshalAs(UnmanagedType.U1)] bool match)
    {
      string ffValCond = null;
      // A matching filter joins Path and Sid with AND, and an excluding one with OR. For example,
      // Path "C:\a.exe" with a null Sid and match true gives "(Path='c:\a.exe')". When both parts
      // are null the result is null.
      return this.CloseSqlCond(this.AddSqlCond(this.AddSqlCond(ffValCond, this.CreateSqlCondForPath(appid.Path, "Path", match, false), match ? "AND" : "OR"), this.CreateSqlCondForSid(appid.Sid, "Sid", match, false), match ? "AND" : "OR"));
    }

    public unsafe void ResetIpPortUserData()
    {
      // Native lookup tables are cleared only when they exist, then the four managed result
      // collections are emptied; m_results must be non-null.
      AppIpPortTable* ipPortLuPtr = this.m_pAppIpPortLU;
      if (ipPortLuPtr != null)
        NativeHelpers.hub((IpLookupTable*) ipPortLuPtr);
      PortLookupTable* userLuPtr = this.m_pUserLU;
      if (userLuPtr != null)
        NativeHelpers.htv((LookupTable*) userLuPtr);
      PortLookupTable* portLuPtr = this.m_pPortLU;
      if (portLuPtr != null)
        NativeHelpers.htv((LookupTable*) portLuPtr);
      this.m_results.AppIpPorts.Clear();
      this.m_results.Users.Clear();
      this.m_results.Ports.Clear();
      this.m_results.IpLookUpTable.Clear();
      GC.KeepAlive(this);
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      // Both branches call CleanUnmanaged, so explicit disposal and a call with disposing false
      // release the same resources.
      if (disposing)
      {
        this.CleanUnmanaged();
      }
      else
      {
        this.CleanUnmanaged();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
}
