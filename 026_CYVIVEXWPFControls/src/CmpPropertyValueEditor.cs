/*
 * Edits an object's property values by building one editor control for each meta property of the
 * object's meta class, then handing the object to the host base class, which binds and lays out
 * those controls. Setting CYVIVEXObject calls Activate. Activate clears the host, fills
 * MetaPropertyControls through GetMetaPropertyDisplayType, and only then assigns the object to the
 * base, so the base's deferred activation finds the full control list.
 */
using System.Windows;
using System.Windows.Controls;

using CYVIVEX.Kernel;
using CYVIVEX.Content;

namespace CYVIVEX.WPF.Controls
{
    public class CmpPropertyValueEditor : MetaProperties.CmpMetaPropertyHost
    {
        private BaseClass m_currentObject;

        /// <summary>
        /// Hides the base property with a BaseClass-typed one, so any object can be assigned here,
        /// while the base only ever receives it as a RelationalObject. Every set rebuilds all
        /// editors, even when the same object is assigned again.
        /// </summary>
        public new BaseClass CYVIVEXObject
        {
            get { return m_currentObject; }
            set
            {
                m_currentObject = value;
                Activate();

            }
        }

        public override bool AdminMode
        {
            get { return base.AdminMode; }
            set
            {
                base.AdminMode = value;
            }
        }
        /// <summary>
        /// Clearing base.CYVIVEXObject first empties the control list, so editors from the previous
        /// object do not pile up.
        /// </summary>
        private void Activate()
        {
            
            base.CYVIVEXObject = null;
            if (m_currentObject != null)
            {
                MetaClass m = m_currentObject.MetaClass;
                // Without a meta class the host stays cleared and shows no editors.
                if (m != null)
                {
                    foreach (MetaProperty mp in m.AllMetaProperties)
                    {
                        CYVIVEX.UIBase.MetaProperties.IUBIKMetaProperty uimp = GetMetaPropertyDisplayType(mp);
                        // PropertyName is the key the host later uses to find the matching
                        // property on the object, and a control whose name has no such property is
                        // left out.
                        uimp.PropertyName = mp.Name;
                        MetaPropertyControls.Add(uimp);
                    }
                    // If the object is not a RelationalObject, the cast gives null and the base
                    // setter then clears the controls just added.
                    base.CYVIVEXObject = m_currentObject as RelationalObject;

                }
            }
        }
        /// <summary>
        /// Maps a property type to its editor control and never returns null. DBINT, DBCHAR, DBTEXT
        /// and any unlisted type get a string editor, while DBINT32, for example, gets an Int32
        /// editor.
        /// </summary>
        private CYVIVEX.UIBase.MetaProperties.IUBIKMetaProperty GetMetaPropertyDisplayType(MetaProperty mp)
        {
            CYVIVEX.UIBase.MetaProperties.IUBIKMetaProperty res = null;
            switch (mp.PropertyType)
            {
                case PropertyTypes.DBINT:
                    res = new MetaProperties.CmpMPString();
                    break;

                case PropertyTypes.DBBOOLEAN:
                    res = new MetaProperties.CmpMPBoolean();
                    break;


                case PropertyTypes.DBCHAR:
                    res = new MetaProperties.CmpMPString();
                    break;

                case PropertyTypes.DBINT32:
                    res = new MetaProperties.CmpMPInt32();
                    break;

                case PropertyTypes.DBREAL:
                    res = new MetaProperties.CmpMPDouble();
                    break;
                case PropertyTypes.DBDATETIME:
                    res = new MetaProperties.CmpMPDateTime();
                    break;

                case PropertyTypes.DBUUID:
                    res = new MetaProperties.CmpMPGUID();
                    break;

                case PropertyTypes.DBFILEPATH:
                    res = new MetaProperties.CmpMPFileReference();
                    break;

                case PropertyTypes.DBGEOJSON:
                    res = new MetaProperties.CmpMPGeoData();
                    break;

                case PropertyTypes.DBTEXT:
                    res = new MetaProperties.CmpMPString();
                    break;

                default:
                    res = new MetaProperties.CmpMPString();
                    break;
            }

            return res;
        }
    }
}
