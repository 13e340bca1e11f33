/*
 * Runs callbacks one at a time on a single dedicated STA thread, fed by a blocking queue. Post
 * queues an item and returns at once. Send queues an item with an event and blocks until the
 * thread has run it, rethrowing any exception it raised. Start must run before queued work
 * executes. Stop closes the queue and joins the thread, which finishes the items already queued
 * and then exits.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace NetLimiter.Service.Synchronization
{
  public class SynCtx : SynchronizationContext
  {

    private static readonly ILogger<SynCtx> _logger = Logging.LoggerFactory.CreateLogger<SynCtx>();

    Thread _thr;

    BlockingCollection<SynCtxItem>     _items = new BlockingCollection<SynCtxItem>();

    public override void Post(SendOrPostCallback d, object state)
    {
      _items.Add(new SynCtxItem(d, state));
    }

    public override void Send(SendOrPostCallback d, object state)
    {
      // Running inline on the sync thread avoids a deadlock, since only that thread could process
      // the queued item it would wait for.
      if (SynchronizationContext.Current == this)
      {
        d(state);
        return;
      }

      var i = new SynCtxItem(d, state);
      i.Event = new AutoResetEvent(false);
      _items.Add(i);

      _logger.LogTrace("Waiting for send operation to complete...");
      // ThreadProc's finally sets the event whether the callback returned or threw.
      i.Event.WaitOne();
      i.Event.Dispose();

      if (i.Exception == null)
      {
        _logger.LogTrace("Send operation completed successfully");
        return;
      } 

      _logger.LogTrace("Send operation failed with exception");
      // The callback's exception is rethrown on the sender's thread.
      throw i.Exception;
    }

    public override SynchronizationContext CreateCopy()
    {
      _logger.LogWarning("SynchronizationContext.CreateCopy is being called");
      // Returning the same instance keeps every copy marshalling to the one thread.
      return this;
    }

    public override int Wait(IntPtr[] waitHandles, bool waitAll, int millisecondsTimeout)
    {
      _logger.LogWarning("SynchronizationContext.Wait is being called");
      return base.Wait(waitHandles, waitAll, millisecondsTimeout);
    }

    public void Start()
    {
      _logger.LogTrace("Starting...");
      _thr = new Thread(ThreadProc);
      _thr.SetApartmentState(ApartmentState.STA);
      _thr.Start();
      _logger.LogTrace("Started");
    }

    public void Stop()
    {
      _logger.LogDebug("Stop called");

      // Joining from the sync thread would make it wait on itself forever.
      if (SynchronizationContext.Current == this)
      {
        var invalidOp = new InvalidOperationException("Stop can't be called from the sync thread");
        _logger.LogError(invalidOp.Message);
        throw invalidOp;
      }

      // Take still returns the items already queued, then throws once the queue is empty, which
      // ends ThreadProc.
      _items.CompleteAdding();

      _logger.LogDebug("Waiting for the thread to exit");
      _thr.Join();

      _logger.LogDebug("Wait end. Done.");
    }

    [STAThread]
    private void ThreadProc()
    {
      _logger.LogDebug("Thread is running");

      // Setting Current lets Send and Stop detect calls made from this thread.
      SetSynchronizationContext(this);

      try
      {
        while (true)
        {
          var item = _items.Take();

          try
          {
            item.Callback(item.State);
          }
          catch (Exception ex)
          {
            // Send rethrows this; for posted items the failure is only logged.
            item.Exception = ex;
            _logger.LogError(ex, "Operation failed");
          }
          finally
          {
            item.Event?.Set();
          }
        }
      }
      catch (Exception ex)
      {
        // Callback failures are caught inside the loop, so this catch mainly sees Take ending
        // after CompleteAdding.
        if (ex is OperationCanceledException || ex is InvalidOperationException)
        {
          _logger.LogDebug("The queue is empty. ThreadProc is leaving.");
        }
        else
        {
          _logger.LogError(ex, "Callback execution failed");
          throw;
        }
      }
    }
  }

  class SynCtxItem
  {
    public SendOrPostCallback Callback { get; protected set; }

    public object State { get; protected set; }

    /// <summary>
    /// Set only for Send items; it stays null for posted ones.
    /// </summary>
    public AutoResetEvent Event { get; internal set; }

    public Exception Exception { get; set; }

    public SynCtxItem(SendOrPostCallback callback, object state)
    {
      Callback = callback;
      State = state;
    }
  }
}
