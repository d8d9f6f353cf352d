/*
 * Pairs a DataServiceError value with an IContent; both are set independently, and nothing here
 * ties one to the other.
 */
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Enum;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Library.Classes
{
	public class ResponseContent : IResponseContent
	{

		public DataServiceError ServiceError
		{
			get; set;
		}

		public IContent Content
		{
			get; set;
		}

	}
}
