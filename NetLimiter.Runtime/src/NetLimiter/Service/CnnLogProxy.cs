/*
 * Converts native connection types to event types and runs a background worker thread for the
 * connection log. Start creates a wake-up event and the thread, but only if no thread exists. Stop
 * sets the stop flag and signals the event, then waits for the thread to exit unless fromThread is
 * true. After that it releases the event and stops the driver log. The wrapper pairs a filter with
 * two status flags.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace NetLimiter.Service
{
    internal class CnnLogEventFilterWrapper
    {
        public CnnLogEventFilterWrapper(CnnLogEventFilter flt)
        {
            this.Unregistered = false;
            this.InProgress = false;
            this.Filter = flt;
        }

        public CnnLogEventFilter Filter;
        public bool Unregistered;
        public bool InProgress;
    }

    internal partial class CnnLogProxy
    { 
        private Thread thread;
        private AutoResetEvent waitEvent;
        private DateTime lastNonEmptyEventsFetch;
        private List<CnnLogEventFilterWrapper> regListStats;
        private List<CnnLogEventFilter> regListActual;
        private LinkedList<Tuple<DateTime, CnnLogEvent>> eventList;
        private bool stopFlag;

        /// <summary>
        /// Any value other than create, close or change maps to Undefined.
        /// </summary>
        private CnnEventType CnnTypeToCnnEventType(_NLCnnType cnnType)
        {
            switch (cnnType)
            {
                case _NLCnnType.CT_CNN_CREATE:
                    return CnnEventType.Create;
                case _NLCnnType.CT_CNN_CLOSE:
                    return CnnEventType.Close;
                case _NLCnnType.CT_CNN_CHANGE:
                    return CnnEventType.Changed;
                default:
                    return CnnEventType.Undefined;
            }
        }

        public void Start()
        {
            // A second Start while a thread exists does nothing.
            if (thread == null)
            {
                waitEvent = new AutoResetEvent(false);
                thread = new Thread(this.DoWork);
                // The flag is cleared before the thread starts, so a flag left set by an earlier
                // Stop does not carry over.
                stopFlag = false;
                thread.Start();
            }
            GC.KeepAlive(this);
        }

        public void Stop([MarshalAs(UnmanagedType.U1)] bool fromThread)
        {
            if (thread != null)
            {
                stopFlag = true;
                waitEvent.Set();
                // With fromThread true the wait is skipped, so the event is closed while the
                // thread may still be running.
                if (!fromThread && thread.IsAlive)
                {
                    while (thread.IsAlive)
                    {
                        Thread.Sleep(1);
                    }
                }
                thread = null;
                waitEvent.Close();
                waitEvent = null;
                StopDriverLog();
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsNullPtr(CnnLogEventBatch obj)
        {
            // The cast to object forces a reference comparison, bypassing any overloaded == on
            // CnnLogEventBatch.
            return (object)obj == null;
        }

        public CnnLogProxy()
        {
            thread = null;
            waitEvent = null;
            lastNonEmptyEventsFetch = DateTime.Now;
            regListStats = new List<CnnLogEventFilterWrapper>();
            regListActual = new List<CnnLogEventFilter>();
            eventList = new LinkedList<Tuple<DateTime, CnnLogEvent>>();
            stopFlag = false;
        }
    }
}
