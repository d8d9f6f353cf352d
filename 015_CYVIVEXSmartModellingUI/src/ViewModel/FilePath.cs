/*
 * Wraps a path string and derives its parts through System.IO.Path on each read. For
 * C:\data\model.xml, Extension is ".xml", FolderName is "C:\data" and FileName is "model.xml".
 */
namespace CYVIVEX.SmartModelling.UI.ViewModel
{
	using System.IO;
	
    /// <summary>
    /// Encapsulate a path value, makes windows explorer independant
    /// </summary>
    public class FilePath
    {
		string _path = null;
		
		public FilePath(string path)
		{
			_path = path;
		}

		public string FullPath {
			get { 
				return _path; 
			}
		}
		
		public string Extension {
			get { 
				return Path.GetExtension(_path); 
			}
		}

        public string FolderName
        {
            get
            {
                return Path.GetDirectoryName(_path);
            }
        }

        public string FileName
        {
            get
            {
                return Path.GetFileName(_path);
            }
        }

        /// <summary>
        /// Set by callers; nothing here checks the file system.
        /// </summary>
        public bool IsWriteable { get; set; }
	}    
}
