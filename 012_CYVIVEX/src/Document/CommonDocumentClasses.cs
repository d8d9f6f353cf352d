using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CYVIVEX.Content;
using CYVIVEX.Injection;
using CYVIVEX.Injection.Plugins.Interfaces;
using CYVIVEX.Kernel;
using CYVIVEX.Service.DTO.V220;

namespace CYVIVEX.Document
{
    /// <summary>
    /// The DocumentManager is used to work with DocumentClass
    /// </summary>
    public class DocumentManager
    {
        public DocumentManager(CYVIVEXEnvironment environment)
        {
            Environment = environment;
        }

        public CYVIVEXEnvironment Environment { get; set; }

        /// <summary>
        /// Returns the content of a document as a stream, using a responsible external document provider
        /// if there is one, otherwise the file system of the environment.
        /// </summary>
        /// <param name="document">The document object</param>
        /// <param name="session">The session, used by session aware document providers</param>
        /// <returns>A stream</returns>
        public Stream GetDocumentStream(DocumentClass document, IUBIKSession session = null)
        {
            // Provider lookup order: plain external providers first, then session-aware ones (only
            // when a session is given), then the environment file system. The first provider that
            // claims the document wins, so one claimed by both kinds is always served by the plain
            // provider.
            var im = Environment.GetInjectionManager();

            var providerTypes = im.PluginTypes<IExternalDocumentProvider>(TargetApplication.IDESK);

            foreach (var t in providerTypes)
            {
                // A fresh provider instance is created for every plugin type on every call, so
                // providers must have a public parameterless constructor and must not rely on
                // state kept between calls. Types that do not implement the interface are skipped
                // because the cast yields null.
                var instance = Activator.CreateInstance(t) as IExternalDocumentProvider;
                if (instance != null && instance.IsResponsibleForExternalDocument(document))
                {
                    return instance.GetDocumentStream(document);
                }
            }

            // Session-aware providers are never asked without a session, even if they would claim
            // the document.
            if (session != null)
            {
                var providerTypesBySession = im.PluginTypes<IExternalSessionAwareDocumentProvider>(TargetApplication.IDESK);

                foreach (var t in providerTypesBySession)
                {
                    var instance = Activator.CreateInstance(t) as IExternalSessionAwareDocumentProvider;
                    if (instance != null && instance.IsResponsibleForExternalDocument(document, session))
                    {
                        return instance.GetDocumentStream(document, session);
                    }
                }
            }



            // Local documents are read from their local path. All others go through FullPath, so a
            // document flagged local with an unset local path is not fetched from FullPath.
            if (document.IsLocalDoc)
            {
                return Environment.FileSystem.DownloadToStream(document.LocalFullPath);
            }

            return Environment.FileSystem.DownloadToStream(document.FullPath);
        }
    }

    /// <summary>
    /// The ReportDocuemnt defines the meta-attributes of a report instance.
    /// </summary>
    public class ReportDocument : ContentClass
    {
        /// <summary>
        /// Returns the meta-class definition of a report instance.
        /// </summary>
        /// <param name="environment">The environment</param>
        /// <returns>MetaClass definition</returns>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
            {
                return environment.GetSystemMetaClass(SystemObjects.REPORTDOCUMENT);
            }
            return null;
        }

        /// <summary>
        /// A pointer to the report template object.
        /// If no template is linked, the template given by the default value of the META-attribute is returned.
        /// </summary>
        public virtual ReportTemplate Template
        {
            get
            {
                ReportTemplate template = null;
                // Precedence: an explicitly linked template wins over the default value of the
                // meta-attribute. A linked object that is not a ReportTemplate raises an assertion
                // instead of falling back to the default.
                BaseClass linkedTemplate = GetLinkedObject(SystemStrings.REPORTTEMPLATE);
                if (linkedTemplate == null)
                {
                    template = GetTemplateByDefaultValue();
                }
                else if (linkedTemplate is ReportTemplate)
                {
                    template = (ReportTemplate)linkedTemplate;
                }
                else
                {
                    CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodInfo.GetCurrentMethod(), 11300, this);
                }
                return template;
            }
            set
            {
                SetLinkedObject(SystemStrings.REPORTTEMPLATE, value);
            }
        }

        /// <summary>
        /// Resolves the template from the pool default value of the REPORTTEMPLATE system property.
        /// Returns null when the system string, either meta class, the property or a parseable Guid
        /// is missing, or when the object found is not a ReportTemplate.
        /// </summary>
        private ReportTemplate GetTemplateByDefaultValue()
        {
            string templatePropertyName = null;
            if (Environment.TryGetSystemString(SystemStrings.REPORTTEMPLATE, out templatePropertyName))
            {
                MetaClass templateMetaClass = ReportTemplate.SystemMetaClass(Environment);
                if (MetaClass != null && templateMetaClass != null)
                {
                    MetaProperty templateMetaProperty = MetaClass.GetMetaProperty(templatePropertyName);
                    Guid templateObjectGuid;
                    if (templateMetaProperty != null && templateMetaProperty is SystemMetaProperty && Guid.TryParse(((SystemMetaProperty)templateMetaProperty).PoolDefaultValue(MetaClass), out templateObjectGuid))
                    {
                        BaseClass templateByDefault = Environment.CYVIVEXDataFactory().GetBaseObject(templateMetaClass, templateObjectGuid);
                        if (templateByDefault != null && templateByDefault is ReportTemplate)
                        {
                            return (ReportTemplate)templateByDefault;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets or sets a pointer to the linked report object.
        /// </summary>
        public virtual BaseClass ReportObject
        {
            get
            {
                return GetLinkedObject(SystemStrings.REPORTOBJECT);
            }
            set
            {
                SetLinkedObject(SystemStrings.REPORTOBJECT, value);
            }
        }

        /// <summary>
        /// Gets or sets a pointer to the linked report query object.
        /// </summary>
        public virtual IQuery ReportQuery
        {
            get
            {
                BaseClass query = GetLinkedObject(SystemStrings.REPORTQUERY);
                if (query is IQuery)
                {
                    return (IQuery)query;
                }
                // Reached both when no query is linked and when the linked object is not an
                // IQuery, so an empty link also raises the assertion.
                CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodInfo.GetCurrentMethod(), 11301, this);
                return null;
            }
            set
            {
                // Values that are not BaseClass instances, including null, are ignored, so this
                // setter cannot clear the link.
                if (value is BaseClass)
                {
                    SetLinkedObject(SystemStrings.REPORTQUERY, (BaseClass)value);
                }
            }
        }

        /// <summary>
        /// Gets or sets a pointer to the linked report view instance.
        /// </summary>
        public virtual IView ReportView
        {
            get
            {
                BaseClass query = GetLinkedObject(SystemStrings.REPORTVIEW);
                if (query != null && query is IView)
                {
                    return (IView)query;
                }
                return null;
            }
            set
            {
                if (value is BaseClass)
                {
                    SetLinkedObject(SystemStrings.REPORTVIEW, (BaseClass)value);
                }
            }
        }

        /// <summary>
        /// Returns the report type of the linked report template pointer.
        /// </summary>
        public virtual ReportType ReportType
        {
            get
            {
                // Template can fall back to the meta-attribute default, so the report type may
                // come from a template that is not linked.
                ReportTemplate template = Template;
                if (template != null)
                {
                    return template.ReportType;
                }
                return ReportType.Unknown;
            }
        }


        /// <summary>
        /// The template file is copied into the report location only when no report file exists
        /// yet, so an existing report is never overwritten by a later save. A failed copy cancels
        /// the save. With no template, or an empty template path, the save proceeds without a file.
        /// </summary>
        protected override void OnBeforeSave(ref bool cancel)
        {
            ReportTemplate template = Template;
            // The extension comes from ReportType. An Unknown type gives an empty extension, so
            // the file is checked and stored without an extension.
            if (template != null && !Environment.FileSystem.FileExists(DocumentTypes.Report, UID, ReportTemplate.DefaultExtension(this.ReportType)))
            {
                string path = template.TemplateFullpath;
                if (!string.IsNullOrEmpty(path))
                {
                    //try to copy template file to general report template document location.
                    cancel = !Environment.FileSystem.CopyFile(path, DocumentTypes.Report, UID, ReportTemplate.DefaultExtension(this.ReportType), true);
                }
            }

            base.OnBeforeSave(ref cancel);
        }


        /// <summary>
        /// Returns the absolute path of the report instance. This path targets the file in the file cache on the executing client
        /// (it may or may not exist on the client -> value of the FileSystem.FileExists(DocumentTypes.Report, UID))
        /// </summary>
        public virtual string FullPath
        {
            get
            {
                // Depends on ReportType, so changing the template's type moves this path to a
                // different file extension.
                return Environment.FileSystem.GetFilePath(DocumentTypes.Report, UID, ReportTemplate.DefaultExtension(this.ReportType));
            }
        }
    }

    /// <summary>
    /// This class defines the meta-model of a representative template document.
    /// </summary>
    public class ReportTemplate : ContentClass
    {
        private const string excel_extension = ".xlsx";
        private const string excelWithMacro_extension = ".xlsm";
        private const string visio_extension = ".vsd";

        /// <summary>
        /// Converts an int system value to the report type
        /// </summary>
        /// <param name="type">The report type value</param>
        /// <returns>Return the report type, if not defined return ReportType.Unknown</returns>
        public static ReportType ConvertToReportType(int type)
        {
            // Values outside the enum, such as ones read from stored data, map to Unknown instead
            // of an undefined enum value.
            if (Enum.IsDefined(typeof(ReportType), type))
            {
                return (ReportType)type;
            }
            else
            {
                return ReportType.Unknown;
            }
        }

        public static string DefaultExtension(ReportType type)
        {
            switch (type)
            {
                case ReportType.Excel:
                    return excel_extension;
                case ReportType.ExcelWithMacro:
                    return excelWithMacro_extension;
                case ReportType.Visio:
                    return visio_extension;
                default:
                    // An empty extension for Unknown or unlisted types. Callers still build file
                    // paths with it.
                    return "";
            }
        }

        /// <summary>
        /// Returns the meta-class definition of a report template instance.
        /// </summary>
        /// <param name="environment">The environment</param>
        /// <returns>MetaClass definition</returns>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
            {
                return environment.GetSystemMetaClass(SystemObjects.REPORTTEMPLATE);
            }
            return null;
        }

        /// <summary>
        /// Gets or sets the report type.
        /// </summary>
        public virtual ReportType ReportType
        {
            get
            {
                BaseProperty val;
                // A missing or null REPORTTYPE property reads as Unknown.
                if (TryGetSystemProperty(SystemStrings.REPORTTYPE, typeof(Property<int>), out val) && !val.IsNull())
                {
                    return ConvertToReportType(((Property<int>)val).Value);
                }
                return ReportType.Unknown;
            }
            set
            {
                BaseProperty val;
                // If the property is absent the assignment is silently dropped.
                if (TryGetSystemProperty(SystemStrings.REPORTTYPE, typeof(Property<int>), out val))
                {
                    ((Property<int>)val).Value = (int)value;
                }
            }
        }

        /// <summary>
        /// Return the full path of the template document.
        /// </summary>
        public virtual string FullPath
        {
            get
            {
                BaseProperty val;
                if (TryGetSystemProperty(SystemStrings.FILEPATH, typeof(Property<string>), out val) && !val.IsNull())
                {
                    return Convert.ToString(val.GetValue());
                }
                return "";
            }
            set
            {
                BaseProperty val = null;
                if (TryGetSystemProperty(SystemStrings.FILEPATH, typeof(Property<string>), out val))
                {
                    ((Property<string>)val).Value = value;
                }
            }
        }

        /// <summary>
        /// Returns the absolute path of the template document. This path targets the file in the file cache on the executing client
        /// (it may or may not exist on the client -> value of the FileSystem.FileExists(DocumentTypes.Template, UID))
        /// </summary>
        public virtual string TemplateFullpath
        {
            get
            {
                return Environment.FileSystem.GetFilePath(DocumentTypes.Template, UID, DefaultExtension(this.ReportType));
            }
        }

        /// <summary>
        /// A template can only be saved when its file exists in the file system. If missing, it is
        /// copied from the FILEPATH source without overwriting. An Unknown type, a missing source
        /// file or a failed copy sets cancel, so such templates are never saved.
        /// </summary>
        protected override void OnBeforeSave(ref bool cancel)
        {
            //Verify that source files exists in the file system. If not try to copy the file from the original source folder given by FILEPATH prop.
            bool template_saved = false;
            ReportType reportType = this.ReportType;
            if (reportType != ReportType.Unknown)
            {
                template_saved = Environment.FileSystem.FileExists(DocumentTypes.Template, UID, DefaultExtension(reportType));
                if (!template_saved)
                {
                    string path = FullPath;
                    if (System.IO.File.Exists(path))
                    {
                        template_saved = Environment.FileSystem.CopyFile(path, DocumentTypes.Template, UID, DefaultExtension(reportType), false);
                    }
                }
            }
            // This overwrites any cancel value passed in, so an earlier request to cancel is
            // cleared when the file is present.
            cancel = !template_saved;
            base.OnBeforeSave(ref cancel);
        }
    }

    /// <summary>
    /// The SystemImageManager holds the landscape and portrait background images.
    /// </summary>
    public class SystemImageManager : ContentClass
    {
        private const string PROP_IMAGE_LANDSCAPE =  "IMAGE_LANDSCAPE";
        private const string PROP_IMAGE_PORTRAIT = "IMAGE_PORTRAIT";

        public SystemImageManager()
        {

        }

        /// <summary>
        /// Returns the meta-class definition of a system image manager instance.
        /// </summary>
        /// <param name="environment">The environment</param>
        /// <returns>MetaClass definition</returns>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
            {
                return environment.GetSystemMetaClass(SystemObjects.SYSTEMIMAGEMANAGER);
            }
            return null;
        }

        public string GetBackGroundImagePath(SystemImageOrientations orientation)
        {
            // Any orientation other than Landscape, not only Portrait, uses the portrait image.
            return GetBackGroundImagePath(orientation == SystemImageOrientations.Landscape ? PROP_IMAGE_LANDSCAPE : PROP_IMAGE_PORTRAIT);
        }

        private string GetBackGroundImagePath(string linkedImageName)
        { 
            var property = GetLinkedObject(linkedImageName);
            string path = null;
            // Gives the local path, so a null is returned when nothing is linked or the linked
            // object is not a DocumentClass.
            if(property != null && property is DocumentClass)
            {
                path = (property as DocumentClass).LocalFullPath;
            }
            return path;
        }

        public void SetBackGroundImagePath(SystemImageOrientations orientation, string path)
        {
            SetBackGroundImagePath(orientation == SystemImageOrientations.Landscape ? PROP_IMAGE_LANDSCAPE : PROP_IMAGE_PORTRAIT, path);
        }

        /// <summary>
        /// A non-null path creates the linked image document on demand from the property's meta
        /// reference target class, then stores the path. A null path unlinks the image without
        /// deleting the document.
        /// </summary>
        private void SetBackGroundImagePath(string linkedImageName, string path)
        {
            var imageDocument = GetLinkedObject(linkedImageName);
            if(path != null)
            {
                BaseProperty prop;
                if (imageDocument == null && TryGetProperty(linkedImageName, out prop) && prop != null && prop.MetaProperty != null && prop.MetaProperty.MetaReference != null && prop.MetaProperty.MetaReference.TargetMetaClass != null)
                {
                    imageDocument = prop.MetaProperty.MetaReference.TargetMetaClass.CreateNewInstance(null, true) as DocumentClass;
                    if(imageDocument != null)
                    {
                        SetLinkedObject(linkedImageName, imageDocument);
                    }
                }
            
                if (imageDocument != null && imageDocument is DocumentClass)
                {
                    (imageDocument as DocumentClass).IsLocalDoc = false;
                    (imageDocument as DocumentClass).FullPath = path;
                    (imageDocument as DocumentClass).IsLocalDoc = true;
                }
            }
            else
            {
                SetLinkedObject(linkedImageName, null);
            }
            
        }

        #region ISystemImageManager

        /// <summary>
        /// The linked images are added as primary children, so they are loaded together with this
        /// object.
        /// </summary>
        public override CYVIVEXClassList<BaseClass> CurrentlyLoadedPrimaryChilds()
        {
            var list = new CYVIVEXClassList<BaseClass>();

            list.AddRange(base.CurrentlyLoadedPrimaryChilds());

            BaseClass landscapeImage = GetLinkedObject(PROP_IMAGE_LANDSCAPE);
            BaseClass portraitImage = GetLinkedObject(PROP_IMAGE_PORTRAIT);

            if (landscapeImage != null)
            {
                list.Add(landscapeImage);
            }
            if (portraitImage != null)
            {
                list.Add(portraitImage);
            }
            

            return list;
        }

        /// <summary>
        /// Unsaved linked images are reported too, so saving this object also saves newly created
        /// image documents.
        /// </summary>
        public override CYVIVEXClassList<BaseClass> UnsavedPrimaryChilds()
        {
            var list = new CYVIVEXClassList<BaseClass>();

            list.AddRange(base.UnsavedPrimaryChilds());

            BaseClass landscapeImage = GetLinkedObject(PROP_IMAGE_LANDSCAPE);
            BaseClass portraitImage = GetLinkedObject(PROP_IMAGE_PORTRAIT);

            if (landscapeImage != null && !landscapeImage.IsSaved())
            {
                list.Add(landscapeImage);
            }
            if (portraitImage != null && !portraitImage.IsSaved())
            {
                list.Add(portraitImage);
            }


            return list;
        }

        #endregion
    }

}
