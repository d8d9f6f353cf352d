/*
 * Declares the object-with-icon presentation classification, which registers one meta property,
 * ICON_UID, in its constructor.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class ObjectWithIconClassification : SystemClassification
    {
        public static Guid GUID = new Guid("DBDB7158-F5B3-43E6-B50B-3D3C90206A58");

        /// <summary>
        /// The stored name is "ICONID", which differs from IconClassification's "CUSTOMICON" and
        /// MapLayerWithIconClassification's "MAPICON". Each of these has its own UID.
        /// </summary>
        public static String ICON_NAME = "ICONID";
        public static readonly Guid ICON_UID = Guid.Parse("be84d0be-ddbf-4241-a500-7a91c9d8425a");
        
        public ObjectWithIconClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_OBJECT_WITH_ICON";
            CodedNamespace = "System.Classification.Presentation";
            CodedDescription = "Object with icon classification";

            DefineMetaProperties(new List<Guid> { ICON_UID });
        }
    }
}
