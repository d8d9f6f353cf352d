/*
 * Declares the UI customizing classification in the System.Classification.Document namespace. It
 * has one version meta property and names ArchiveClassification as its fixed parent.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class UICustomizingClassification : SystemClassification
    {
        public static Guid GUID = new Guid("9C13736D-5AA5-4C38-8129-9DC0AE99AA32");

        public UICustomizingClassification(CYVIVEXEnvironment environment)
            : base(GUID, environment)
        {
            CodedName = "SYSCLS_UI_CUSTOMIZING";
            CodedNamespace = "System.Classification.Document";
            CodedDescription = "UI Customizing classification object";

            #region Property Declaration
            // VERSION_PROPERTY_UID is declared below the constructor, but as a static readonly
            // field it is initialized before any instance is built, so the order of declarations
            // does not matter.
            DefineMetaProperties(new List<Guid> { VERSION_PROPERTY_UID });
            #endregion
        }
        
        /// <summary>
        /// This is a const, unlike the static string names in the sibling classes, so its value is
        /// compiled into the code that uses it.
        /// </summary>
        public const String VERSION_PROPERTY_NAME = "CUSTOMIZING_VERSION";
        public static readonly Guid VERSION_PROPERTY_UID = Guid.Parse("6d68d0bb-0f9d-42c7-8e07-204b3214b648");

        public override MetaClass Inheritance
        {
            get => Environment.CYVIVEXDataFactory().MetaClass(ArchiveClassification.GUID);

            set => throw new NotSupportedException();
        }
    }
}
