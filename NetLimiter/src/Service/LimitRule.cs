/*
 * A rule that pairs a direction with a limit size. Both are exposed as data members, and the
 * constructor passes the direction to Rule.
 */
namespace NetLimiter.Service
{
	using System.Runtime.Serialization;
	using System.Xml.Serialization;
	using System;

	[DataContract(Name = "limitRule")]
	[Serializable]
	public class LimitRule : Rule
	{
		public LimitRule(RuleDir dir, UInt32 limitSize)
			: base(dir)
		{
			Init(limitSize);
		}

		private void Init(UInt32 limitSize)
		{
			this.LimitSize = limitSize;
		}

		/// <summary>
		/// Hides base Dir only so that it can be marked as a data member. Reads and writes go
		/// straight to base.Dir.
		/// </summary>
		[DataMember]
		public new RuleDir Dir { get => base.Dir; set => base.Dir = value; }

		[DataMember(Name = "limitSize")]
		public UInt32 LimitSize { get; set; }
	}
}
