/*
 * Wraps an IContent with a flag saying whether that content is deleted.
 */
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Library.Classes
{
    public class ServiceContent : IServiceContent
    {

		public IContent Content
		{
			get; set;
		}

		public bool IsDeleted
		{
			get; set;
		}
	}
}
