/*
 * Wraps an IPRange for filtering. The range is serialized as a single text member and rebuilt by
 * parsing that text when it is read back.
 */
namespace NetLimiter.Service
{
	using System.Runtime.Serialization;
	using System.Xml.Serialization;
	using System;

	using CoreLib.Net;

	[DataContract(Name = "IPRangeFilterValue")]
	[Serializable]
	public class IPRangeFilterValue
	{
		private IPRange _range;

		[DataMember(Name = "range")]
		private String _rangeStr
		{
			get
			{
				return _range.Start + "-" + _range.End;
			}

			set
			{
				var parts = value.Split('-');

				// The text must contain exactly one dash. Text with no dash, or with several,
				// fails here before any parsing is attempted.
				if (parts.Length != 2)
					throw new ArgumentException();

				var start = IPAddress.Parse(parts[0]);
				var end = IPAddress.Parse(parts[1]);

				_range = new IPRange(start, end);
			}
		}

		public IPRange Range => _range;

		public IPRangeFilterValue(IPRange range)
		{
			_range = range;
		}

		public IPRangeFilterValue(IPAddress addr)
		{
			_range = new IPRange(addr);
		}

		public IPRangeFilterValue(IPAddress start, IPAddress end)
		{
			_range = new IPRange(start, end);
		}

		public IPRangeFilterValue(String start, String end)
		{
			_range = new IPRange(start, end);
		}

		public IPRangeFilterValue(IPAddress addr, Int32 prefixLen)
		{
			_range = new IPRange(addr, prefixLen);
		}

		public IPRangeFilterValue(String addr, Int32 prefixLen)
		{
			_range = new IPRange(addr, prefixLen);
		}
	}
}
