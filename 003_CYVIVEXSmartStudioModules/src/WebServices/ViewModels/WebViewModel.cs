/*
 * Adds host, port, endpoint and service name to a deployable service and places its configuration
 * in AppSettings.config inside the deployed folder. The SOAP address is derived as Endpoint plus
 * "/SOAP", so "E" gives "E/SOAP". Stop ends the launched process by its PID and resets every
 * status flag. SetAppSetting lets subclasses add or update appSettings entries in a loaded config
 * document.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartStudio.Properties;

namespace CYVIVEX.SmartStudio.Modules.WebServices.ViewModels
{
    public abstract class WebViewModel : DeployableViewModel
    {
        #region Fields

        private int _port;
        private string _endpoint;
        private string _serviceName;
        private string _host;

        #endregion

        #region Properties

        public override string ConfigFile
        {
            get { return PhysicalPath + @"\AppSettings.config"; }
        }

        public int Port
        {
            get { return _port; }
            protected set { _port = value; }
        }

        public string Host
        {
            get { return _host; }
            protected set { _host = value; }
        }

        public string Endpoint
        {
            get { return _endpoint; }
            protected set { _endpoint = value; }
        }

        public string SOAPEndpoint
        {
            get { return Endpoint + "/SOAP"; }
        }

        public string ServiceName
        {
            get { return _serviceName; }
            protected set { _serviceName = value; }
        }

        #endregion

        #region Methods

        #region Overrides

        public override bool Stop()
        {
            IsBusy = true;
            // A PID of 0 or below means no process was recorded, so only the flags are reset.
            if (PID > 0)
            {
                try
                {
                    // GetProcessById throws if the process is gone. The catch below ignores that,
                    // so the flags are still reset.
                    var p = Process.GetProcessById(PID);
                    // The process gets up to 5000 ms to exit on its own. It is killed, and the
                    // message posted, only if it is still running after that.
                    if (!p.WaitForExit(5000))
                    {
                        p.Kill();
                        SmartModelerUIService.PostSmartMessage(this
                            , string.Format("Stopped {0} with PID {1}", p.ProcessName, p.Id)
                            , SmartModelerUIService.SmartMessageItemType.Information, WebService.Default.IISExpressExePath);
                    }
                }
                catch (Exception){ }
            }

            IsLaunched = false;
            IsConfigured = false;
            IsDeployed = false;
            IsBusy = false;
            // Returns true whether or not a process was stopped.
            return true;
        }

        #endregion

        protected void SetAppSetting(XDocument doc, string key, string value)
        {
            // Matches the first add element whose key equals the given key exactly,
            // case-sensitive. Every add element under appSettings needs a key attribute for this
            // query.
            var appSetting = (from s in doc.Descendants("appSettings").Elements("add") where s.Attribute("key").Value.Equals(key) select s).FirstOrDefault();
            if (appSetting == null)
            {
                XElement appSettings = (doc.Descendants("appSettings").FirstOrDefault());
                XElement add = new XElement("add");
                add.Add(new XAttribute("key", key));
                add.Add(new XAttribute("value", value));
                // A new entry is appended to the first appSettings element, which must exist.
                appSettings.Add(add);
            }
            else
            {
                XAttribute ora = (from a in appSetting.Attributes("value") select a).FirstOrDefault();
                // An existing entry needs a value attribute, which is overwritten in place.
                ora.Value = value;
            }
        }

        #endregion
    }
}
