/*
 * Builds a new content object from an existing meta definition, which is looked up by its UID
 * through the factory passed to the constructor. The new content gets a freshly generated GUID and
 * version 0. For each meta property of the definition, one typed property is created and attached,
 * with the value type chosen by the property's type. If there is no factory or no matching
 * definition, the result is null.
 */
namespace CYVIVEX.WinX.DataService
{
    using System;
    using CYVIVEX.WinX.DataProvider.Interfaces;
    using CYVIVEX.WinX.Library.Classes;


    /// <summary>
    /// Klasse, die anhang einer vorhandenen Metadefinition eine neue Instanz des Typs Content erzeugt, hierbei
    /// werden die ensprechenden ContentPropertyOBjekte abhängig von den Property-Defs erstellt. Auch für diese wird der GUID
    /// vergeben. Structure wird im Fabric-Projekt gleich zu anfang hart hinzugefügt!
    /// </summary>
    public class ContentManager : IContentManager
    {
        #region variables

        /// <summary>
        /// Fabrik
        /// </summary>
        private CYVIVEX.Abstract.Content.IDataFactory m_factory = null;

        #endregion variables

        #region constructor

        /// <summary>
        /// Konstruktor für neuen ContentManger
        /// </summary>
        public ContentManager(CYVIVEX.Abstract.Content.IDataFactory factory)
        {
            // The factory may be null; CreateContent then returns null instead of throwing.
            m_factory = factory;
        }

        #endregion constructor

        #region methods

        /// <summary>
        /// erstellt ein neues IContent-Objekt mit dem entsprechenden UID
        /// </summary>
        public virtual CYVIVEX.Abstract.Content.IContent CreateContent(Guid uid)
        {
            if (m_factory != null)
            {
                // The uid argument identifies the meta definition, not the content; the returned
                // content carries a different, newly generated UID.
                var metaDefinition = m_factory.GetExistingMetaDefinitionInstance(uid);

                if (metaDefinition != null)
                {
                    // Because a new GUID is generated on every call, two calls with the same
                    // definition uid yield two distinct content objects.
                    var newUid = System.Guid.NewGuid();

                    // content erstellen
                    var newObject = m_factory.CreateContentInstance(newUid, 0, metaDefinition);

                    // Each meta property yields at most one property, and properties are added in
                    // the order MetaProperties enumerates them.
                    foreach (CYVIVEX.Abstract.Content.IMetaProperty prop in metaDefinition.MetaProperties)
                    {
                        // This stays null for any property type without a case below, so such
                        // properties are silently left out of the new content.
                        CYVIVEX.Abstract.Content.IProperty newProp = null;

                        // property erstellen
                        switch (prop.PropertyType)
                        {
                            // Value types use nullable type arguments (Bool becomes bool?, Int
                            // becomes int?), so a freshly created property can hold no value.
                            case CYVIVEX.Abstract.Content.PropertyTypes.Bool:
                                newProp = m_factory.CreatePropertyInstance<bool?>(prop, true);
                                break;
                            case CYVIVEX.Abstract.Content.PropertyTypes.Char:
                                // Char, Color and Document all map to string properties; only the
                                // meta property distinguishes them afterwards.
                                newProp = m_factory.CreatePropertyInstance<string>(prop, true);
                                break;
                            case CYVIVEX.Abstract.Content.PropertyTypes.Int:
                                newProp = m_factory.CreatePropertyInstance<int?>(prop, true);
                                break;
                            case CYVIVEX.Abstract.Content.PropertyTypes.Double:
                                newProp = m_factory.CreatePropertyInstance<double?>(prop, true);
                                break;
                            case CYVIVEX.Abstract.Content.PropertyTypes.DateTime:
                                newProp = m_factory.CreatePropertyInstance<DateTime?>(prop, true);
                                break;
                            case CYVIVEX.Abstract.Content.PropertyTypes.Guid:
                                newProp = m_factory.CreatePropertyInstance<Guid?>(prop, true);
                                break;
                            case CYVIVEX.Abstract.Content.PropertyTypes.GeoData:
                                newProp = m_factory.CreatePropertyInstance<CYVIVEX.Service.GeoData>(prop, true);
                                break;
                            case CYVIVEX.Abstract.Content.PropertyTypes.Color:
                                newProp = m_factory.CreatePropertyInstance<string>(prop, true);
                                break;
                            case CYVIVEX.Abstract.Content.PropertyTypes.Document:
                                newProp = m_factory.CreatePropertyInstance<string>(prop, true);
                                break;
                            case CYVIVEX.Abstract.Content.PropertyTypes.Icon:
                                newProp = m_factory.CreatePropertyInstance<CYVIVEX.Service.PngIconData>(prop, true);
                                break;
                        }

                        // add props
                        if (newProp != null)
                        {
                            // The null check keeps unhandled property types from being added as
                            // null entries.
                            newObject.AddPropertyValue(newProp);
                        }
                    }
                    return newObject;
                }
            }

            // Reached when either the factory or the definition is missing, so callers must check
            // the result for null.
            return null;
        }

        #endregion methods
    }
}
