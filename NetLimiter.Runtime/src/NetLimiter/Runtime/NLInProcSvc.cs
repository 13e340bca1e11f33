/*
 * Runs the service inside the current process and hands out clients wired to it. The static
 * members forward settings, install, start and stop to CNLService. CreateInstance pairs a new
 * NLService client with an InProcSvcCnn connection and calls Connect on the client. The
 * connection's Connect wraps the CNLService instance from GetThis in an InProcSvcProxy, which
 * registers itself with the service's callback manager, then opens it and raises StateChanged with
 * the returned ServiceInfo. Disposing a proxy removes that registration.
 */
using System;
using CoreLib;
using NetLimiter.Service;

namespace NetLimiter.Runtime
{
    public partial class NLInProcSvc
    {
        /// <summary>
        /// Private, so the type is used only through its static members.
        /// </summary>
        private NLInProcSvc()
        {
        }

        public static string SettingsFolderName
        {
            get { return CNLService.GetSettingsFolderName(); }
            set { CNLService.SetSettingsFolderName(value); }
        }

        public static string SettingsFileName
        {
            get { return CNLService.GetSettingsFileName(); }
        }

        public static void Install()
        {
            CNLService.Install();
        }

        public static void Start(NLSvcSettings settings)
        {
            CNLService.Create(settings);
        }

        /// <summary>
        /// Passes null in place of settings to CNLService.Create.
        /// </summary>
        public static void Start()
        {
            CNLService.Create(null);
        }

        public static void Stop()
        {
            CNLService.Destroy();
        }

        public static NLService CreateInstance()
        {
            InProcSvcCnn cnn = new InProcSvcCnn();
            NLService svc = new NLService();
            // The connection must know the client before Connect runs, because Connect hands _svc
            // to the proxy as its callback target.
            cnn.Init(svc);
            svc.Connect(cnn);
            return svc;
        }

        /// <summary>
        /// Bridges client and in-process service: Svc returns the service itself and Callback
        /// returns the client, so calls from the service reach NLService directly.
        /// </summary>
        private class InProcSvcProxy : NLSvcProxy, IDisposable
        {
            private CNLService _svc;
            public NLService Cli;

            public InProcSvcProxy(CNLService svc, NLService cli)
            {
                _svc = svc;
                Cli = cli;
                // Registering in the constructor keeps every proxy in the callback manager until
                // Dispose(true) unregisters it.
                svc.Service.CallbackMgr.Register(this);
            }

            private void UnregisterCallback()
            {
                _svc.Service.CallbackMgr.Unregister(this);
            }

            public override INLService Svc
            {
                get { return _svc; }
            }

            public override INLServiceCallback Callback
            {
                get { return Cli; }
            }

            public override T Proxy<T>(T obj)
            {
                // Each object handed through the proxy goes through ObjectCloner.BinaryClone
                // instead of being passed on as is.
                return ObjectCloner.BinaryClone<T>(obj);
            }

            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    UnregisterCallback();
                }
            }

            public sealed override void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        private partial class InProcSvcCnn : INLSvcCnn
        {
            public InProcSvcProxy Proxy;
            public NLService _svc;
            public Exception _connectError;
            public EventHandler<NLServiceStateChangedEventArgs> _stateChanged;
            private EventHandler<NLServiceStateChangedEventArgs> _stateChangedEvent;

            public InProcSvcCnn()
            {
            }

            private void HandleClose()
            {
                Close();
            }

            public void Init(NLService svc)
            {
                _svc = svc;
            }

            public virtual INLService Svc
            {
                get { return Proxy; }
            }

            public virtual event EventHandler<NLServiceStateChangedEventArgs> StateChanged
            {
                add
                {
                    // Both accessors lock the same monitor as Connect, so a subscription cannot
                    // interleave with a connect in progress.
                    lock (this)
                    {
                        _stateChangedEvent += value;
                    }
                }
                remove
                {
                    lock (this)
                    {
                        _stateChangedEvent -= value;
                    }
                }
            }

            protected virtual void OnStateChanged(object sender, NLServiceStateChangedEventArgs e)
            {
                // Reading the delegate into a local first means a handler removed on another
                // thread between the null check and the call cannot cause a null invocation.
                EventHandler<NLServiceStateChangedEventArgs> handler = _stateChangedEvent;
                if (handler != null)
                {
                    handler(sender, e);
                }
            }

            public virtual string SvcAddress
            {
                get { return "localhost"; }
            }

            public virtual Exception ConnectError
            {
                get { return _connectError; }
            }

            public virtual ServiceInfo Connect()
            {
                lock (this)
                {
                    // A repeated Connect closes the existing proxy before building and storing its
                    // replacement.
                    if (Proxy != null)
                    {
                        Close();
                    }

                    InProcSvcProxy proxy = new InProcSvcProxy(CNLService.GetThis(), _svc);
                    Proxy = proxy;
                    ServiceInfo info = proxy.Open();
                    OnStateChanged(this, new NLServiceStateChangedEventArgs(info));
                    return info;
                }
            }

            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // Only the disposing path closes the connection; Dispose(false) does nothing
                    // here.
                    Close();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }
    }
}
