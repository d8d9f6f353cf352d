namespace CYVIVEX.WorkflowBase.Activities.Interface
{
	using System.Activities;
	using System.Activities.Statements;
	using System.Activities.Validation;
	using System.Activities.XamlIntegration;
	
	using Microsoft.VisualBasic.Activities;

	using CYVIVEX.Kernel;
	using CYVIVEX.WorkflowBase.Designers;
	using CYVIVEX.WorkflowBase.Attributes;
	using System.Security.Permissions;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using System.Linq.Expressions;

	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Ink;
	using System.Windows.Media.Animation;
	using CYVIVEX.WorkflowBase;
	using CYVIVEX.WorkflowBase.Designers;
	using CYVIVEX.Interface;
	
	/// <summary>
	/// Retrieves all proxy objects of a given MetaProxy where its export state equals to the specified ExportStatus. If ExportStatus is not specified, all proxy objects of the given MetaProxy are fetched.
	/// </summary>
	[@Category("CYVIVEX Data Exchange")]
	public class GetProxyObjectsForExport : NativeActivity<CYVIVEXClassList<Proxy>>, IUBIKActivity
	{
		/// <summary>
		/// The MetaProxy
		/// </summary>
		/// <value>
		/// The meta proxy.
		/// </value>
		[RequiredArgument]
		public InArgument<MetaProxy> MetaProxy { get; set; }
		
		/// <summary>
		/// The ExportStatus
		/// </summary>
		/// <value>
		/// The export status.
		/// </value>
		public InArgument<ProxyExportStatus> ExportStatus { get; set; }
		
		protected override void Execute(NativeActivityContext context)
		{
			var metaproxy = MetaProxy.Get(context);
			var exportstatus = ExportStatus.Get(context);
			
			// An unbound enum argument reads as its default value. Forcing UNKNOWN here makes "not
			// bound" mean "no status filter".
			if(ExportStatus.Expression == null) exportstatus = ProxyExportStatus.UNKNOWN;
			
			// UNKNOWN acts as the "no filter" value. Passing it explicitly also scans all proxy
			// objects of the MetaProxy.
			if(exportstatus == ProxyExportStatus.UNKNOWN)
			{
				var scanner = new CYVIVEX.Interface.Scanner.ProxyExportScanner(metaproxy);
				Result.Set(context, scanner.Scan());	
			}
			else
			{
				// Only proxy objects whose export state equals the given status are returned.
				var scanner = new CYVIVEX.Interface.Scanner.ProxyByExportStatusScanner(metaproxy, exportstatus);
				Result.Set(context, scanner.Scan());	
			}
		}
	}
	 
}
