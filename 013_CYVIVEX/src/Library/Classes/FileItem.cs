/*
 * Plain holder for a file's display name, file name, full path and containing folder, plus a
 * caller-attached Tag object.
 */
namespace CYVIVEX.Library.Classes
{
    public class FileItem : CYVIVEX.Library.Interfaces.IFileItem
    {

		public string DisplayName
		{
			get; set;
		}

		public string FileName
		{
			get; set;
		}

		public string FullPath
		{
			get; set;
		}

		public string FolderName
		{
			get; set;
		}

		public object Tag
		{
			get; set;
		}

	}
}
