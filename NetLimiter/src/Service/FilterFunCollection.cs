/*
 * Gives a list of filter functions its own data contract name, so that each entry is serialized as
 * a function element.
 */
namespace NetLimiter.Service
{
	using System.Runtime.Serialization;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using System;

	using CoreLib.Net;

	[CollectionDataContract(Name = "filterFunctions", ItemName = "function")]
	[Serializable]
	public class FilterFunCollection : List<FilterFunction>
	{		
	}	
}
