/*
 * Carries one tree level as filled by GetChildrenInformation: the node itself, its plain child
 * contents and its document children.
 */
namespace CYVIVEX.WebClient.DataProvider
{
    using System.Collections.Generic;

    using CYVIVEX.Library.Interfaces;

    public class WebDataProviderResult
    {
        public IWinXContent Root { get; set; }
        public IList<IWinXContent> Children { get; set; }
        public IList<IWinXContent> ChildDocuments { get; set; }

        /// <summary>
        /// Builds a new list on each read, with documents first and then other children, skipping
        /// either list when it is null. Changes to the returned list do not affect Children or
        /// ChildDocuments.
        /// </summary>
        public IList<IWinXContent> AllChildren
        {
            get
            {
                List<IWinXContent> res = new List<IWinXContent>();
                if (this.ChildDocuments != null)
                {
                    res.AddRange(this.ChildDocuments);
                }

                if (this.Children != null)
                {
                    res.AddRange(this.Children);
                }

                return res;
            }
        }
    }
}
