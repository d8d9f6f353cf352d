/*
 * Declares the AR marker classification and three variants of it. ARMarkerClassification registers
 * a marker ID and a side length; the direct and geo variants override Inheritance to return the
 * ARMarkerClassification meta class from the environment's data factory. The scan-query variant
 * instead inherits from QueryClassification and reuses the marker ID meta property rather than
 * defining its own. Each variant's Inheritance can only be read: assigning it throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Classification-Object we need for AR-Marker
    /// </summary>
    public class ARMarkerClassification : SystemClassification
    {
        /// <summary>
        /// Fixed identity of the base marker classification; the direct and geo variants look up
        /// their parent meta class by this GUID.
        /// </summary>
        public static Guid GUID = new Guid("EDE2AC11-AE7F-4B33-A3C2-4BD49C1E3DBD");
        public ARMarkerClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_ARMARKER";
            CodedNamespace = "System.Classification.ARMARKER";
            CodedDescription = "AR-Marker classification object";

            //Add meta properties
            DefineMetaProperties(new List<Guid>
            {
                MP_AR_MARKER_ID_GUID,
                MP_AR_MARKER_SIDE_LENGTH_GUID
            });
        }

        #region AR-MARKER properties

        /// <summary>
        /// Marker ID and side length name and ID pairs; ScanQueryARMarkerClassification registers
        /// the same marker ID GUID.
        /// </summary>
        public static string AR_MARKER_ID_PROPERTY_NAME = "ARMARKERID";
        public static readonly Guid MP_AR_MARKER_ID_GUID = Guid.Parse("48f1dae2-9a13-41f7-a550-50b923d100e9");
        public static string AR_MARKER_SIDE_LENGTH_PROPERTY_NAME = "ARMARKERSIDELENGTH";
        public static readonly Guid MP_AR_MARKER_SIDE_LENGTH_GUID = Guid.Parse("d8064d16-402b-40b9-8249-b17efd4b7e4d");

        #endregion
    }

    /// <summary>
    /// Adds no meta properties of its own; what it carries comes through the Inheritance override
    /// below.
    /// </summary>
    public class DirectARMarkerClassification : SystemClassification
    {
        public static Guid GUID = new Guid("206A7A97-555E-4DEE-AD8C-A7D477F414A3");
        public DirectARMarkerClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_ARMARKER_DIRECTAR";
            CodedNamespace = "System.Classification.ARMARKER";
            CodedDescription = "Direct augmentation classification object";
        }

        /// <summary>
        /// Resolved on each read through the data factory rather than stored, so the parent is
        /// whatever meta class the factory returns for the AR marker GUID at that time.
        /// </summary>
        public override MetaClass Inheritance
        {
            get { return Environment.CYVIVEXDataFactory().MetaClass(ARMarkerClassification.GUID); }
            set { throw new NotSupportedException(); }
        }
    }

    /// <summary>
    /// Geo variant: registers a GEO property plus yaw, pitch and roll angles on top of the
    /// properties of its AR marker parent.
    /// </summary>
    public class GeoARMarkerClassification : SystemClassification
    {
        public static Guid GUID = new Guid("74ABFB6A-2345-4C1A-B0DB-8337725F3BD2");

        public GeoARMarkerClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_ARMARKER_GEO";
            CodedNamespace = "System.Classification.ARMARKER";
            CodedDescription = "Absolute pose classification object";

            //Add meta properties
            DefineMetaProperties(new List<Guid>
            {
                GEO_PROPERTY_UID,
                AR_MARKER_YAW_PROPERTY_UID,
                AR_MARKER_PITCH_PROPERTY_UID,
                AR_MARKER_ROLL_PROPERTY_UID
            });
        }

        public override MetaClass Inheritance
        {
            get { return Environment.CYVIVEXDataFactory().MetaClass(ARMarkerClassification.GUID); }
            set { throw new NotSupportedException(); }
        }

        #region AR-MARKER properties

        /// <summary>
        /// GEO and the three orientation angles; each name constant is followed by the meta
        /// property ID the constructor registers.
        /// </summary>
        public static string GEO_PROPERTY_NAME = "GEO";
        public static readonly Guid GEO_PROPERTY_UID = Guid.Parse("388e77a6-b047-4f60-bdbc-19ee8c83a872");

        public static string AR_MARKER_YAW_PROPERTY_NAME = "ARMARKERYAW";
        public static readonly Guid AR_MARKER_YAW_PROPERTY_UID = Guid.Parse("7f39a0d3-d73c-4dc9-b0ee-0abec1347f0d");
        public static string AR_MARKER_PITCH_PROPERTY_NAME = "ARMARKERPITCH";

        public static readonly Guid AR_MARKER_PITCH_PROPERTY_UID = Guid.Parse("067e5980-ee6b-4a0f-afc4-ad440c4274ea");
        public static string AR_MARKER_ROLL_PROPERTY_NAME = "ARMARKERROLL";
        public static readonly Guid AR_MARKER_ROLL_PROPERTY_UID = Guid.Parse("a6e32954-72a2-4a76-93bb-dc440fa9a361");

        #endregion
    }

    /// <summary>
    /// Query variant: its parent is QueryClassification, not ARMarkerClassification, and its only
    /// registered meta property is the marker ID GUID taken from ARMarkerClassification.
    /// </summary>
    public class ScanQueryARMarkerClassification : SystemClassification
    {
        public static Guid GUID = new Guid("41A1C85B-E62F-467F-9044-994F3CCCEE67");
        public ScanQueryARMarkerClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_ARMARKER_SCANQUERY";
            CodedNamespace = "System.Classification.ARMARKER";
            CodedDescription = "Scan query classification object";

            //Add meta properties
            DefineMetaProperties(new List<Guid>
            {
                ARMarkerClassification.MP_AR_MARKER_ID_GUID
            });
        }

        public override MetaClass Inheritance
        {
            get { return Environment.CYVIVEXDataFactory().MetaClass(QueryClassification.GUID); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Same text as ARMarkerClassification.AR_MARKER_ID_PROPERTY_NAME, so name-based matching
        /// finds the shared marker ID property under either constant.
        /// </summary>
        public static string AR_MARKER_ID_PROPERTY_NAME = "ARMARKERID";
    }
}
