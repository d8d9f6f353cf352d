/*
 * Declares a line style enum and a set of classification interfaces that answer questions about
 * content objects. Every interface here extends IClassification, directly or through other
 * classification interfaces. Each one adds lookups for one aspect: AR markers and transforms,
 * visibility, annotations, alternative views, building levels, or child templates and counts. Many
 * lookups return a bool together with an out value.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Classes;

using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    public enum GeographyLineType {
        Solid,
        Dash
    }

    public interface IARContentTransformationClassification : IClassification
    {
        bool IsARContentTranslationObject(IWinXContent content);
        bool IsARContentRotationObject(IWinXContent content);
        bool IsARContentScaleObject(IWinXContent content);
        /// <summary>
        /// Translation and rotation come back as double arrays, while scale is a single double.
        /// </summary>
        double[] GetARContentTranslation(IWinXContent content);
        double[] GetARContentRotation(IWinXContent content);
        double GetARContentScale(IWinXContent content);
        bool IsARContentFacingCamera(IWinXContent content);
    }

    public interface IARItemVisibilityClassification : IClassification
    {
        /// <summary>
        /// The out value is a nullable bool, so callers must handle null as well as true or false.
        /// </summary>
        bool TryGetIsVisible(IWinXContent content, out bool? isVisible);
    }

    public interface IARMarkerClassification : IClassification
    {
        bool IsARMarker(IWinXContent content);
        bool IsGeoARMarker(IWinXContent content);
        bool IsDirectARMarker(IWinXContent content);
        int GetARMarkerID(IWinXContent content);
        double GetARMarkerSideLength(IWinXContent content);
        double[] GetARMarkerPosition(IWinXContent content);
        double[] GetARMarkerRotation(IWinXContent content);

        /// <summary>
        /// Reverse lookup from a marker ID to instance Guids; the result is a set, so it holds no
        /// Guid twice.
        /// </summary>
        ISet<Guid> GetInstancesWithARMarkerID(int id);
    }

    /// <summary>
    /// Works on plain IContent rather than IWinXContent, and can also write the marker ID back.
    /// </summary>
    public interface IARMarkerQueryClassification : IQueryClassification
    {
        int GetARMarkerID(IContent content);
        void SetARMarkerID(IContent content, int arMarkerID);
    }

    public interface IAlternativeViewClassification : IClassification, ICollectableClassification
    {
        bool TryGetParentUid(IContent content, out Guid parentUid);
        IList<IWinXContent> GetAlternativeViewChildren(IContent parent);
    }

    public interface IAnnotationsClassification : IClassification
    {
        bool TryGetAnnotations(IContent content, out byte[] annotations);
        bool TrySetAnnotations(IContent content, byte[] annotations);
    }

    public interface IBuildingLevelClassification : IPOIGroupClassification, IGeoClassification, ICollectableClassification
    {
        bool TryGetLevelIndex(IContent content, out Int32 index);
        bool TryGetLevelHeight(IContent content, out Double height);
    }
    public interface IChildAreaTemplateClassification : IClassification
    {
        bool TryGetTemplateName(IContent content, out String templateName);
    }

    public interface IChildInformationProviderClassification  : IClassification
    {
        bool TryGetDocumentCount(IContent content, out int count);
        bool TryGetNonDocumentCount(IContent content, out int count);

    }



    public interface IChildItemTemplateClassification : IClassification
    {
        bool TryGetTemplateName(IContent content, out String templateName);
    }

    /// <summary>
    /// DefinedBy has an overload that tests one definition and an overload that takes a sequence of
    /// definitions. FullfilledBy likewise tests one content, or maps a sequence of contents to
    /// results of type T.
    /// </summary>
    public interface IClassification
    {
        void Reset();
        IEnumerable<IClassificationProcessor> GetProcessors(IWinXContent content);

        bool DefinedBy(IMetaDefinition metaDefinition);
        IEnumerable<IMetaDefinition> DefinedBy(IEnumerable<IMetaDefinition> metaDefinitions);
        bool FullfilledBy(IWinXContent content);
        IEnumerable<T> FullfilledBy<T>(IEnumerable<IWinXContent> contents);

        bool PropertyRelatedHierarchy(IWinXContent content);
        bool IsPreloadProperty(IProperty property, IWinXContent content);
    }
}
