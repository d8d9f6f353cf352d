using System;
using CYVIVEX.Kernel;
using System.Collections.Generic;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V240;

namespace CYVIVEX.Content.ACM
{
    /// <summary>
    /// A meta class
    /// </summary>
    public interface IACMMetaDefintion
    {
        /// <summary>
        /// The UID
        /// </summary>
        Guid ID { get; set; }

        /// <summary>
        /// Display string
        /// </summary>
        string DisplayString { get; set; }

        /// <summary>
        /// check sum
        /// </summary>
        int SystemIdentifier { get; set; }

        /// <summary>
        /// Class type
        /// </summary>
        int ClassType { get; set; }

        /// <summary>
        /// Childdefinitions
        /// </summary>
        Guid[] ChildDefinitions { get; set; }

        /// <summary>
        /// Binary image
        /// </summary>
        byte[] Image { get; set; }

        /// <summary>
        /// Classifications
        /// </summary>
        Guid[] Classifications { get; set; }

        /// <summary>
        /// Adds metaproperties
        /// </summary>
        /// <param name="metaProperty"></param>
        /// <param name="metaClass"></param>
        /// <returns></returns>
        IACMMetaProperty AddMetaProperty(IMetaProperty metaProperty, IMetaClass metaClass);

        /// <summary>
        /// Adds selective lists
        /// </summary>
        /// <param name="selectiveList"></param>
        /// <returns></returns>
        bool AddSelectiveList(ISelectiveList selectiveList);

        /// <summary>
        /// Adds multilingual description strings
        /// </summary>
        /// <param name="descriptions"></param>
        void SetInternationalDescriptions(string[] descriptions);

        /// <summary>
        /// Adds validity borders
        /// </summary>
        /// <param name="validityItems"></param>
        void SetValidityBorderInformation(MetaDefsValidityBorderItem[] validityItems);

        /// <summary>
        /// Sets the list of the human readable hash relevant property names
        /// </summary>
        /// <param name="propertyNames"></param>
        void SetHashRelevantPropertyNames(string[] propertyNames);

    }

    /// <summary>
    /// A Meta Property
    /// </summary>
    public interface IACMMetaProperty
    {
        /// <summary>
        /// UID
        /// </summary>
        Guid ID { get; set; }

        /// <summary>
        /// Display Name 
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// System property type
        /// </summary>
        int PropertyType { get; set; }

        /// <summary>
        /// Unit string for numeric properties
        /// </summary>
        string Unit { get; set; }

        /// <summary>
        /// Display order in display string (deprecated)
        /// </summary>
        int OrderID { get; set; }
        
        /// <summary>
        /// Locked status. An artifact and not in use.
        /// </summary>
        bool Locked { get; set; }

        /// <summary>
        /// Format string for display feature
        /// </summary>
        string FormatString { get; set; }

        /// <summary>
        /// Order on display string generation
        /// </summary>
        int Priority { get; set; }

        /// <summary>
        /// Indexed Meta Properties means, that the property's content is holded in an array.
        /// This properties defines the size of the array.
        /// </summary>
        int IndexCount { get; set; }

        /// <summary>
        /// Intial value of the property.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value"></param>
        /// <param name="formatString"></param>
        void SetInitialValue(PropertyTypes type, string value, string formatString);

        /// <summary>
        /// Sets the initial value and, when given, the initial values of the indices.
        /// </summary>
        void SetInitialValue(PropertyTypes type, string value, string formatString, string[] indexValues);

        /// <summary>
        /// Marks a meta property delivered by a query scope (server side only, not serialized).
        /// </summary>
        bool IsQueryProperty { get; set; }

        /// <summary>
        /// Default value of the property.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value"></param>
        /// <param name="formatString"></param>
        void SetDefaultValue(PropertyTypes type, string value, string formatString);

        /// <summary>
        /// Referenced selective list
        /// </summary>
        Guid? SelectiveList { get; set; }

        /// <summary>
        /// Marks a meta property to check the plausibility when content object get validated
        /// </summary>
        bool NeedsValidation { get; set; }
		
    }

    /// <summary>
    /// Meta property version 2.13
    /// </summary>
    public interface IACMMetaProperty_V213 : IACMMetaProperty
    {
        /// <summary>
        /// Visibility like "Visible", "Hidden", "system_only
        /// "
        /// </summary>
        int Visibility { get; set; }

        /// <summary>
        /// sets a new order id
        /// </summary>
        /// <param name="orderID"></param>
        void UpdateOrderId(int orderID);
    }

    /// <summary>
    /// Meta Property version 2.44
    /// </summary>
    public interface IACMMetaProperty_V244 : IACMMetaProperty_V213
    {
        /// <summary>
        /// Array of classifications
        /// </summary>
        Guid[] Classifications { get; set; }
    }

    /// <summary>
    /// Meta Property version 2.62
    /// </summary>
    public interface IACMMetaProperty_V262 : IACMMetaProperty_V244
    {
        /// <summary>
        /// Lock status of the property
        /// </summary>
        int? LockStatus { get; set; }
    }

    /// <summary>
    /// Supports identification distict instances of the property (also if content content owner is a CopyExtendableContentAbstract
    /// </summary>
    public interface IACMGuidMetaProperty_V262 : IACMMetaProperty_V244
    {
        /// <summary>
        /// The relation query operator
        /// </summary>
        Guid? FilterQuery { get; set; }
    }

    /// <summary>
    /// A property value
    /// </summary>
    public interface IACMPropertyValue
    {
        /// <summary>
        /// Return the value
        /// </summary>
        /// <returns>UInt16, Int32, String, Double, Boolean, DateTime or null</returns>
        object GetValue();

        /// <summary>
        /// Returns an array of value if the property is indexed
        /// </summary>
        /// <returns></returns>
        object[] GetIndexValues();

        /// <summary>
        /// UID of the metaproperty behind
        /// </summary>
        Guid MetaPropertyID { get; set; }

        /// <summary>
        /// True if the distict property is not „editable“ defined by the round trip tool.
        /// </summary>
        bool Locked { get; }
    }

    /// <summary>
    /// Root interface for CYVIVEX serialized content objects.
    /// </summary>
    public interface IACMCyvivexContent
    {
        /// <summary>
        /// The content's UUID
        /// </summary>
        Guid UID { get; }

        /// <summary>
        /// The id of the meta class that describes the content.
        /// </summary>
        Guid MetaClassID { get; }

        /// <summary>
        /// returns an array of all property values
        /// </summary>
        /// <returns></returns>
        IACMPropertyValue[] GetPropertyValues();

        /// <summary>
        /// The content object on that this content (that can be of a higher version) is based on.
        /// </summary>
        IACMCyvivexContent OriginContent { get; }
    }

    /// <summary>
    /// Allows access to GroupRights
    /// </summary>
    public interface IAbstractRightsAdjustable
    {
        /// <summary>
        /// Rights stored for the whole object, as opposed to the per-property rights returned by
        /// GetPropertyRights. Callers can replace the whole array through the setter.
        /// </summary>
        GroupRight[] GroupRights { get; set; }

        /// <summary>
        /// reads the property rights 
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        GroupRight[] GetPropertyRights(string propertyName);
    }

    /// <summary>
    /// Abstract representation of content objects
    /// </summary>
    public interface IContentAbstract
    {
        /// <summary>
        /// Content this instance is based on
        /// </summary>
        IBaseClass OriginContent { get; }

        /// <summary>
        /// Content object ID
        /// </summary>
        Guid UID { get; }

        /// <summary>
        /// Versions
        /// </summary>
        int Version { get; }

        /// <summary>
        /// Flag if the object is deleted
        /// </summary>
        bool IsDeleted { get; }

        /// <summary>
        /// Equivalent to CYVIVEX V1.0
        /// </summary>
        string[] DisplayStrings { get; }

        /// <summary>
        /// ID of the owning metaclass
        /// </summary>
        Guid? MetaClassID { get; }

        /// <summary>
        /// Returns the metaproperty by name
        /// </summary>
        /// <param name="name">Name of property</param>
        /// <returns>Metaproperty or null</returns>
        IMetaProperty GetMetaProperty(string name);

        /// <summary>
        /// The properties of the content object
        /// </summary>
        List<IBaseProperty> Properties { get; }
    }

    /// <summary>
    /// Lazy loaded context as kind of relation
    /// </summary>
    public interface IContext
    {
        /// <summary>
        /// Returns a list of context scopes
        /// </summary>
        /// <returns></returns>
        List<IContextScope> ContextItems();
    }
    
    /// <summary>
    /// A context scope / slice
    /// </summary>
    public interface IContextScope
    {
        /// <summary>
        /// The id of the scope
        /// </summary>
        Guid UID { get; }

        /// <summary>
        /// The id under which the scope is known to its context
        /// </summary>
        Guid ScopeID { get; }

        /// <summary>
        /// Returns all related MetaProperties.
        /// </summary>
        /// <returns></returns>
        List<IMetaProperty> MetaProperties();

        /// <summary>
        /// Checks wheather the context knows a metaproperty that used to be defined in the old version of the customizing.
        /// </summary>
        /// <param name="mProp"></param>
        /// <returns></returns>
        bool WriteAccessOnProperty(IMetaProperty mProp);

        /// <summary>
        /// This method need to create a minimum information class which supports minimum diplay strings.
        /// </summary>
        /// <param name="content">Content object</param>
        /// <param name="context">Context</param>
        /// <returns>an abstract representation of the content object which supports the context</returns>
        IScopedContentAbstract CreateContentAbstract(IContentClass content, IContext context);

        /// <summary>
        /// This methods creates a minimum content abstract for short information transportation
        /// </summary>
        /// <param name="content">Content object</param>
        /// <param name="context">Context</param>
        /// <returns>an abstract representation of the content object which supports the context</returns>
        IScopedContentAbstract CreateContentAbstract(ViewSortInformation content, IContext context);

        /// <summary>
        /// This method creates scoped mini content abstract for metadefinitions
        /// </summary>
        /// <param name="content">Sort information</param>
        /// <param name="metaDefinition">Metadefinition</param>
        /// <returns>an abstract representation of the metadefinition which supports the context</returns>
        IScopedContentAbstract CreateContentAbstract(ViewSortInformation content, CYVIVEX.Service.MetaDefinition metaDefinition);

        /// <summary>
        /// Checks if the context implements a concrete interface
        /// </summary>
        /// <param name="classification"></param>
        /// <returns></returns>
        bool ImplementsInterface(IMetaClass classification);

        /// <summary>
        /// This method should return the version number of the first class in the context that defines the content type.
        /// </summary>
        /// <param name="contentObject"></param>
        /// <returns></returns>
        int DefinedForContent(IContentClass contentObject);

        /// <summary>
        /// Checks wheather a metaclass is in scope
        /// </summary>
        /// <param name="mc"></param>
        /// <returns></returns>
        int DefinedForMetaClass(IMetaClass mc);

        /// <summary>
        /// Initialized a meta definition. For OOTB context it provides default meta definitions
        /// </summary>
        /// <param name="metaDefinition">metadefinition to be initialized</param>
        /// <param name="context">context to be used</param>
        /// <returns>true if supported meta definition was provided</returns>
        bool InitializeMetaDefinition(IACMMetaDefintion metaDefinition, IContext context);
    }
}
