/*
 * Prepares and opens a local debug Visual Studio project. Configure loads LOCAL_DEBUG.csproj under
 * PhysicalPath and adds a Compile item for each listed file and a Reference item with a HintPath
 * for each listed assembly, all inside the project's first ItemGroup, then saves. Launch starts
 * LOCAL_DEBUG.sln from PhysicalPath. Stop is not supported and throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.SmartStudio.Modules.WebServices.ViewModels;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Diagnostics;

namespace CYVIVEX.SmartStudio.Modules.EnvironmentEditor.ViewModels
{
    public class VisualStudioViewModel : DeployableViewModel
    {
        #region Fields

        /// <summary>
        /// Replaced by the constructor argument, so the empty list only remains if the base class
        /// reads it before construction finishes.
        /// </summary>
        private List<string> _includeFiles = new List<string>();
        private List<string> _includeReferences = new List<string>();

        #endregion

        #region Constructors

        public VisualStudioViewModel(string name, string sourceFile, string physicalPath, List<string> includeFiles, List<string> includeReferences)
        {
            this.Name = name;
            this.SourceFile = sourceFile;
            this.PhysicalPath = physicalPath;
            this._includeFiles = includeFiles;
            this._includeReferences = includeReferences;
        }

        #endregion

        #region Public

        public override string ConfigFile
        {
            get { return PhysicalPath + "\\LOCAL_DEBUG\\LOCAL_DEBUG.csproj"; }
        }

        /// <summary>
        /// Entries are appended without checking for existing ones, so a second call adds them
        /// again; any exception returns false and leaves IsConfigured unchanged.
        /// </summary>
        public override bool Configure()
        {
            try
            {
                // Load.
                XDocument doc = XDocument.Load(this.ConfigFile);

                foreach (var file in this._includeFiles)
                {
                    SetIncludeFileSetting(doc, file);
                }

                foreach (var reference in this._includeReferences)
                {
                    SetIncludeReferenceSetting(doc, reference);
                }

                // Save.
                doc.Save(this.ConfigFile);

                this.IsConfigured = true;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        protected void SetIncludeFileSetting(XDocument doc, string value)
        {
            // New elements use the root's default namespace so they match the existing project
            // elements instead of being written with an empty namespace.
            XNamespace ns = doc.Root.GetDefaultNamespace();

            XElement itemGroup = doc.Descendants(ns + "ItemGroup").FirstOrDefault();

            // A project with no ItemGroup gets nothing added, and Configure still reports success.
            if (itemGroup != null)
            {
                XElement includeFile = new XElement(ns + "Compile");
                includeFile.Add(new XAttribute("Include", value));
                itemGroup.Add(includeFile);
            }
        }

        protected void SetIncludeReferenceSetting(XDocument doc, string value)
        {
            XNamespace ns = doc.Root.GetDefaultNamespace();

            XElement itemGroup = doc.Descendants(ns + "ItemGroup").FirstOrDefault();

            if (itemGroup != null)
            {
                XElement includeReference = new XElement(ns + "Reference");
                includeReference.Add(new XAttribute("Include", value));
                itemGroup.Add(includeReference);

                XElement ele_HintPath = new XElement(ns + "HintPath");
                // The hint path is relative to the project folder; for "Lib.dll" it becomes
                // "..\..\LOCAL_CONTENT\Injection\Lib.dll".
                ele_HintPath.Value = "..\\..\\LOCAL_CONTENT\\Injection\\"+value;
                includeReference.Add(ele_HintPath);
            }
        }

        public override bool Launch()
        {
            try
            {
                // Any exception while starting the solution file is caught, and false is returned.
                Process.Start(PhysicalPath+"\\LOCAL_DEBUG.sln");
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public override bool Stop()
        {
            // Always throws, so callers must not call Stop on this view model.
            throw new NotSupportedException();
        }

        #endregion
    }
}
