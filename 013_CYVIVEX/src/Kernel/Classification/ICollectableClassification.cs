/*
 * Classification that keeps a registered set of content instances and returns their Guids as an
 * array.
 */
using System;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    public interface ICollectableClassification : IClassification
    {
        void RegisterInstance(IWinXContent instance);

        void DeRegisterInstance(IWinXContent instance);

        Guid[] Instances();
    }
}
