/*
 * Wraps a Guid as an IExternalGuid; the value stays settable after construction.
 */
using System;

namespace CYVIVEX.Interface
{
    public class ExternalGuid : IExternalGuid
    {
        #region Construction

        public ExternalGuid(Guid guid)
        {
            this.GUID = guid;
        }

        #endregion

        #region IExternalGuid members

        public Guid GUID { get; set; }

        #endregion
    }
}
