/*
 * Tracks one node's byte totals and transfer rates per direction, index 0 for inbound and 1 for
 * outbound, and turns each new data sample into change flags on a shared event-args object. The
 * outer Update initialises the args and runs the per-direction Update for both directions. An
 * unchanged total moves the node into a timeout state and later zeroes its rate. A changed total
 * copies in the new values and clears the timeout.
 */
using System;

using NLInterop;
using System.Runtime.ExceptionServices;

namespace NetLimiter.Service
{
  public abstract class NLNode
  {
    /// <summary>
    /// Each flag table is indexed by direction, so entry 0 is the inbound flag and entry 1 the
    /// outbound one.
    /// </summary>
    static NLNodeChangeFlags[] _flagsTotalChanged = new NLNodeChangeFlags[] { NLNodeChangeFlags.TotalInChanged, NLNodeChangeFlags.TotalOutChanged };
    static NLNodeChangeFlags[] _flagsRateChanged = new NLNodeChangeFlags[] { NLNodeChangeFlags.RateInChanged, NLNodeChangeFlags.RateOutChanged };
    static NLNodeChangeFlags[] _flagsTotalTimeoutChanged = new NLNodeChangeFlags[] { NLNodeChangeFlags.TotalInTimeout, NLNodeChangeFlags.TotalOutTimeout };
    static NLNodeFlags[] _flagsTotalTimeout = new NLNodeFlags[] { NLNodeFlags.TotalInTimeout, NLNodeFlags.TotalOutTimeout };
    /// <summary>
    /// Starts at -1, so before any change is seen the elapsed time works out to the service time in
    /// seconds plus one.
    /// </summary>
    int[] _updTickTime = new int[] { -1, -1 };
    NLFlowValue<uint> _rate = new NLFlowValue<uint>();
    NLFlowValue<ulong> _total = new NLFlowValue<ulong>();
    NLNodeFlags _flags;

    public ulong Id { get; private set; }
    /// <summary>
    /// A node without a parent reports 0.
    /// </summary>
    public ulong ParentId { get { return Parent == null ? 0 : Parent.Id; } }
    public NLNode Parent { get; protected set; }
    public INLFlowValue<uint> TransferRate { get { return _rate; } }
    public INLFlowValue<ulong> Transferred { get { return _total; } }

    public bool IsClosed { get { return _flags.HasFlag(NLNodeFlags.Closed); } }
    public bool IsTotalInTimeout { get { return _flags.HasFlag(NLNodeFlags.TotalInTimeout); } }
    public bool IsTotalOutTimeout { get { return _flags.HasFlag(NLNodeFlags.TotalOutTimeout); } }

    public int LastTickTimeIn { get { return _updTickTime[0]; } }
    public int LastTickTimeOut { get { return _updTickTime[1]; } }

    internal NLNode(NodeDataWrapper data)
    {
      Id = data.GetNodeId();
    }

    /// <summary>
    /// The attribute lets the catch block also receive corrupted-state exceptions; every exception
    /// is rethrown wrapped, with the original kept as the inner exception.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    internal void Update(NodeLoader ldr, NodeDataWrapper data, NLNodeEventArgs args)
    {
      try
      {
        args.Init(this);
        Update(ldr, data, args, 0);
        Update(ldr, data, args, 1);
      }
      catch (Exception ex)
      {
        throw new Exception("Failed to update node data.", ex);
      }
    }

    internal void Update(NodeLoader ldr, NodeDataWrapper data, NLNodeEventArgs args, int dir)
    {
      // Equal totals mean no traffic since the last sample. Example: a service tick time of
      // 70,000,000 is 7 s, and with a last update at 5 the delta is 2, so the timeout flag is set;
      // the rate stays because 2 does not exceed the default TransferRateTimeout of 5.
      if (data.GetTotal(dir) == _total[dir])
      {
        var timeDelta = (int)(ldr.SvcTickTime / TimeSpan.TicksPerSecond) - _updTickTime[dir];

        if (IsTotalTimeout(dir) == false && timeDelta > 1)
        {
          _flags |= _flagsTotalTimeout[dir];
          args.Flags |= _flagsTotalTimeoutChanged[dir];
        }

        if (_rate[dir] > 0 && timeDelta > ldr.TransferRateTimeout)
        {
          _rate[dir] = 0;
          args.Flags |= _flagsRateChanged[dir];
        }
      }
      else
      {
        // New traffic records the sample's update tick time and lifts any pending timeout, which
        // is also reported as a change.
        _updTickTime[dir] = data.GetUpdTickTime(dir);

        if (IsTotalTimeout(dir))
        {
          _flags &= ~_flagsTotalTimeout[dir];
          args.Flags |= _flagsTotalTimeoutChanged[dir];
        }

        if (_total[dir] != data.GetTotal(dir))
        {
          _total[dir] = data.GetTotal(dir);
          args.Flags |= _flagsTotalChanged[dir];
        }

        if (_rate[dir] != data.GetRate(dir))
        {
          _rate[dir] = data.GetRate(dir);
          args.Flags |= _flagsRateChanged[dir];
        }
      }
    }

    internal abstract void Update(NodeLoader ldr, NodeDataWrapper data);
    internal abstract void OnRemoved(NodeLoader ldr);

    private bool IsTotalTimeout(int dir)
    {
      return _flags.HasFlag(_flagsTotalTimeout[dir]);
    }

    protected void SetClosed()
    {
      _flags |= NLNodeFlags.Closed;
    }
  }
}
