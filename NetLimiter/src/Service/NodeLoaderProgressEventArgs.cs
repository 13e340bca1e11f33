/*
 * Progress data whose setters are internal. Update overwrites all three values from a header, so
 * one instance can be reused for each new header.
 */
namespace NetLimiter.Service
{
	using System;

	public class NodeLoaderProgressEventArgs
	{
		public UInt32 BytesLoaded { get; internal set; }

		public UInt32 BytesToLoad { get; internal set; }

		public Boolean IsComplete { get; internal set; }

		internal void Update(NodeDataHdr hdr)
		{
			this.BytesLoaded = hdr.Transferred;
			this.BytesToLoad = hdr.TotalSize;
			this.IsComplete = hdr.IsComplete;
		}
	}
}
