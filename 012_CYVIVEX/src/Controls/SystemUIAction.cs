/*
 * Serves as the base for the drag-and-drop UI actions. Subclasses supply Apply, IsApplicable,
 * IsFullfilled, a title and a description, and share GetDragDropParameters to pick the drag source
 * and drop target out of the parameter list. The class also builds a shared list of action
 * providers once, under a lock, and hands out copies of it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using CYVIVEX.Interface;
using CYVIVEX.Injection;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classes.DataObjects.Visualization;

namespace CYVIVEX.Controls
{
    /// <summary>
    /// Abstract base for system actions that need pre- and postprocessing
    /// </summary>
    public abstract class SystemUIAction : IUIAction
    {
        #region Private Fields
        /// <summary>
        /// Filled on the first call to GetAllSystemUIProviders and never reset; reads and the
        /// one-time fill are guarded by systemUILock.
        /// </summary>
        private static List<IUIActionProvider> UIActionProvider = null;
        private static object systemUILock = new object();
        #endregion Private Fields

        #region Public Properties

        public virtual Guid ID
        {
            get
            {
                // Yields a new value on each read, so a subclass that keeps this default has no
                // stable ID; the three actions shown override it.
                return Guid.NewGuid();
            }
        }

        public string Description
        {
            get
            {
                return this.GetDescription();
            }
        }

        public string Title
        {
            get
            {
                return GetTitle();
            }
        }

        #endregion Public Properties

        #region Public Methods

        public static List<IUIActionProvider> GetAllSystemUIProviders()
        {
            lock (systemUILock)
            {
                // Implements singleton, becaue providers are completely stateless and can be used simultaneously without problems
                if (UIActionProvider == null)
                {
                    UIActionProvider = new List<IUIActionProvider>();
                    UIActionProvider.Add(new ClassificationForMetaClassActionProvider());
                    UIActionProvider.Add(new ClassificationForScopeActionProvider());
                    UIActionProvider.Add(new MetaPropertiesToScopeActionProvider());
                    UIActionProvider.Add(new MetaProxieActionProvider());
                    UIActionProvider.Add(new CreateScopeActionProvider());
                    UIActionProvider.Add(new ViewItemActionProvider());
                }
            }
            
            // Return a copy of full list so user cannot corrupt the static one
            List<IUIActionProvider> ret = new List<IUIActionProvider>();
            // Only the list is copied; every call hands back the same shared provider instances.
            ret.AddRange(UIActionProvider);
            return ret;
        }

        public abstract void Apply(UIActionKey key, IEnumerable<IUIActionParameter> parameters);



        public abstract bool IsApplicable(UIActionKey key, IEnumerable<IUIActionParameter> parameters);

        public abstract bool IsFullfilled(UIActionKey key, IEnumerable<IUIActionParameter> parameters);

        #endregion Public Methods

        #region Protected Methods

        protected abstract string GetDescription();

        protected abstract string GetTitle();



        /// <summary>
        /// The loop does not stop at a match, so if several parameters carry the same key the last
        /// one wins; null entries are skipped.
        /// </summary>
        protected virtual void GetDragDropParameters(IEnumerable<IUIActionParameter> parameters, out IUIActionParameter dragSource, out IUIActionParameter dropTarget)
        {
            dragSource = null;
            dropTarget = null;

            // Explicity get the dragsource and droptarget
            if (parameters != null)
            {
                foreach (var param in parameters)
                {
                    if (param != null && param.Key == ParameterKey.DragSource)
                        dragSource = param;

                    if (param != null && param.Key == ParameterKey.DropTarget)
                        dropTarget = param;
                }
            }
            // Returns nulls for both unless both objects are present, so every action's null checks
            // on these outputs decide applicability.
            if (dragSource?.Parameter == null || dropTarget?.Parameter == null)
            {
                dragSource = null;
                dropTarget = null;
            }
        }
        #endregion Protected Methods
    }
}
