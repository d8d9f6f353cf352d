using System;
using CYVIVEX.Service;

namespace CYVIVEX.Abstract.Content
{
    /// <summary>
    /// Callers obtain all content, meta and selective-list objects here, so the concrete classes
    /// stay with the implementation.
    /// </summary>
    public interface IDataFactory
    {

        /// <summary>
        /// Create an MetaDefinition Instance in accordance with the DataFactory Implementation.
        /// </summary>
        /// <param name="uid">The Meta Definition UID</param>
        /// <returns></returns>
        IMetaDefinition CreateMetaDefinitionInstance(System.Guid uid);

        /// <summary>
        /// Gets an already existing Meta Definition of a desired subclass, without creating a new one with no information.
        /// </summary>
        /// <param name="uid">UID of metaDefinition</param>
        /// <returns></returns>
        IMetaDefinition GetExistingMetaDefinitionInstance(System.Guid uid);

        /// <summary>
        /// Create an MetaProperty Instance in accordance with the DataFactory Implementation
        /// </summary>
        /// <param name="uid">The MetaProperty UID</param>
        /// <returns></returns>
        IMetaProperty CreateMetaPropertyInstance(System.Guid uid);

        /// <summary>
        /// Creates an Instance of a SelectiveList. Since there exist types like ProductSelectiveList and SimpleSelectiveList,
        /// it might be important to call the correct Create Method of the factory!
        /// </summary>
        /// <param name="uid">The UID of the SelectiveList.</param>
        /// <param name="type">The underlying type used for this list</param>
        /// <returns>An implementation of ISelectiveList.</returns>
        ISelectiveList CreateSelectiveListInstance(System.Guid uid, PropertyTypes type);

        /// <summary>
        /// Returns an instance of a SelectiveItem, depending on the widest cast necessary for the elements,
        /// a SelectiveListItemWithInt, may be necessary for enabling usage of all elements in the list?
        /// </summary>
        /// <returns>A SelectiveListItem fitting into the preferences needed by the list.</returns>
        ISelectiveItem CreateSelectiveListItemInstance(PropertyTypes type);

        /// <summary>
        /// Create an Content Instance in accordance with the DataFactory Implementation
        /// </summary>
        /// <param name="uid">The Content UID</param>
        /// <param name="version">The Version of a Content</param>
        /// <returns></returns>
        IContent CreateContentInstance(System.Guid uid, 
            int version, 
            IMetaDefinition definition);

        IProperty<T> CreatePropertyInstance<T>(IMetaProperty metaProperty, bool applyInitialValues = false);
    }
}
