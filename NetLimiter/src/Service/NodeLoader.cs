/*
 * Pulls node data from the service in chunks and merges it into ordered per-kind node lists that
 * raise Created, Updated and Removed events. Load keeps calling GetNodeData, passing the header by
 * ref, until the header reports completion. Each chunk is handed synchronously to the
 * synchronization context. There the top node is created or updated, then applications, instances,
 * connections and filters are merged in turn, and progress is published. The Select methods change
 * the header to shape what the service returns on the next load.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NLInterop;
using System.Collections;
using System.Diagnostics;
using System.Threading;


namespace NetLimiter.Service
{
  [DebuggerDisplay("Count={_list.Count}")]
  public class NodeLoaderNodes<TNode, TEventArgs> : IEnumerable<TNode> where TNode : NLNode where TEventArgs : NLNodeEventArgs, new()
  {
    public NodeLoader NodeLoader { get { return _ldr; } }
    NodeLoader _ldr;
    /// <summary>
    /// One args instance is reused for every event, so handlers must read it during the call and
    /// not keep it.
    /// </summary>
    internal TEventArgs _args = new TEventArgs();

    internal LinkedList<TNode> _list = new LinkedList<TNode>();

    internal NodeLoaderNodes(NodeLoader ldr)
    {
      _ldr = ldr;
    }

    internal void AddNode(TNode node, LinkedListNode<TNode> before)
    {
      if (before != null) _list.AddBefore(before, node);
      else _list.AddLast(node);

      if (Created != null) Created(_ldr, _args);
    }

    internal void OnNodeUpdated()
    {
      if (Updated != null) Updated(_ldr, _args);
    }

    void OnNodeRemoved(TNode node)
    {
      // Removed is raised and the node is told of its removal before it leaves the list, so
      // handlers still see it there.
      _args.Init(node);
      if (Removed != null) Removed(_ldr, _args);
      node.OnRemoved(_ldr);
    }

    internal void Remove(LinkedListNode<TNode> node)
    {
      OnNodeRemoved(node.Value);
      _list.Remove(node);
    }

    internal void RemoveLast()
    {
      OnNodeRemoved(_list.Last.Value);
      _list.RemoveLast();

    }

    internal void Clear()
    {
      while (_list.Any()) RemoveLast();
    }

    public IEnumerator<TNode> GetEnumerator()
    {
      return _list.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return _list.GetEnumerator();
    }

    public event EventHandler<TEventArgs> Created;
    public event EventHandler<TEventArgs> Updated;
    public event EventHandler<TEventArgs> Removed;
  }

  public class NodeLoader : IDisposable
  {
    INLService _nlsvc;
    NodeDataParser _parser = new NodeDataParser();
    NodeDataHdr _hdr;

    uint _maxTransferSize = 1048576; // 1 MB

    SynchronizationContext _synCtx;

    NodeDataGroup<TopNode, TopNodeEventArgs> _topGrp;
    NodeDataGroup<ConnectionNode, ConnectionNodeEventArgs> _cnnGrp;
    NodeDataGroup<InstanceNode, InstanceNodeEventArgs> _instGrp;
    NodeDataGroup<ApplicationNode, ApplicationNodeEventArgs> _appGrp;
    NodeDataGroup<FilterNode, FilterNodeEventArgs> _fltGrp;


    NodeLoaderProgressEventArgs _progressArgs = new NodeLoaderProgressEventArgs();
    public event EventHandler<NodeLoaderProgressEventArgs> ProgressUpdated;
    public NodeLoaderProgressEventArgs LastProgress { get { return _progressArgs; } }

    public TopNode TopNode { get { return _topGrp.Nodes._list.First != null ? _topGrp.Nodes._list.First.Value : null; } }
    public NodeDataGroup<TopNode, TopNodeEventArgs> Tops { get { return _topGrp; } }
    public NodeDataGroup<FilterNode, FilterNodeEventArgs> Filters { get { return _fltGrp; } }
    public NodeDataGroup<ApplicationNode, ApplicationNodeEventArgs> Applications { get { return _appGrp; } }
    public NodeDataGroup<InstanceNode, InstanceNodeEventArgs> Instances { get { return _instGrp; } }
    public NodeDataGroup<ConnectionNode, ConnectionNodeEventArgs> Connections { get { return _cnnGrp; } }

    public long SvcTickTime { get { return _hdr.TickTime; } }

    int _transferRateTimeout = 5; //s
    public int TransferRateTimeout
    {
      get { return _transferRateTimeout; }
      set { _transferRateTimeout = value; }
    }

    internal NodeDataHdr Hdr { get { return _hdr; } }

    bool _isBfeRunning = true;
    public bool IsBfeRunning
    {
      get
      {
        return _isBfeRunning;
      }
      protected set
      {
        if (value != _isBfeRunning)
        {
          _isBfeRunning = value;
          IsBfeRunningChanged?.Invoke(this, EventArgs.Empty);
        }
      }
    }

    public event EventHandler IsBfeRunningChanged;

    internal NodeLoader(INLService nlsvc, bool useSynCtx = true)
    {
      if (nlsvc == null) throw new ArgumentNullException();

      // The fallback plain context's Send runs the callback inline on the calling thread.
      if (useSynCtx) _synCtx = SynchronizationContext.Current;
      if (_synCtx == null) _synCtx = new SynchronizationContext();

      InitHeader();

      _nlsvc = nlsvc;
    }

    public void Load()
    {
      if (_nlsvc == null) return;
      // Each GetNodeData call updates the header by ref, so the header's paging state decides when
      // the loop ends; Reset prepares it for the next Load.
      while (_hdr.IsComplete == false)
      {
        var data = _nlsvc.GetNodeData(ref _hdr);
        _synCtx.Send(LoadInternalProc, data);
      }

      _hdr.Reset();
    }

    void LoadInternalProc(object state)
    {
      byte[] data = (byte[])state;

      // The first chunk creates the top node. Later chunks update it and refresh the BFE state,
      // which raises IsBfeRunningChanged only on a change.
      if (TopNode == null)
      {
        _topGrp.Nodes.AddNode(new TopNode(this, _parser.GetTopNodeData(data)), null);
      }
      else
      {
        IsBfeRunning = _hdr.IsBfeRunning;
        TopNode.Update(this, _parser.GetTopNodeData(data));
      }


      Load<ApplicationNode, AppNodeDataWrapper, ApplicationNodeEventArgs>(_hdr.Apps, _parser.ParseAppData, data, CreateNode, _appGrp.Nodes);
      Load<InstanceNode, InstNodeDataWrapper, InstanceNodeEventArgs>(_hdr.Insts, _parser.ParseInstData, data, CreateNode, _instGrp.Nodes);
      Load<ConnectionNode, CnnNodeDataWrapper, ConnectionNodeEventArgs>(_hdr.Cnns, _parser.ParseCnnData, data, CreateNode, _cnnGrp.Nodes);
      Load<FilterNode, FltNodeDataWrapper, FilterNodeEventArgs>(_hdr.Flts, _parser.ParseFltData, data, CreateNode, _fltGrp.Nodes);


      _progressArgs.Update(_hdr);
      ProgressUpdated?.Invoke(this, _progressArgs);
    }

    void Load<TNode, TNodeData, TArgs>(NodeDataGrpIntr grp, ParserFun<TNodeData> parserFun, byte[] data, Func<TNodeData, TNode> createFun, NodeLoaderNodes<TNode, TArgs> nodes)
        where TNode : NLNode
        where TNodeData : NodeDataWrapper
        where TArgs : NLNodeEventArgs, new()
    {
      // The cursor is captured by the callback, so it carries over between parsed items and the
      // list is walked once per chunk.
      var nodeEn = nodes._list.First;
      if (grp.RetNodeCnt > 0)
      {
        parserFun(data, nodeData =>
        {
          TNode node = null;
          while (nodeEn != null)
          {
            // Nodes below CurIdPrev belong to an earlier part of the range and are kept. Example:
            // list 3, 5, 8 with CurIdPrev 4 and incoming Id 6: 3 is skipped, 5 is removed because
            // 6 skipped past it, and the loop stops at 8, so 6 is inserted before 8.
            if (nodeEn.Value.Id < grp.CurIdPrev)
            {
              nodeEn = nodeEn.Next;
              continue;
            }
            else if (nodeEn.Value.Id < nodeData.GetNodeId())
            {
              var rmNode = nodeEn;
              nodeEn = nodeEn.Next;
              nodes.Remove(rmNode);
              continue;
            }
            else if (nodeEn.Value.Id == nodeData.GetNodeId())
            {
              node = nodeEn.Value;
              nodeEn = nodeEn.Next;
            }
            break;
          }

          // A null cursor means the end of the list was reached, so the new node is appended.
          if (node == null)
            nodes.AddNode(createFun(nodeData), nodeEn);
          else
            node.Update(this, nodeData);

          return true;
        });
      }


      // Once the group is complete, the tail is trimmed to the smaller of the total count and the
      // per-response cap. Example: 500 connections with a cap of 400 keep 400 nodes.
      uint m = Math.Min(grp.TotalNodeCnt, grp.MaxRetNodeCnt);
      if (grp.IsComplete)
        while (nodes._list.Count > m)
          nodes.RemoveLast();
    }


    ApplicationNode CreateNode(AppNodeDataWrapper data)
            => new ApplicationNode(this, data);
    InstanceNode CreateNode(InstNodeDataWrapper data)
            => new InstanceNode(this, data);
    ConnectionNode CreateNode(CnnNodeDataWrapper data)
            => new ConnectionNode(this, data);
    FilterNode CreateNode(FltNodeDataWrapper data)
            => new FilterNode(this, data);

    public void Clear()
    {
      // Clears connections, then instances, applications, filters and finally the top node.
      _cnnGrp.Nodes.Clear();
      _instGrp.Nodes.Clear();
      _appGrp.Nodes.Clear();
      _fltGrp.Nodes.Clear();
      _topGrp.Nodes.Clear();
    }

    public void Dispose()
    {
      // A cleared service reference makes a second Dispose, and any later Load, return at once.
      if (_nlsvc == null) return;
      Clear();
      _nlsvc = null;
    }

    public uint MaxTransferSize
    {
      get { return _maxTransferSize; }
      set
      {
        _maxTransferSize = value;
        // The header carries the buffer limit to the service on the next GetNodeData call.
        _hdr.MaxRetBufferSize = value;
      }
    }

    public uint GetTransferSizeOf(int fltCnt, int appCnt, int instCnt, int cnnCnt)
        => _parser.GetSizeOf(fltCnt, appCnt, instCnt, cnnCnt);

    public void SelectAllNodes(bool select = true)
    {
      _hdr.Flts.SelectAll(select);
      _hdr.Apps.SelectAll(select);
      _hdr.Insts.SelectAll(select);
      _hdr.Cnns.SelectAll(select);
    }

    void InitHeader()
    {
      _hdr = new NodeDataHdr();
      _hdr.MaxRetBufferSize = _maxTransferSize;

      // Each group gets a selector for its own section of the header, read back through Hdr.
      _cnnGrp = new NodeDataGroup<ConnectionNode, ConnectionNodeEventArgs>(this, x => x.Hdr.Cnns);
      _instGrp = new NodeDataGroup<InstanceNode, InstanceNodeEventArgs>(this, x => x.Hdr.Insts);
      _appGrp = new NodeDataGroup<ApplicationNode, ApplicationNodeEventArgs>(this, x => x.Hdr.Apps);
      _fltGrp = new NodeDataGroup<FilterNode, FilterNodeEventArgs>(this, x => x.Hdr.Flts);
      _topGrp = new NodeDataGroup<TopNode, TopNodeEventArgs>(this, x => x.Hdr.Tops);

      // Only connections get a per-response node cap; the other groups keep the header default.
      _cnnGrp.Grp.MaxRetNodeCnt = 400;
    }

    public void SelectNode(NLNode node)
    {
      // Top nodes and other node types leave the header unchanged.
      if (node == null)
        return;
      else if (node is ApplicationNode)
        _hdr.Apps.NodeId = node.Id;
      else if (node is InstanceNode)
        _hdr.Insts.NodeId = node.Id;
      else if (node is ConnectionNode)
        _hdr.Cnns.NodeId = node.Id;
      else if (node is FilterNode)
        _hdr.Flts.NodeId = node.Id;
    }

    public void SelectChildren(NLNode parent)
    {
      // A null or top parent selects every application. An application parent narrows instances,
      // and an instance parent narrows connections; other parents add nothing further.
      if (parent == null || parent is TopNode)
        _hdr.Apps.SelectAll(true);

      if (parent is ApplicationNode)
        _hdr.Insts.ParentId = parent.Id;
      else if (parent is InstanceNode)
        _hdr.Cnns.ParentId = parent.Id;
    }

  }
}
