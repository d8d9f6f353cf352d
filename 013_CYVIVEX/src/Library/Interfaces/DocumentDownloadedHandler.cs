/*
 * Handler receiving the sender and the Guid of the downloaded document.
 */
using System;

namespace CYVIVEX.Library.Interfaces
{
    public delegate void DocumentDownloadedHandler(object sender, Guid uid);
}
