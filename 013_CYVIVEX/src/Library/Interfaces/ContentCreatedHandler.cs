/*
 * Handler receiving the sender and the Guid of the created content.
 */
using System;

namespace CYVIVEX.Library.Interfaces
{
    public delegate void ContentCreatedHandler(object sender, Guid uid);
}
