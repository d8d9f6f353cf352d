using System.IO;
using System.Threading.Tasks;

namespace CYVIVEX.WPF.Gemini.Framework
{
    /// <summary>
    /// Base of the documents kept in files: New, Load and Save set the file name and path and the dirty
    /// state and hand the work to DoNew, DoLoad and DoSave; the display name is the file name, marked with
    /// "*" while there are unsaved changes.
    /// </summary>
    public abstract class PersistedDocument : Document, IPersistedDocument
    {
        private bool _isNew;
        private string _fileName;
        private string _filePath;
        private bool _isDirty;

        public bool IsNew
        {
            get { return _isNew; }
        }

        public string FileName
        {
            get { return _fileName; }
        }

        public string FilePath
        {
            get { return _filePath; }
        }

        public bool IsDirty
        {
            get { return _isDirty; }
            set
            {
                if (value == _isDirty)
                    return;
                _isDirty = value;
                NotifyOfPropertyChange(() => IsDirty);
                UpdateDisplayName();
            }
        }

        private void UpdateDisplayName()
        {
            DisplayName = IsDirty ? _fileName + "*" : _fileName;
        }

        public async Task New(string fileName)
        {
            _fileName = fileName;
            UpdateDisplayName();
            _isNew = true;
            IsDirty = false;
            await DoNew();
        }

        protected abstract Task DoNew();

        public async Task Load(string filePath)
        {
            _filePath = filePath;
            _fileName = Path.GetFileName(filePath);
            UpdateDisplayName();
            _isNew = false;
            IsDirty = false;
            await DoLoad(filePath);
        }

        protected abstract Task DoLoad(string filePath);

        public async Task Save(string filePath)
        {
            _filePath = filePath;
            _fileName = Path.GetFileName(filePath);
            UpdateDisplayName();
            await DoSave(filePath);
            IsDirty = false;
            _isNew = false;
        }

        protected abstract Task DoSave(string filePath);
    }
}
