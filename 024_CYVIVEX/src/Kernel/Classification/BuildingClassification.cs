/*
 * Gives building content its own classification: it inherits the POI group behavior, reports a
 * fixed identifier, and routes collectable-instance registration through explicit interface
 * members to the inherited tracking.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    public class BuildingClassification : POIGroupClassification, IBuildingClassification
    {
        public static Guid GUID = new Guid("222227B5-F002-4F0D-8571-B6BDBE5D6909");
        public override Guid ClassificationUID { get { return GUID; } }

        void ICollectableClassification.RegisterInstance(System.Guid uid) =>   base.RegisterInstance(uid);
 
        void ICollectableClassification.DeRegisterInstance(Guid uid)
        {
            base.DeRegisterInstance(uid);
        }
    }
}
