/*
 * A web service whose configuration points at another service, passed in as usam. After the base
 * configuration, it patches the config file: the session management URL becomes that service's
 * SOAP endpoint, and local customizing is switched on. Any exception while loading, patching or
 * saving makes Configure return false.
 */
using System;
using System.Xml.Linq;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartStudio.Properties;

namespace CYVIVEX.SmartStudio.Modules.WebServices.ViewModels
{
    public class ContentWebServiceViewModel : WebServiceViewModel
    {
        private WebServiceViewModel _usam;
        
        public ContentWebServiceViewModel(string name, string host, string dbConnectString
            , string sourceFile, string[] additionalFiles, string physicalPath, int port, string serviceName, WebServiceViewModel usam)
            : base(name, host, dbConnectString, sourceFile, additionalFiles, physicalPath, port, serviceName)
        {
            _usam = usam;
            IsContentService = true;
        }

        public WebServiceViewModel USAM
        {
            get { return _usam;}
        }

        #region Overrides

        public override bool Configure()
        {
            base.Configure();

            try
            {
                //Patch AppSettings.config
                var doc = XDocument.Load(ConfigFile);
                SetAppSetting(doc, "CYVIVEX.Service.SessionManagementUrl", _usam.SOAPEndpoint);
                SetAppSetting(doc, "CYVIVEX.Service.UseLocalCustomizing", "1");
                doc.Save(ConfigFile);

                // Assigning the property to itself raises its change notification, so bound status
                // is read again.
                IsConfigured = IsConfigured;//Trigger the re-check of status
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
        #endregion
    }
}
