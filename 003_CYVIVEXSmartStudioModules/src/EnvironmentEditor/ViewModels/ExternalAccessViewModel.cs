/*
 * Opens and closes network access to a content web service from other machines. Configure rewrites
 * SmartStudio.profile under PhysicalPath with the application and context, the first IP in the
 * list as the server address, and the authentication (USAM) and content ports read from the
 * content view model. Launch runs netsh to reserve HTTP URLs on both ports for every host name and
 * adds one inbound TCP firewall rule. Stop deletes both reservations and the rule by name, then
 * clears the launched, configured and deployed flags. The flag updates in Launch and Stop are done
 * on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.SmartStudio.Modules.WebServices.ViewModels;
using System.Xml.Linq;
using System.Xml.XPath;
using CYVIVEX.SmartStudio.Tools;
using CYVIVEX.SmartStudio.Properties;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Services;

namespace CYVIVEX.SmartStudio.Modules.EnvironmentEditor.ViewModels
{
    public class ExternalAccessViewModel : DeployableViewModel
    {
        #region Fields

        private const string COMMAND_NAME = "netsh";
        /// <summary>
        /// Stop deletes the firewall rule by this name, so Launch and Stop must use the same value.
        /// </summary>
        private const string RULE_NAME = "CYVIVEX SmartStudio";

        /// <summary>
        /// Source of both ports: USAM.Port for authentication and Port for content, in Configure as
        /// well as in Launch and Stop.
        /// </summary>
        private ContentWebServiceViewModel _content = null;
        private string _application = null;
        private string _context = null;
        /// <summary>
        /// Only the first entry is read; it serves as both the authentication and the content
        /// server address.
        /// </summary>
        private List<string> _ips;

        #endregion

        #region Constructors

        public ExternalAccessViewModel(ContentWebServiceViewModel content, string name, List<string> ips, string sourceFile, string physicalPath, string application, string context)
        {
            this.Name = name;
            this._content = content;
            this._application = application;
            this._context = context;
            this._ips = ips;
            this.SourceFile = sourceFile;
            this.PhysicalPath = physicalPath;
        }

        #endregion

        #region Public

        /// <summary>
        /// Built by string concatenation, so PhysicalPath is expected without a trailing separator;
        /// for example "C:\site" gives "C:\site\SmartStudio.profile".
        /// </summary>
        public override string ConfigFile
        {
            get { return PhysicalPath + "\\SmartStudio.profile"; }
        }

        /// <summary>
        /// Any failure while loading, editing or saving the profile returns false and leaves
        /// IsConfigured unchanged.
        /// </summary>
        public override bool Configure()
        {
            try
            {
                // Load.
                XDocument doc = XDocument.Load(this.ConfigFile);

                // general values
                SetElementValueSetting(doc, "/Profile/Name", string.Format("{0}_{1}_SmartStudio", this._application, this._context));
                SetElementValueSetting(doc, "/Profile/InternalConnectionSettings/Application", this._application);
                SetElementValueSetting(doc, "/Profile/InternalConnectionSettings/Context", this._context);
                // With an empty IP list FirstOrDefault gives null, which XElement.Value rejects;
                // if the element exists, the exception is caught and Configure returns false.
                SetElementValueSetting(doc, "/Profile/InternalConnectionSettings/AuthenticationServer", this._ips.FirstOrDefault());
                SetElementValueSetting(doc, "/Profile/InternalConnectionSettings/AuthenticationPort", this._content.USAM.Port.ToString());
                SetElementValueSetting(doc, "/Profile/InternalConnectionSettings/ContentServer", this._ips.FirstOrDefault());
                SetElementValueSetting(doc, "/Profile/InternalConnectionSettings/ContentPort", this._content.Port.ToString());

                // Save.
                doc.Save(this.ConfigFile);

                // Set only after the save succeeds, so a partial write never marks the model as
                // configured.
                this.IsConfigured = true;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A path that matches no element is skipped silently, so a profile lacking a setting still
        /// saves without error.
        /// </summary>
        protected void SetElementValueSetting(XDocument doc, string path, string value)
        {
            string xpath = GetDefaultXPath(path);

            XElement element = doc.XPathSelectElement(xpath);

            if (element != null)
                element.Value = value;
        }

        protected string GetDefaultXPath(string path)
        {
            string[] parts = path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

            string xpath = string.Join("/", parts.Select(a => string.Format("*[local-name() = '{0}']", a)));

            return xpath;
        }

        public override bool Launch()
        {
            // Launched is cleared before the work starts, so while netsh runs the model reads as
            // busy and not launched.
            this.IsLaunched = false;
            this.IsBusy = true;

            SmartModelerUIService.PostSmartMessage(this, string.Format("Attempting to register external URL access with {0}...", COMMAND_NAME), CYVIVEX.SmartModelling.UI.Services.SmartModelerUIService.SmartMessageItemType.INFO, COMMAND_NAME);

            string arg_ctx = string.Format("http add urlacl url=http://*:{0}/ user=everyone", this._content.USAM.Port);
            string arg_content = string.Format("http add urlacl url=http://*:{0}/ user=everyone", this._content.Port);
            // The rule opens only the two listed ports. For example, 8080,8082 does not open 8081.
            string arg_firewall = string.Format("advfirewall firewall add rule name=\"{0}\" protocol=TCP dir=in localport={1},{2} action=allow", RULE_NAME, this._content.USAM.Port, this._content.Port);

            // The result of each netsh call is not inspected; the success messages that follow are
            // posted regardless.
            CommandLineHelper.ExecuteProcess(COMMAND_NAME, arg_ctx, false);
            CommandLineHelper.ExecuteProcess(COMMAND_NAME, arg_content, false);

            SmartModelerUIService.PostSmartMessage(this, string.Format("Successfully registered external URL access with {0}", COMMAND_NAME), CYVIVEX.SmartModelling.UI.Services.SmartModelerUIService.SmartMessageItemType.INFO, WebService.Default.IISExpressExePath);

            CommandLineHelper.ExecuteProcess(COMMAND_NAME, arg_firewall, false);
            SmartModelerUIService.PostSmartMessage(this, string.Format("Successfully added firewall rule with {0}", COMMAND_NAME), CYVIVEX.SmartModelling.UI.Services.SmartModelerUIService.SmartMessageItemType.INFO, WebService.Default.IISExpressExePath);

            // The final flags are set through Execute.OnUIThread so bound views are updated on the
            // dispatcher thread.
            Execute.OnUIThread(() =>
            {
                this.IsBusy = false;
                this.IsLaunched = true;
            });

            return true;
        }

        public override bool Stop()
        {
            this.IsBusy = true;

            SmartModelerUIService.PostSmartMessage(this, string.Format("Attempting to remove external URL access with {0}...", COMMAND_NAME), CYVIVEX.SmartModelling.UI.Services.SmartModelerUIService.SmartMessageItemType.INFO, COMMAND_NAME);

            // These URLs match the ones Launch reserved, port for port, so the same reservations
            // are removed.
            string arg_ctx = string.Format("http delete urlacl url=http://*:{0}/", this._content.USAM.Port);
            string arg_content = string.Format("http delete urlacl url=http://*:{0}/", this._content.Port);
            // Deletion is by rule name only, so no port list is needed.
            string arg_firewall = string.Format("advfirewall firewall delete rule name=\"{0}\"", RULE_NAME);

            CommandLineHelper.ExecuteProcess(COMMAND_NAME, arg_ctx, false);
            CommandLineHelper.ExecuteProcess(COMMAND_NAME, arg_content, false);

            SmartModelerUIService.PostSmartMessage(this, string.Format("Successfully removed external URL access with {0}", COMMAND_NAME), CYVIVEX.SmartModelling.UI.Services.SmartModelerUIService.SmartMessageItemType.INFO, WebService.Default.IISExpressExePath);

            CommandLineHelper.ExecuteProcess(COMMAND_NAME, arg_firewall, false);
            SmartModelerUIService.PostSmartMessage(this, string.Format("Successfully removed firewall rule with {0}", COMMAND_NAME), CYVIVEX.SmartModelling.UI.Services.SmartModelerUIService.SmartMessageItemType.INFO, WebService.Default.IISExpressExePath);

            // All four state flags are reset, so the model must be configured again before it
            // reports as ready.
            Execute.OnUIThread(() =>
            {
                this.IsBusy = false;
                this.IsLaunched = false;
                this.IsConfigured = false;
                this.IsDeployed = false;
            });
            return true;
        }

        #endregion
    }
}
