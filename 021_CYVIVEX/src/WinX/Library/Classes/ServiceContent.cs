/*
 * Bundles a content with its child UIDs and a deleted flag; no list is created here, so ChildUIDs
 * starts null.
 */
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Classes
{
    public class ServiceContent : IServiceContent
    {
        public IContent Content { get; set; }

        public IList<IServiceGuid> ChildUIDs { get; set; }

        public bool IsDeleted { get; set; }
    }
}
