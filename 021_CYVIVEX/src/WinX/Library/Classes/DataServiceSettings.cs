/*
 * Plain mutable settings object for IDataServiceSettings, with no logic or defaults: until a
 * caller assigns them, the ints are zero and the other properties null.
 */
using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.WinX.Library.Classes
{
	public class DataServiceSettings : IDataServiceSettings
	{
		public string Context { get; set; }
		public string Application { get; set; }
		public string Satellite { get; set; }
		public string ContentService { get; set; }
		public string ContentProtocol { get; set; }
		public string AuthProtocol { get; set; }
		public string ContentServer { get; set; }
		public IDataFactory DataFactory { get; set; }
		public int ContentPort { get; set; }
		/// <summary>
		/// No unit or range is checked here.
		/// </summary>
		public int ConnectionTimeOut { get; set; }
		public ServiceConfig ContentServiceConfig { get; set; }
	}
}
