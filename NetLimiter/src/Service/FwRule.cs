/*
 * A rule that pairs a direction with a firewall action. The constructor hands the direction to
 * Rule and stores the action.
 */
namespace NetLimiter.Service
{
	using System.Runtime.Serialization;
	using System.Xml.Serialization;
	using System;

	[DataContract(Name="fwRule")]
	[Serializable]
	public class FwRule : Rule
	{
		public FwRule(RuleDir dir, FwAction action)
			: base(dir)
		{
			Init(action);
		}

		private void Init(FwAction action)
		{
			this.Action = action;
		}

		/// <summary>
		/// The new property hides the base Dir so that it can carry DataMember. It reads and writes
		/// through to base.Dir, so both views share one value.
		/// </summary>
		[DataMember]
		public new RuleDir Dir { get => base.Dir; set => base.Dir = value; }

		[DataMember(Name = "action")]
		public FwAction Action { get; set; }
	}
}
