/*
 * Document that lists the local test deployables and runs them. OnInitialize builds the list from
 * the active version's package, and the DBConnection setter pushes the connect string into the web
 * services. Run drives each deployable through deploy, configure and launch on background tasks,
 * and RequestNavigate opens an endpoint in the browser document. WebServiceViewModel does the
 * web-service steps: it writes the connect string into the service's config file, points the IIS
 * Express site at its folder and port, then starts IIS Express on that config.
 */
using CYVIVEX.WPF.Gemini.Framework;
using Caliburn.Micro;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using CYVIVEX.SmartStudio.Modules.DBConnection;
using System.IO;
using System.Xml.Linq;
using CYVIVEX.SmartModelling.UI.Services;
using System.Threading.Tasks;
using System.ComponentModel;
using CYVIVEX.SmartStudio.Tools;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.SmartStudio.Modules.Browser.ViewModels;
using CYVIVEX.SmartStudio.Modules.EnvironmentEditor.ViewModels;
using System.Collections.Generic;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel;


namespace CYVIVEX.SmartStudio.Modules.WebServices.ViewModels
{
	[Export(typeof(WebServicesViewModel))]
	public class WebServicesViewModel : WPF.Gemini.Framework.Document
	{
		#region ctors

		[ImportingConstructor]
		public WebServicesViewModel()
		{

		}
		#endregion

		#region Properties
		private string _name = "WebServices";


		public override string DisplayName
		{
			get
			{
				return _name;
			}

			set
			{
				_name = value;
				NotifyOfPropertyChange(() => this.DisplayName);
			}

		}

		private BindableCollection<DeployableViewModel> _webServices;


		private IDBConnection _dbConnection;

		public IDBConnection DBConnection
		{
			get
			{
				return _dbConnection;

			}
			// Pushes the new connect string into every WebServiceViewModel in WebServices (none
			// without a connection).
			set
			{
				_dbConnection = value;
				// The field is set first because UpdateDBConnection reads it. Before OnInitialize
				// the list is empty, so LoadWebServices reads the connection itself.
				UpdateDBConnection();
				NotifyOfPropertyChange(() => DBConnection);
			}
		}


		private void UpdateDBConnection()
		{
			foreach (WebServiceViewModel ws in WebServices.OfType<WebServiceViewModel>())
			{
				ws.DBConnectString = _dbConnection?.Proxy.ConnectString;
			}
		}

		public void StopLocalTestServices()
		{

		}

		protected override void OnInitialize()
		{
			base.OnInitialize();
			LoadWebServices();
		}

		/// <summary>
		/// The deployables of the active version's package (chosen in WebServicesSettingsViewModel), each deployed
		/// into its own folder beside the packages: the USAM and content services (at the paths the web service's
		/// start hosts them, the connection's connect string), their external access and the Visual Studio debug
		/// project, which references the package's plug-ins and the environment's customizing code.
		/// </summary>
		private void LoadWebServices()
		{
			// Without an active version the method returns early and the list keeps its previous
			// contents, which are empty on first load.
			VersionViewModel version = new WebServicesSettingsViewModel().AvailableVersions.FirstOrDefault(v => v.Active);
			if (version == null)
				return;
			// With current directory C:\App and version text 2.1, the package becomes
			// C:\App\Modules\WebServices\Deploy\Binaries\CONTENT_2.1.zip.
			string deploy = System.Environment.CurrentDirectory + @"\Modules\WebServices\Deploy\";
			string package = deploy + @"Binaries\CONTENT_" + version.Text + ".zip";
			string connectString = _dbConnection?.Proxy.ConnectString;
			// USAM uses port 8732 and the content service 8733, and content is handed this USAM
			// instance.
			var usam = new WebServiceViewModel("USAM", "localhost", connectString, package, null, deploy + "LOCAL_USAM", 8732, "Service/USAM.svc");
			var content = new ContentWebServiceViewModel("Content", "localhost", connectString, package, null, deploy + "LOCAL_CONTENT", 8733,
				"ContentService/CYVIVEXContent.svc", usam);
			// Only IPv4 addresses of the local host name are passed to external access.
			List<string> ips = Dns.GetHostAddresses(Dns.GetHostName()).Where(a => a.AddressFamily == AddressFamily.InterNetwork)
				.Select(a => a.ToString()).ToList();
			CYVIVEXEnvironment environment = SmartModelerObjectService.CYVIVEXEnvironment;
			// With no environment, application stays null and both names passed below become empty
			// strings.
			ApplicationContext application = environment == null ? null
				: Query.CreateTemporaryInstance(environment, ApplicationContext.SystemMetaClass(environment)).Evaluate()
					.OfType<ApplicationContext>().FirstOrDefault();
			var externalAccess = new ExternalAccessViewModel(content, "External access", ips, package, deploy + "LOCAL_PROFILE",
				application?.Name ?? "", application?.Contexts().FirstOrDefault()?.Name ?? "");
			List<string> plugIns;
			// The zip is read only to list plug-ins: Injection/A.dll and Injection/x/B.dll yield
			// A.dll and B.dll, while Lib/C.dll is left out. A missing package throws from
			// OpenRead.
			using (ZipArchive archive = ZipFile.OpenRead(package))
				plugIns = archive.Entries.Where(e => e.FullName.StartsWith("Injection/") && e.Name.EndsWith(".dll"))
					.Select(e => e.Name).ToList();
			IFileSystem fileSystem = environment?.FileSystem;
			// With LocalCompilePath C:\Build and AssemblyShortName Custom this gives
			// C:\Build\Custom.cs; without a file system the list is empty.
			List<string> code = fileSystem == null ? new List<string>()
				: new List<string> { Path.Combine(fileSystem.LocalCompilePath, Path.ChangeExtension(fileSystem.AssemblyShortName, ".cs")) };
			var visualStudio = new VisualStudioViewModel("Visual Studio", package, deploy + "LOCAL_DEBUG", code, plugIns);
			// Clearing first keeps a reload from duplicating entries, and the array order is the
			// display order.
			WebServices.Clear();
			WebServices.AddRange(new DeployableViewModel[] { usam, content, externalAccess, visualStudio });
		}

		public BindableCollection<DeployableViewModel> WebServices
		{
			get
			{
				return _webServices ?? (_webServices = new BindableCollection<DeployableViewModel>());
			}
		}
		/// <summary>
		/// Each stage starts only when the previous stage's flag, IsDeployed and then IsConfigured,
		/// is true; the bool results of Deploy and Configure are not read. A failed stage posts an
		/// error message naming the service and its path, and an already launched service is left
		/// alone.
		/// </summary>
		public async Task Run(DeployableViewModel service)
		{
			if (!service.IsLaunched)
			{
				await Task.Factory.StartNew<bool>(() =>
				{
					return service.Deploy();
				}).ContinueWith((a) =>
				{
					if (service.IsDeployed)
					{
						Task.Factory.StartNew<bool>(() =>
						{
							return service.Configure();
						}).ContinueWith((b) =>
						{
							if (service.IsConfigured)
							{
								Task.Factory.StartNew<bool>(() =>
								{
									return service.Launch();
								}).ContinueWith((c) =>
								{
									if (service.IsLaunched)
									{
									}
									else
									{
										SmartModelerUIService.PostSmartMessage( this,string.Format("Launching of {0} threw errors, please check your configuration and try again!", service.Name), SmartModelerUIService.SmartMessageItemType.ERR, service.PhysicalPath);
									}
								});

							}
							else
							{
								SmartModelerUIService.PostSmartMessage( this, string.Format("Configuration of {0} threw errors, please check your configuration and try again!", service.Name), SmartModelerUIService.SmartMessageItemType.ERR, service.PhysicalPath);
							}

						});

					}
					else
					{
						SmartModelerUIService.PostSmartMessage( this,string.Format("Deploying of {0} threw errors, please check your configuration and try again!", service.Name), SmartModelerUIService.SmartMessageItemType.ERR, service.PhysicalPath);
					}
				});

			}
		}

		public async Task Stop(DeployableViewModel service)
		{
			// Stop runs on the thread pool, and the returned task completes when Stop returns.
			await Task.Run(() => service.Stop());
		}

		public void RequestNavigate(WebViewModel webService)
		{
			// The browser document is opened first and then pointed at the service's Endpoint.
			var browserVM = IoC.Get<BrowserViewModel>();
			var shell = IoC.Get<IShell>();
			shell.OpenDocument(browserVM);
			browserVM.NavigateToURI(new Uri(webService.Endpoint));

		}

		#endregion
	}

	public class WebServiceViewModel : WebViewModel
	{
		#region ctors

		public WebServiceViewModel(string name, string host, string dbConnectString, string sourceFile, string[] additionalFiles, string physicalPath, int port, string serviceName)
		{
			Name = name;
			Host = host;
			DBConnectString = dbConnectString;
			SourceFile = sourceFile;
			AdditionalFiles = additionalFiles;
			PhysicalPath = physicalPath;
			Port = port;
			ServiceName = serviceName;
			Endpoint = String.Format("http://{0}:{1}/{2}", Host, Port, ServiceName);
		}
		#endregion
		#region Methods
		string _dbConnectString;
		/// <summary>
		/// Plain field with no change notification; UpdateDBConnection sets it and Configure writes
		/// it out.
		/// </summary>
		public string DBConnectString
		{
			get
			{
				return _dbConnectString;
			}
			set
			{
				_dbConnectString = value;
			}
		}

		/// <summary>
		/// The getter ignores the stored value: it is true exactly when the configured IIS Express
		/// executable exists, whatever the setter passed to the base.
		/// </summary>
		public override bool IsEnabled
		{
			get
			{
				return File.Exists(Properties.WebService.Default.IISExpressExePath);
			}

			set
			{
				base.IsEnabled = value;
			}
		}

		private bool _isContentService;

		public bool IsContentService
		{
			get { return _isContentService; }
			set
			{
				_isContentService = value;
				NotifyOfPropertyChange<bool>(() => IsContentService);
			}
		}

		/// <summary>
		/// Returns true once the app config is saved, even if IIS Express configuration fails; that
		/// outcome goes to IsConfigured, which Run checks. An exception before that returns false
		/// and leaves IsConfigured unchanged.
		/// </summary>
		public override bool Configure()
		{
			try
			{
				XDocument doc = XDocument.Load(ConfigFile);
				SetAppSetting(doc, "CYVIVEX.DataBase.ConnectionString", _dbConnectString);
				SetAppSetting(doc, "CYVIVEX.Service.UserRestrictive", "0");
				doc.Save(ConfigFile);
				IsConfigured = ConfigureIISExpress();
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}

		public bool ConfigureIISExpress()
		{
			try
			{
				var doc = XDocument.Load(IISExpressConfigFile);
				SetIISConfigSettings(doc);
				doc.Save(IISExpressConfigFile);
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Edits only the site named "CYVIVEX SmartStudio". A missing configuration,
		/// system.applicationHost or sites element throws here, and ConfigureIISExpress turns that
		/// into false.
		/// </summary>
		protected void SetIISConfigSettings(XDocument doc)
		{
			var config = doc.Descendants("configuration").Elements("system.applicationHost").FirstOrDefault().Elements("sites").FirstOrDefault().Elements("site").FirstOrDefault
				(s => s.Attribute("name").Value == "CYVIVEX SmartStudio");

			if (config != null)
			{

				// A site without an application element, or a virtualDirectory without a
				// physicalPath attribute, also throws and ends as false from ConfigureIISExpress.
				var vd = config.Elements("application").FirstOrDefault().Elements("virtualDirectory").FirstOrDefault();

				if (vd != null)
				{
					var attribute = vd.Attribute("physicalPath");
					attribute.Value = PhysicalPath;
				}

				var binding = config.Elements("bindings").FirstOrDefault().Elements("binding").FirstOrDefault();
				if (binding != null)
				{
					XAttribute host = binding.Attribute("bindingInformation");
					// Port 8732 gives the binding string *:8732:*.
					host.Value = String.Format("*:{0}:*", Port);
				}
			}
		}

		public string IISExpressConfigFile
		{
			get
			{
				// For physical path ...\Deploy\LOCAL_USAM this is
				// ...\Deploy\LOCAL_USAM\IISEXPRESS.config.
				return PhysicalPath + "\\IISEXPRESS.config";
			}
		}

		public override bool Launch()
		{
			// Reset first, so a missing executable returns false and Run posts its launch error
			// after the message below.
			IsLaunched = false;
			if (File.Exists(Properties.WebService.Default.IISExpressExePath))
			{
				IsBusy = true;
				SmartModelerUIService.PostSmartMessage( this, string.Format("Attempting to launch {0} with {1}...", Name, Properties.WebService.Default.IISExpressExePath), SmartModelerUIService.SmartMessageItemType.OK, Properties.WebService.Default.IISExpressExePath);


				// The path is quoted so folders with spaces stay one argument.
				string arguments = string.Format("/config:\"{0}\"", IISExpressConfigFile);

				PID = CommandLineHelper.ExecuteProcess(Properties.WebService.Default.IISExpressExePath, arguments, false);
				SmartModelerUIService.PostSmartMessage( this, string.Format("Successfully launched {0}", Name), SmartModelerUIService.SmartMessageItemType.OK, Properties.WebService.Default.IISExpressExePath);
				IsBusy = false;
				// Set once ExecuteProcess returns; the started process's later state is not
				// checked here.
				IsLaunched = true;

			}

			else
			{
				SmartModelerUIService.PostSmartMessage( this, string.Format("Launching of {0} failed. Please check settings!",  Name), SmartModelerUIService.SmartMessageItemType.ERR, Properties.WebService.Default.IISExpressExePath);

			}


			return IsLaunched;


		}
		#endregion
	}
}
