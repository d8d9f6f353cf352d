using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Service.DTO.V240;

namespace CYVIVEX.Content {
    /// <summary>
    /// Base interface for all CYVIVEX content classes (V1 only). 
    /// Consilidated because of namespace declaration conflict
    /// </summary>
    public interface IContentClass : IBaseClass {
        /// <summary>
        /// Display name
        /// </summary>
        string Name { get;}

        /// <summary>
        /// Display description
        /// </summary>
        string Description { get;}

        /// <summary>
        /// Namespace of content object
        /// </summary>
        string Namespace { get; }

        /// <summary>
        /// trys to access the property by iit's name.
        /// </summary>
        /// <param name="propertyName">Name of the property</param>
        /// <param name="propery">Output of the property</param>
        /// <returns>Flag wheather the property could be found</returns>
        bool TryGetBaseProperty(string propertyName, out IBaseProperty propery);

        /// <summary>
        /// Loads the specified content object with the specified 
        /// unique Id (surrogate ID).
        /// </summary>
        /// <param name="uid">the unique id of the object.</param>
        /// <returns>The loaded content object</returns>
        IContentClass LoadContentObject(Guid uid);

        /// <summary>
        /// Get the HasCode for a bunch of Properties
        /// </summary>
        /// <param name="propertyNames"></param>
        /// <returns></returns>
        int GetHashCode(string[] propertyNames);

        /// <summary>
        /// hook for hard coded GroupRights
        /// </summary>
        /// <param name="defaultRights"></param>
        /// <returns></returns>
        IEnumerable<GroupRight> CustomGroupRights(IEnumerable<GroupRight> defaultRights);

        /// <summary>
        /// hook for hard coded GroupRights for Properties
        /// </summary>
        /// <param name="metaPropertyName"></param>
        /// <param name="defaultRights"></param>
        /// <returns></returns>
        IEnumerable<GroupRight> CustomPropertyGroupRights(string metaPropertyName, IEnumerable<GroupRight> defaultRights);
    }
}
