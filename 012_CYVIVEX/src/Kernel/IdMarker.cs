/*
 * Content object that ties a printable scan code, such as a bar code or QR code, to an owner
 * object. Static helpers search such markers through a temporary Query on the marker meta class.
 * Marker and marker type live in named properties and read as defaults when the property is
 * absent. The owner is kept as a linked object and also by meta class through OwnertMetaClass.
 * That lets the getter load the owner by UID from the data factory when an OWNER Guid property
 * holds a value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Marker, which can e.g. be put on with warehousing label or safety warnings
    /// </summary>
    public class IdMarker : ContentClass
    {
        public static Guid METACLASS_UID = new Guid("C9F6E757-21DC-46C5-8394-36A3B191C6B4");
        /// <summary>
        /// Returns null when the environment or its data factory is null; otherwise asks the
        /// factory for the meta class with METACLASS_UID.
        /// </summary>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment?.CYVIVEXDataFactory() == null)
            {
                return null;
            }
            return environment.CYVIVEXDataFactory().MetaClass(METACLASS_UID);
        }

        internal static bool IsSystemMetaClass(MetaClass metaClass)
        {
            // A null meta class gives false.
            return metaClass?.UID.Equals(METACLASS_UID) ?? false;
        }

        /// <summary>
        /// MetaClass, particularly MOName of the Owner object. Must not be null, when SetSave() is called.
        /// Needed for NoSQL data models, e.g. APO to identify the properties.
        /// </summary>
        public virtual MetaClass OwnertMetaClass
        {
            get
            {
                // A linked object that is not a MetaClass yields null.
                if(GetLinkedObject(SystemStrings.METACLASS) is MetaClass metaClass)
                {
                    return metaClass;
                }
                return null;
            }
            set
            {
                SetLinkedObject(SystemStrings.METACLASS, value);
            }
        }

        /// <summary>
        /// Reads and writes the same value as Owner, by calling it.
        /// </summary>
        public virtual BaseClass OWNER 
        {
            get
            {
                return Owner;
            }
            set
            {
               Owner = value;
            }
        }

        /// <summary>
        /// should be the human readable id of a real context. E.g. Asset assetNumber
        /// </summary>
        public virtual BaseClass Owner
        {
            get
            {
                // The Guid path needs both a known owner meta class and an OWNER GuidProperty that
                // has a value. In every other case the linked OWNER object is returned.
                MetaClass ownerMetaClass = OwnertMetaClass;
                if (null != ownerMetaClass && TryGetProperty("OWNER", out BaseProperty property))
                {
                    if (property is GuidProperty guidProperty)
                    {
                        if(guidProperty.Value.HasValue)
                        {
                            return Environment.CYVIVEXDataFactory().GetBaseObject(ownerMetaClass, guidProperty.Value.Value);
                        }
                    }
                }
                return GetLinkedObject(SystemStrings.OWNER);
            }
            set
            {
                SetLinkedObject(SystemStrings.OWNER, value);
                // Records the owner's meta class as well, or null when value is null, so the
                // getter's Guid lookup knows which class to load.
                OwnertMetaClass = value?.MetaClass;
            }
        }

        /// <summary>
        /// human readable code value, which is typically printed on a sticker which can be printed on a printer or rfid tag. Typically used, when a real physical material exists. 
        /// </summary>
        public virtual String Marker
        {
            get
            {
                // A missing MARKER property reads as the empty string, and the setter then does
                // nothing.
                if(TryGetProperty("MARKER", typeof(String), out BaseProperty property))
                {
                    return ((Property<String>)property).Value;
                }
                return "";
            }
            set
            {
                if(TryGetProperty("MARKER", typeof(String), out BaseProperty property))
                {
                    ((Property<String>)property).Value = value;
                }
            }
        }

        public virtual ScanMarkerType ScanMarkerType
        {
            get
            {
                // A missing property, or an int that is not a defined ScanMarkerType, reads as
                // Undefined.
                if(TryGetProperty("MARKER_TYPE", typeof(int), out BaseProperty property) && Enum.IsDefined(typeof(ScanMarkerType), ((Property<int>)property).Value))
                {
                    return (ScanMarkerType)((Property<int>)property).Value;
                }
                return ScanMarkerType.Undefined;
            }
            set
            {
                if (TryGetProperty("MARKER_TYPE", typeof(int), out BaseProperty property))
                {
                    ((Property<int>)property).Value = (int)value;
                }
            }
        }

        public static bool TryScanMarkers(CYVIVEXEnvironment environment, ScanMarkerType type, string code, out CYVIVEXClassList<IdMarker> markers)
        {
            markers = null;
            // An Undefined type or a missing meta class returns false and leaves markers null.
            if (type != ScanMarkerType.Undefined)
            {
                MetaClass metaClass = SystemMetaClass(environment);
                if (metaClass != null)
                {
                    Query query = Query.CreateTemporaryInstance(environment, metaClass);
                    // Index -1 equals MainPropertyDescriptor.NO_INDEX. The two criteria select
                    // markers whose MARKER equals code and whose MARKER_TYPE equals the type's int
                    // value.
                    query.AddSearchCriterion("MARKER", -1, code, QuerySearchItemOperator.Equals, true);
                    query.AddSearchCriterion("MARKER_TYPE", -1, (int)type, QuerySearchItemOperator.Equals, true);
                    markers = new CYVIVEXClassList<IdMarker>();
                    foreach (BaseClass obj in query.Evaluate())
                    {
                        if(obj is IdMarker marker)
                        {
                            // AddUnique drops a second hit with the same UID.
                            markers.AddUnique(marker);
                        }
                    }
                }
            }
            // markers can be a non-null empty list when the meta class exists but nothing matches;
            // the result is still false.
            return markers != null && markers.Count > 0;
        }

        /// <summary>
        /// Tries to find all markers of a specified host object.
        /// </summary>
        /// <param name="item">non null BaseClass object</param>
        /// <param name="type">typically bar code or QR code supported</param>
        /// <param name="markers">the markers of host</param>
        /// <returns>success</returns>
        public static bool TryGetMarkers(BaseClass item, ScanMarkerType type, out string[] markers)
        {
            markers = null;
            if (item == null)
            {
                throw new ArgumentNullException("Item must not be null!");
            }
            if (type != ScanMarkerType.Undefined)
            {
                MetaClass idMarkerSm = SystemMetaClass(item.Environment);
                if (idMarkerSm != null)
                {
                    Query query = Query.CreateTemporaryInstance(item.Environment, idMarkerSm);
                    // Here the search key is the host item's UID in OWNER, not a code.
                    query.AddSearchCriterion("OWNER", -1, item.UID, QuerySearchItemOperator.Equals, true);
                    query.AddSearchCriterion("MARKER_TYPE", -1, (int)type, QuerySearchItemOperator.Equals, true);
                    List<string> sl_markers = new List<string>();
                    foreach (BaseClass obj in query.Evaluate())
                    {
                        // Keeps only distinct, non-empty codes in first-seen order. Two markers
                        // reading "A1" plus one empty marker yield ["A1"].
                        if (obj is IdMarker marker && !string.IsNullOrEmpty(marker.Marker) && !sl_markers.Contains(marker.Marker))
                        {
                            sl_markers.Add(marker.Marker);
                        }
                    }
                    if (sl_markers.Count > 0)
                    {
                        // markers stays null unless at least one code was found.
                        markers = sl_markers.ToArray();
                    }
                }
            }
            return markers != null && markers.Length != 0;
        }
    }
}
