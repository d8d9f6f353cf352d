/*
 * An MVVM Light view model with no state or behavior of its own.
 */
using GalaSoft.MvvmLight;

namespace CYVIVEX.WinX.Positioning.ViewModel
{
    public class MainViewModel : ViewModelBase
    {
        public MainViewModel()
        {
        }
    }
}
