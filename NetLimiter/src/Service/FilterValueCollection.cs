/*
 * A generic list of filter values, serialized as a filterValues collection with one value element
 * per item.
 */
namespace NetLimiter.Service
{
	using System.Runtime.Serialization;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using System;

	using CoreLib.Net;

	[CollectionDataContract(Name = "filterValues", ItemName = "value")]
	[Serializable]
	public class FilterValueCollection<T> : List<T>
	{
	}
}
