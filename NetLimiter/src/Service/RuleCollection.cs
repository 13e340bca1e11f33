/*
 * A list of rules, serialized as a rules collection with one rule element per entry.
 */
namespace NetLimiter.Service
{
	using System.Runtime.Serialization;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using System;

	using CoreLib.Net;

	[CollectionDataContract(Name = "rules", ItemName = "rule")]
	[Serializable]
	public class RuleCollection : List<Rule>
	{
	}
}
