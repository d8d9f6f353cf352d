/*
 * Parameter types that carry the objects a create action starts from. The abstract base holds an
 * untyped Tag, and each subclass adds the source, target or reference for one kind of creation.
 * NameCreatorRule chooses its name and description format by testing which of these subclasses it
 * receives.
 */
using System;

namespace CYVIVEX.Kernel
{
    public abstract class ActionParameter
    {
        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        public virtual Object Tag
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Relation names and descriptions join the Source and Target names; when either is null, its
    /// name and the separator are left out.
    /// </summary>
    public class CreateRelationActionParameter
        : ActionParameter
    {
        public virtual MetaClass Source
        {
            get;
            set;
        }

        public virtual MetaClass Target
        {
            get;
            set;
        }
    }

    public class CreateReferenceActionParameter
        : ActionParameter
    {
        public virtual MetaClass ReferenceSource
        {
            get;
            set;
        }
    }

    public class CreateReferenceMetaPropertyActionParameter
        : ActionParameter
    {
        public virtual Reference Reference 
        {
            get;
            set;                
        }
    }

    public class CreateScopeActionParameter
        : ActionParameter
    {
        public virtual RelationalObject Source
        {
            get;
            set;
        }
    }

    public class CreateViewItemActionParameter
        : ActionParameter
    {
        public virtual RelationalObject Source
        {
            get;
            set;
        }
    }
}
