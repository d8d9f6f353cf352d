/*
 * Unlock-by-scan classification that reads a content's unlock code and returns the Guids of all
 * instances sharing a given code.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IUnlockGroupByScanClassification : IUnlockByScanClassification, IClassification
    {
        bool TryGetUnlockCode(IContent content, out string code);

        ISet<Guid> GetInstancesWithUnlockCode(string unlockCode);
    }
}
