/*
 * A tree node for one application, built from native node data, with its parent fixed to the
 * loader's top node. The constructor decodes path and Sid into an AppId and then runs Update. Each
 * update refreshes the base data with the collection's shared args, notifies the application
 * collection and raises Updated; removal raises Removed with the same args.
 */
using NetLimiter.Interop;
using Microsoft.Extensions.Logging;
using NLInterop;
using System;
using System.Runtime.InteropServices;

namespace NetLimiter.Service
{
    public class ApplicationNode : NLNode
    {
        static readonly ILogger<ApplicationNode> _logger = Logging.LoggerFactory.CreateLogger<ApplicationNode>();

        public event EventHandler<ApplicationNodeEventArgs> Updated;
        public event EventHandler<ApplicationNodeEventArgs> Removed;

        public AppId AppId { get; protected set; }

        public string FilePath => AppId.Path;

        public bool IsForward { get; protected set; }

        public new TopNode Parent { get => base.Parent as TopNode; private set => base.Parent = value; }

        internal ApplicationNode(NodeLoader ldr, AppNodeDataWrapper data)
            : base(data)
        {
            Parent = ldr.TopNode;

            try
            {
                // Path and Sid are read from native memory; any decoding failure leaves an "Error"
                // id, so the node is still created.
                var path = Marshal.PtrToStringUni(data.GetPath());
                var sid = Sid.FromBytes(data.GetSid());
                AppId = new AppId(path, sid);

                // An exact, case-sensitive match marks the forwarding pseudo-application.
                IsForward = path == "netlimiter\\forward";
            }
            catch(Exception e)
            {
                AppId = new AppId("Error");
                _logger.LogError(e, "Failed to create app node");
            }

            Update(ldr, data);
        }

        internal override void Update(NodeLoader ldr, NodeDataWrapper data)
        {
            // All nodes of the collection share one args object, so handlers see it refilled on
            // the next update.
            Update(ldr, data, ldr.Applications.Nodes._args);

            ldr.Applications.Nodes.OnNodeUpdated();

            if (Updated != null)
                Updated(this, ldr.Applications.Nodes._args);
        }

        internal override void OnRemoved(NodeLoader ldr)
        {
            if (Removed != null)
                Removed(this, ldr.Applications.Nodes._args);
        }
    }

    public class ApplicationNodeEventArgs : NLNodeEventArgs
    {
        public new ApplicationNode Node { get => base.Node as ApplicationNode; internal set => base.Node = value; }
    }
}
