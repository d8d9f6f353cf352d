/*
 * Collectable classification that stores an RFID code per content and returns the set of instance
 * Guids carrying a given code.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IObjectWithRFIDCodeClassification : ICollectableClassification, IClassification
    {
        bool TryGetRFIDCode(IContent content, out string rfidCode);
        bool TrySetRFIDCode(IContent content, string rfidCode);
        ISet<Guid> GetInstancesWithRFIDCode(string rfidCode);
    }
}
