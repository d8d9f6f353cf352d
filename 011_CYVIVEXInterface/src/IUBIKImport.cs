/*
 * Types implementing these two calls are listed as imports when interface assemblies are scanned.
 */
namespace CYVIVEX.Interface
{		
		public interface IUBIKImport
		{
			void StartImport();
			void FinishImport();
		}
}
