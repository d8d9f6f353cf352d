/*
 * Data shapes returned by the service: content with child ids and a deleted flag, a level delta of
 * contents and relations, a comparable Guid with its own deleted flag, and a typed parent-child
 * relation with nullable ends.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.LiveValues;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IServiceContent
    {
        IContent Content { get; set; }
        IList<IServiceGuid> ChildUIDs { get; set; }
        bool IsDeleted { get; set; }
    }

    public interface IServiceContentLevelDelta
    {
        IList<IServiceContent> Contents { get; set; }
        IList<IServiceRelation> Relations { get; set; }
    }

    public interface IServiceGuid : IComparable<IServiceGuid>
    {
        Guid Guid { get; }
        bool IsDeleted { get; }
    }

    public interface IServiceRelation
    {
        ServiceRelationType Type { get; }
        Guid? Parent { get; }
        Guid? Child { get; }
        bool IsDeleted { get; }
    }

    /// <summary>
    /// Root is 0, Infrastructure 1 and Hierarchy 2; Content and ContentLevel also equal 2, so a
    /// switch cannot list them as separate cases, and ToString on 2 may return any of the three
    /// names.
    /// </summary>
    public enum ServiceRelationType
    {
        Root,
        Infrastructure,
        Hierarchy,

        // Names the WinX service proxies (019) and the data provider (020) give every relation
        // below the root and infrastructure.
        Content = Hierarchy,
        ContentLevel = Hierarchy
    }
}
