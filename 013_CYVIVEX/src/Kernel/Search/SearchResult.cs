/*
 * Pairs a search request with its matches. Each SearchMatch starts at PerfectMatch, 100, until
 * Probability is set. The constructor does not create Matches, so it stays null until assigned.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Search
{
	public class SearchResult
	{
		public SearchResult ()
		{
		}
		public SearchParameter Parameter { get; set; }
		public SearchMode Mode { get; set; }
		public IList<SearchMatch> Matches { get; set; }
		public bool IsFinal { get; set; }
	}

	public class SearchMatch
	{
		public const int PerfectMatch = 100;

		public SearchMatch ()
		{
			Probability = PerfectMatch;
		}

		public IWinXContent Object { get; set; }

		public int Probability { get; set;}
	}
}
