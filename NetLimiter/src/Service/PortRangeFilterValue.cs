/*
 * A port range serialized as start and end members. Neither constructor checks that start is not
 * above end.
 */
namespace NetLimiter.Service
{
	using System;
	using System.Runtime.Serialization;

	[DataContract(Name = "portRang")]
	[Serializable]
	public class PortRangeFilterValue
	{
		[DataMember(Name = "start")]
		public UInt16 Start;
		
		[DataMember(Name = "end")]
		public UInt16 End;

		public PortRangeFilterValue()
		{
		}

		/// <summary>
		/// A single port gives both ends the same value. For example, 80 gives Start 80 and End 80.
		/// </summary>
		public PortRangeFilterValue(UInt16 port)
			: this(port, port)
		{
		}

		public PortRangeFilterValue(UInt16 start, UInt16 end)
		{
			this.Start = start;
			this.End = end;
		}
	}
}
