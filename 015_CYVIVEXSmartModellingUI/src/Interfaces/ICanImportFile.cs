/*
 * Names an import file and checks whether a given file name is valid.
 */
namespace CYVIVEX.SmartModelling.UI.Interfaces
{
    using Caliburn.Micro;

    public interface ICanImportFile
    {
        string ImportFileName { get; }

        bool ImportFileIsValid(string fileName);
    }
}
