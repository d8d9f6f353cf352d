/*
 * Turns a free-text query into search criteria: SplitQueryString breaks the text at spaces while
 * keeping double-quoted phrases together, and InterpretSearchText wraps each part in a
 * SearchCriterion. SearchCriterion hashes and compares by Value alone, so criteria with the same
 * text count as one in hash-based sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CYVIVEX.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Search
{
    /**
     * SearchCriterion
     **/
    public class SearchCriterion
    {

        /**
         * value of a criterion.
         **/
        public string Value
        {
            get;internal set;
        }

        /**
         * Hash function.
         **/
        public override int GetHashCode()
        {
            // Starts at 1 and multiplies by 31 before adding the Value hash; a null Value gives
            // 31, which matches Equals treating two null Values as equal.
            const int prime = 31;
            int result = 1;
            result = prime * result + ((this.Value == null) ? 0 : this.Value.GetHashCode());
            return result;
        }

        /**
         * Equals.
         **/
        public override bool Equals(Object obj)
        {
            // Two criteria are equal when their Values match by string equality or are both null;
            // objects of any other type are never equal.
            if (this == obj)
            {
                return true;
            }
            if (obj == null)
            {
                return false;
            }
            if (!(obj is SearchCriterion))
            {
                return false;
            }

            SearchCriterion other = (SearchCriterion)obj;
            if (this.Value == null)
            {
                if (other.Value != null)
                {
                    return false;
                }
            }
            else if (!this.Value.Equals(other.Value))
            {
                return false;
            }
            return true;
        }
    }

    /**
     * FreeTextInterpreter
     **/
    public class FreeTextInterpreter
    {

        /**
         * Interpretes a freetext query and provides a list of search criteria.
         **/
        public IList<SearchCriterion> InterpretSearchText(string query)
        {
            List<SearchCriterion> results = new List<SearchCriterion>();
            // Every non-blank part becomes a criterion, and duplicates stay in the list, so "red
            // red" gives two equal criteria.
            foreach (string part in this.SplitQueryString(query))
            {
                SearchCriterion criterion = this.InterpretSearchCriterion(part);
                if (criterion != null)
                {
                    results.Add(criterion);
                }
            }
            return results;
        }

        /**
         * interpretes freetext part as criterion. Should be overriden in concrete implementations.
         **/
        protected SearchCriterion InterpretSearchCriterion(string part)
        {
            return new SearchCriterion
            {
                Value = part
            };
        }

        /**
         * Splits freetext query into parts respecting quotations
         **/
        protected IList<string> SplitQueryString(string query)
        {
            List<string> results = new List<string>();
            if (query != null)
            {
                // level is 1 inside double quotes and 0 outside, and temp collects the current
                // part. Example: red "big car" x gives red, big car and x.
                string temp = "";
                int level = 0;
                for (var i = 0; i < query.Length; i++)
                {
                    char c = query[i];
                    switch (c)
                    {
                        // Only the space character separates parts, and only outside quotes; tabs
                        // and other whitespace stay inside a part.
                        case ' ':
                            if (level == 0)
                            {
                                temp = this.MoveTempStringToResults(results, temp);
                                continue;
                            }
                            temp +=  query[i];
                            continue;
                        // An opening quote does not flush temp, so text directly before it joins
                        // the quoted phrase; a closing quote flushes the phrase.
                        case '"':
                            if (level > 0)
                            {
                                level = 0;
                                temp = this.MoveTempStringToResults(results, temp);
                                continue;
                            }
                            level += 1;
                            continue;
                        default:
                            temp += query[i];
                            break;
                    }
                }
                // An unclosed quote still ends the last part here, so "a b yields the single part
                // a b.
                if (!string.IsNullOrWhiteSpace(temp))
                {
                    temp = this.MoveTempStringToResults(results, temp);
                }
            }
            return results;
        }


        /**
         * Moves string in temp to result and returns empty temporary string
         */
        protected string MoveTempStringToResults(IList<string> parts, string temp)
        {
            // A whitespace-only temp is returned unchanged rather than cleared, so its spaces
            // carry into the next part.
            if (!string.IsNullOrWhiteSpace(temp))
            {
                parts.Add(temp);
                temp = "";
            }
            return temp;
        }
    }
}
