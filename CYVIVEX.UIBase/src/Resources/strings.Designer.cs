namespace CYVIVEX.UIBase.Resources
{


    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class strings
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal strings()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CYVIVEX.UIBase.Resources.strings", typeof(strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The value is not valid for this property.
        /// </summary>
        public static string CellExpressionError
        {
            get
            {
                return ResourceManager.GetString("CellExpressionError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Content.
        /// </summary>
        public static string Content
        {
            get
            {
                return ResourceManager.GetString("Content", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Copy.
        /// </summary>
        public static string Copy
        {
            get
            {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string Delete
        {
            get
            {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string DeleteCaption
        {
            get
            {
                return ResourceManager.GetString("DeleteCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Switch between all children and folders.
        /// </summary>
        public static string DeselectAllViews
        {
            get
            {
                return ResourceManager.GetString("DeselectAllViews", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Do you really want to delete &apos;{0}&apos;?.
        /// </summary>
        public static string DoYouReallyWantToDelete1
        {
            get
            {
                return ResourceManager.GetString("DoYouReallyWantToDelete1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to There are {0} instances; only the {1} newest are listed.
        /// </summary>
        public static string HighNumberOfInstancesReduced
        {
            get
            {
                return ResourceManager.GetString("HighNumberOfInstancesReduced", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New.
        /// </summary>
        public static string New
        {
            get
            {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        public static string Remove
        {
            get
            {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        public static string Save
        {
            get
            {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save all.
        /// </summary>
        public static string SaveAll
        {
            get
            {
                return ResourceManager.GetString("SaveAll", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save relation.
        /// </summary>
        public static string SaveRelation
        {
            get
            {
                return ResourceManager.GetString("SaveRelation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Views.
        /// </summary>
        public static string Views
        {
            get
            {
                return ResourceManager.GetString("Views", resourceCulture);
            }
        }
    }
}
