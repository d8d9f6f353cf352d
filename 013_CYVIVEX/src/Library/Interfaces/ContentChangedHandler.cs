/*
 * Change handler taking the content Guid and an optional successor Guid that defaults to null.
 */
using System;

namespace CYVIVEX.Library.Interfaces
{
    public delegate void ContentChangedHandler(object sender, Guid uid, Guid? successorId = null);
}
