/*
 * Builds XML reports from content trees, saves them to local storage and opens them. CreateReport
 * turns the given objects and their locally held descendants into a Report through
 * CreateReportData. It serializes the report with an xml-stylesheet instruction and writes it to
 * the Reports folder. It then makes sure the XSL stylesheet that the report references exists
 * beside it, and the handle it returns is what OpenReport takes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Extensions;
using CYVIVEX.Library;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Utility.Utils;

namespace CYVIVEX.Utility.Reporting
{
    public class ReportUtils : IReportUtils
    {
        /// <summary>
        /// Reports and the stylesheet subfolder share this folder, and the relative href written
        /// into each report depends on that layout.
        /// </summary>
        public const string REPORTS_FOLDER = "Reports";
        public const StorageType REPORTS_STORAGE = StorageType.Local;
        public const string STYLESHEET_FOLDERNAME = "Stylesheet";
        public const string STYLESHEET_FILENAME = "stylesheet.xsl";
        /// <summary>
        /// A report file name is this timestamp, an underscore, the user name and REPORT_EXTENSION,
        /// so two reports by one user within the same second get the same name.
        /// </summary>
        public const string DATETIME_FORMAT_STRING = "yyyy-MM-dd_HH-mm-ss";
        public const string REPORT_EXTENSION = ".xml";

        public async Task LoadStylesheet()
        {
            string folderpath = $@"{REPORTS_FOLDER}\{STYLESHEET_FOLDERNAME}";

            var filepath = await Kernel.Kernel.LocalStorage.GetFileURI(STYLESHEET_FILENAME, folderpath, REPORTS_STORAGE);
            // The packaged copy is written only when none is available, so a stylesheet already in
            // local storage is kept as it is.
            if (!await Kernel.Kernel.LocalStorage.IsFileAvailable(filepath))
            {
                Uri source = new Uri("ms-appx:///Assets/Stylesheet/stylesheet.xsl");
                await Kernel.Kernel.LocalStorage.CopyFileFromUri(source, folderpath, REPORTS_STORAGE);
            }
        }

        public async Task<IReportHandle> CreateReport(IWinXContent callingObject, IEnumerable<IWinXContent> contentObjects, string username)
        {
            var reportData = CreateReportData(callingObject, contentObjects, username);

            // The href is relative to the report file, so it resolves to
            // Reports\Stylesheet\stylesheet.xsl, the file that LoadStylesheet provides.
            var processInstructions = new System.Tuple<string, string>("xml-stylesheet", "type=\"text/xsl\" href=\"Stylesheet/stylesheet.xsl\"");

            byte[] serilaizedData = XMLHelper.Serialize(reportData, processInstructions);
            var now = DateTime.Now;

            var filename = $"{now.ToString(DATETIME_FORMAT_STRING)}_{username}{REPORT_EXTENSION}";
            bool fileCreated = await Kernel.Kernel.LocalStorage.Save(serilaizedData, filename, REPORTS_FOLDER, REPORTS_STORAGE);
            // Called after every save attempt, whether the save succeeded or not.
            await LoadStylesheet();

            // A failed save returns null instead of a handle, and OpenReport returns false for a
            // null handle.
            ReportHandle handle = fileCreated ? new ReportHandle { FileName = filename } : null;
            return handle;
        }

        public Report CreateReportData(IWinXContent callingObject, IEnumerable<IWinXContent> contentObjects, string username)
        {
            Report report = new Report();
            // Only the first display string of the calling object labels the report, so
            // callingObject must have at least one display string.
            report.ReportContentParent = callingObject.DisplayStrings[0];
            report.ReportCreator = username;

            foreach (IWinXContent content in contentObjects)
            {
                report.Objects.Add(CreateReportContent(content));
            }

            return report;
        }

        /// <summary>
        /// Recursively maps a content object and its children; only children returned by the local
        /// data provider for ChildUIDs appear in the report.
        /// </summary>
        private ReportContent CreateReportContent(IWinXContent content)
        {
            var rcontent = new ReportContent { Type = content.MetaDefinition.DisplayString, DisplayStrings = content.DisplayStrings };

            // Properties stays null, not an empty list, when the content has no properties.
            if (content.Properties != null && content.Properties.Count > 0)
            {
                rcontent.Properties = new List<ReportProperty>();

                foreach (IProperty property in content.Properties)
                {
                    rcontent.Properties.Add(CreateReportProperty(property));
                }            
            }

            var localChildren = Kernel.Kernel.DataProvider.GetLocalContentObjects(content.ChildUIDs);

            // A null or empty result from the provider leaves Children null.
            if (localChildren != null && localChildren.Count > 0)
            {
                rcontent.Children = new List<ReportContent>();

                foreach (IWinXContent child in localChildren)
                {
                    var childContent = CreateReportContent(child);

                    rcontent.Children.Add(childContent);
                }
            }

            return rcontent;
        }

        private ReportProperty CreateReportProperty(IProperty property)
        {
            // The row's Name is the metadata description of the property, not its ID.
            return new ReportProperty
            {
                Type = property.MetaProperty.PropertyType,
                Name = property.MetaProperty.Description,
                DisplayValue = property.DisplayValue,
                ValidationTS = property.ValidationTS
            };
        }

        public async Task<bool> OpenReport(IReportHandle report)
        {
            if (report != null)
            {
                return await Kernel.Kernel.LocalStorage.LaunchFile(report.FileName, REPORTS_FOLDER, REPORTS_STORAGE, true);
            }
            return false;
        }
    }
}
