/*
 * Defines the serializable filter conditions. A base class holds a match flag, a generic subclass
 * adds a typed list of values, and each concrete class fixes the value type. Every concrete class
 * has an empty constructor and, where it takes values, a constructor that adds one value to
 * Values. Through the KnownType list, the data contract serializer can write and read these
 * concrete classes wherever only FilterFunction is declared, as in FilterFunCollection.
 */
namespace NetLimiter.Service
{
	using System.Runtime.Serialization;
	using System;

	/// <summary>
	/// Each concrete subclass must appear in this list. A new subclass that is left out cannot be
	/// read back where the declared type is FilterFunction.
	/// </summary>
	[KnownType(typeof(FFPathEqual))]
	[KnownType(typeof(FFPathContains))]

	[KnownType(typeof(FFLocalAddressInRange))]
	[KnownType(typeof(FFRemoteAddressInRange))]

	[KnownType(typeof(FFLocalPortInRange))]
	[KnownType(typeof(FFRemotePortInRange))]

	[KnownType(typeof(FFProcessIdEqual))]
	[KnownType(typeof(FFConnectionNodeIdEquals))]
	[KnownType(typeof(FFNetworkIxEquals))]
	[KnownType(typeof(FFIsInternetTraffic))]
	[KnownType(typeof(FFIsLocalNetworkTraffic))]
	[KnownType(typeof(FFIsLoopbackTraffic))]
	[KnownType(typeof(FFProtocolEqual))]
	[KnownType(typeof(FFUserEqual))]
	[KnownType(typeof(FFAppIdEqual))]
	[KnownType(typeof(FFTagEqual))]
	[KnownType(typeof(FFDomainNameEqual))]

	[KnownType(typeof(FFIsForwardTraffic))]

	[DataContract]
	[Serializable]
	public class FilterFunction
	{
		/// <summary>
		/// The initializer to true runs only when code constructs the object. The data contract
		/// serializer creates objects without running constructors or initializers, so after
		/// reading, this field holds whatever the match member supplied.
		/// </summary>
		[DataMember(Name = "match")]
		public Boolean IsMatch = true;
	}

	[DataContract]
	[Serializable]
	public class FilterFunctionT<T> : FilterFunction
	{
		/// <summary>
		/// Exposes the list itself with no setter. Callers can add or remove values but cannot
		/// replace the collection.
		/// </summary>
		public FilterValueCollection<T> Values => _values;

		/// <summary>
		/// The DataMember sits on the private field, so the serializer writes and restores the list
		/// under the name Values even though only a getter is public.
		/// </summary>
		[DataMember(Name = "Values")]
		private FilterValueCollection<T> _values = new FilterValueCollection<T>();
	}

	[DataContract]
	[Serializable]  
	public class FFPathEqual : FilterFunctionT<AppPathFilterValue>
	{
		/// <summary>
		/// Leaves Values empty. Values can still be added later through the Values property.
		/// </summary>
		public FFPathEqual()
		{
		}

		public FFPathEqual(String path)
		{
			// The string is converted through AppPathFilterValue's implicit conversion operator.
			this.Values.Add(path);
		}
	}

	[DataContract]
	[Serializable]  
	public class FFPathContains : FilterFunctionT<AppPathFilterValue>
	{
		public FFPathContains()
		{
		}

		public FFPathContains(String path)
		{
			this.Values.Add(path);
		}
	}

	[DataContract]
	[Serializable]
	public class FFLocalAddressInRange : FilterFunctionT<IPRangeFilterValue>
	{
		public FFLocalAddressInRange()
		{
		}

		public FFLocalAddressInRange(IPRangeFilterValue range)
		{
			this.Values.Add(range);
		}
	}

	[DataContract]
	[Serializable]
	public class FFRemoteAddressInRange : FilterFunctionT<IPRangeFilterValue>
	{
		public FFRemoteAddressInRange()
		{
		}

		public FFRemoteAddressInRange(IPRangeFilterValue range)
		{
			this.Values.Add(range);
		}
	}

	[DataContract]
	[Serializable]
	public class FFLocalPortInRange : FilterFunctionT<PortRangeFilterValue>
	{
		public FFLocalPortInRange()
		{
		}

		public FFLocalPortInRange(PortRangeFilterValue range)
		{
			this.Values.Add(range);
		}
	}

	[DataContract]
	[Serializable]
	public class FFRemotePortInRange : FilterFunctionT<PortRangeFilterValue>
	{
		public FFRemotePortInRange()
		{
		}

		public FFRemotePortInRange(PortRangeFilterValue range)
		{
			this.Values.Add(range);
		}
	}

	[DataContract]
	[Serializable]  
	public class FFConnectionNodeIdEquals : FilterFunctionT<UInt64>
	{
		public FFConnectionNodeIdEquals()
		{
		}

		public FFConnectionNodeIdEquals(UInt64 id)
		{
			this.Values.Add(id);
		}
	}

	[DataContract]
	[Serializable]  
	public class FFProcessIdEqual : FilterFunctionT<UInt64>
	{
		public FFProcessIdEqual()
		{
		}

		public FFProcessIdEqual(UInt64 id)
		{
			this.Values.Add(id);
		}
	}

	[DataContract]
	[Serializable]
	public class FFNetworkIxEquals : FilterFunctionT<UInt16>
	{
		public FFNetworkIxEquals()
		{
		}

		public FFNetworkIxEquals(UInt16 id)
		{
			this.Values.Add(id);
		}
	}

	/// <summary>
	/// Has no value list. Only the inherited match flag is serialized for it, and the same holds
	/// for the other traffic-kind classes below.
	/// </summary>
	[DataContract]
	[Serializable]
	public class FFIsInternetTraffic : FilterFunction
	{
		public FFIsInternetTraffic()
		{
		}
	}

	[DataContract]
	[Serializable]
	public class FFIsLocalNetworkTraffic : FilterFunction
	{
		public FFIsLocalNetworkTraffic()
		{
		}
	}

	[DataContract]
	[Serializable]
	public class FFIsLoopbackTraffic : FilterFunction
	{
		public FFIsLoopbackTraffic()
		{
		}
	}

	[DataContract]
	[Serializable]
	public class FFIsForwardTraffic : FilterFunction
	{
		public FFIsForwardTraffic()
		{
		}
	}

	/// <summary>
	/// Stores raw 16-bit numbers, with no check on the value passed in.
	/// </summary>
	[DataContract]
	[Serializable]
	public class FFProtocolEqual : FilterFunctionT<UInt16>
	{
		public FFProtocolEqual()
		{
		}

		public FFProtocolEqual(UInt16 id)
		{
			this.Values.Add(id);
		}
	}

	[DataContract]
	[Serializable]
	public class FFUserEqual : FilterFunctionT<Sid>
	{
		public FFUserEqual()
		{
		}

		public FFUserEqual(Sid sid)
		{
			this.Values.Add(sid);
		}
	}

	[DataContract]
	[Serializable]
	public class FFAppIdEqual : FilterFunctionT<AppId>
	{
		public FFAppIdEqual()
		{
		}

		public FFAppIdEqual(AppId id)
		{
			this.Values.Add(id);
		}
	}

	[DataContract]
	[Serializable]
	public class FFTagEqual : FilterFunctionT<AppTagFilterValue>
	{
		public FFTagEqual()
		{
		}

		public FFTagEqual(String tag)
		{
			// Converted through AppTagFilterValue's implicit conversion operator.
			this.Values.Add(tag);
		}
	}

	[DataContract]
	[Serializable]
	public class FFDomainNameEqual : FilterFunctionT<DomainNameFilterValue>
	{
		public FFDomainNameEqual()
		{
		}

		public FFDomainNameEqual(String domainName)
		{
			// Converted through DomainNameFilterValue's implicit conversion operator.
			this.Values.Add(domainName);
		}
	}
}
