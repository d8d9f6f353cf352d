/*
 * Serves icon images stored as PNG data in the CUSTOMICON property. It also keeps a map from each
 * icon object's UID to the UIDs of objects reported as showing that icon.
 * ObjectWithIconClassification fills the map through ReportObjectWithIcon whenever it reads an
 * icon id. When the icon object is later registered here, every recorded dependent gets a
 * content-changed notification from the data provider. Reset clears the map along with the base
 * state.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classification
{
    public class IconClassification : CollectableClassification, IIconClassification
    {
        public static Guid GUID = new Guid("4EF3494D-A166-44C7-97F0-7A11EBC7E643");

        public static string ICON_PROPERTY_NAME = "CUSTOMICON";
        /// <summary>
        /// Keys are icon object UIDs and values are the objects that referenced them; for example,
        /// objects X and Y both reporting icon A gives {A: {X, Y}}.
        /// </summary>
        private IDictionary<Guid, ISet<Guid>> ObjectsWithIcons
        {
            get; set;
        }
        public IconClassification(string sessionId) : base(sessionId)
        {
            // Reset runs here so the map exists before any report or registration arrives.
            Reset();
        }

        public override Guid ClassificationUID
        {
            get
            {
                return GUID;
            }
        }
        protected override IEnumerable<string> PropertiesToPreload
        {
            get
            {
                return new string[] { ICON_PROPERTY_NAME };
            }
        }

        public virtual bool TryGetIcon(IContent content, out byte[] icon)
        {
            icon = null;
            PngIconData IconData = null;
            // True only when a non-null PngIconData is stored; its byte array may still be null.
            if (TryGetValue(content, ICON_PROPERTY_NAME, out IconData) && IconData != null)
            {
                icon = IconData.Value;
                return true;
            }
            return false;
        }
        public override void Reset()
        {
 	        base.Reset();
            ObjectsWithIcons = new Dictionary<Guid, ISet<Guid>>();
        }
        public override void RegisterInstance(Library.Interfaces.IWinXContent instance)
        {
            base.RegisterInstance(instance);
            if (instance != null)
            {
                ISet<Guid> set = null;
                // Only icon objects that some object has already reported trigger notifications.
                // For example, registering A with {A: {X, Y}} calls OnContentChanged for X and Y,
                // and nothing is called when DataProvider is null.
                if (ObjectsWithIcons.TryGetValue(instance.UID, out set) && set != null)
                {
                    foreach (var uid in set)
                    {
                        DataProvider?.OnContentChanged(uid);
                    }
                }
            }
        }
        public void ReportObjectWithIcon(Guid iconObjectUid, Guid objectWithIconUid)
        {
            if (ObjectsWithIcons != null)
            {
                ISet<Guid> set = null;
                if (!ObjectsWithIcons.TryGetValue(iconObjectUid, out set) || set == null)
                {
                    // Each icon's set is created on its first report, and the HashSet ignores
                    // repeated reports of the same object.
                    set = new HashSet<Guid>();
                    ObjectsWithIcons[iconObjectUid] = set;
                }
                set.Add(objectWithIconUid);
            }
        }

        
    }
}
