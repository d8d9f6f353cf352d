using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Logging;

namespace CYVIVEX.WPF.Controls.Logging.ViewModels
{
    /// <summary>
    /// A log entry for an exception: the list shows its stack trace beside the entries and can
    /// navigate to the object it happened on.
    /// </summary>
    public class ExceptionLogInformationViewModel : LogInformationViewModel
    {
        public ExceptionLogInformationViewModel(ExceptionLogInformation log)
            : base(log)
        {
        }

        public string Stacktrace
        {
            get { return ((ExceptionLogInformation)Log).Stacktrace; }
        }

        public IUBIKObject CyvivexObject
        {
            get { return ((ExceptionLogInformation)Log).CyvivexObject; }
        }
    }
}
