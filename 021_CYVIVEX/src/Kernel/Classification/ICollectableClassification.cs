/*
 * Classification that tracks its instances by UID: register, deregister, and read them back as an
 * array.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public interface ICollectableClassification : IClassification
    {
        void RegisterInstance(Guid uid);

        void DeRegisterInstance(Guid uid);

        Guid[] Instances();
    }
}
