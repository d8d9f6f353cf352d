/*
 * Types implementing these two calls are listed as exports when interface assemblies are scanned.
 */
namespace CYVIVEX.Interface
{
		public interface IUBIKExport
		{
			void StartExport();
			void FinishExport();
		}	
}
