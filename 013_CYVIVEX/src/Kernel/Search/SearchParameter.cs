/*
 * Describes one search request; Mode starts as Unspecified, and Extras starts as an empty
 * dictionary that can be filled but not replaced.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Search
{
	public class SearchParameter
	{
		public SearchParameter ()
		{ 
			Mode = SearchMode.Unspecified;

			Extras = new Dictionary<string, object>();
		}

		public SearchType Type { get; set; }

		public String Value { get; set; }

		public SearchMode Mode { get; set; }

		public IDictionary<string, object> Extras { get; private set; }
	}
}
