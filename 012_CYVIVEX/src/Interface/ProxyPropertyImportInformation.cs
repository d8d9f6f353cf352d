/*
 * Holds one property's import mapping: the source property and index, the target name, index and
 * type, a reference flag, the update mode, the external ID and a primary key flag. UpdateAllowed
 * uses the update mode to decide whether values may flow in a given direction.
 */
using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Interface
{
	public class ProxyPropertyImportInformation
	{
        public MetaProperty MetaProperty { get; set; }
        public int Index { get; set; }
        public string TargetPropertyname { get; set; }

        public int TargetIndex { get; set; }

        public PropertyTypes TargetPropertyType { get; set; }

		public bool ImportAsReference { get; set; }

		/// <summary>
		/// The attribute is metadata only and does not set the property's initial value.
		/// </summary>
		[System.ComponentModel.DefaultValue(ProxyUpdateModes.Undefined)]
		public virtual ProxyUpdateModes UpdateMode { get; set; }

		public string ExternalID { get; set; }
		public virtual bool IsExternalPK { get; set; }

		public ProxyPropertyImportInformation(MetaProperty mProperty, int index, string targetPropertyName, int targetIndex, PropertyTypes type)
		{
            MetaProperty = mProperty;
            Index = index;
            TargetIndex = targetIndex;
            TargetPropertyname = targetPropertyName;
            TargetPropertyType = type;
        }

        /// <summary>
        /// Proxy to CYVIVEX needs Client or a bidirectional mode, the other direction Master or a
        /// bidirectional mode.
        /// </summary>
        public bool UpdateAllowed(bool directionProxyToCyvivex)
		{
			// Both bidirectional modes allow either direction; Undefined and any mode not listed
			// yield false in both directions.
			if (directionProxyToCyvivex)
			{
				return UpdateMode == ProxyUpdateModes.Client || UpdateMode == ProxyUpdateModes.BiDirectional || UpdateMode == ProxyUpdateModes.BiDirectional_MasterInCaseOfConflict;
			}

			return UpdateMode == ProxyUpdateModes.Master || UpdateMode == ProxyUpdateModes.BiDirectional || UpdateMode == ProxyUpdateModes.BiDirectional_MasterInCaseOfConflict;
		}
	}
}
