using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;

namespace CYVIVEX.WinX.Positioning.ViewModel
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// <para>
    /// Use the <strong>mvvmlocatorproperty</strong> snippet to add ViewModels
    /// to this locator.
    /// </para>
    /// <para>
    /// In Silverlight and WPF, place the ViewModelLocator in the App.xaml resources:
    /// </para>
    /// <code>
    /// &lt;Application.Resources&gt;
    ///     &lt;vm:ViewModelLocator xmlns:vm="clr-namespace:CYVIVEX.WinX.Positioning.ViewModel"
    ///                                  x:Key="Locator" /&gt;
    /// &lt;/Application.Resources&gt;
    /// </code>
    /// <para>
    /// Then use:
    /// </para>
    /// <code>
    /// DataContext="{Binding Source={StaticResource Locator}, Path=ViewModelName}"
    /// </code>
    /// <para>
    /// In the View files, use the "d:" prefix on the tag, e.g.:
    /// </para>
    /// <code>
    /// d:DataContext="{Binding Source={StaticResource Locator}, Path=MainViewModel}"
    /// </code>
    /// <para>
    /// OR (WPF only):
    /// </para>
    /// <code>
    /// xmlns:vm="clr-namespace:CYVIVEX.WinX.Positioning.ViewModel"
    /// DataContext="{Binding Source={x:Static vm:ViewModelLocator.Main}}"
    /// </code>
    /// <para>
    /// You can also use Blend to do all this with the tool's support.
    /// </para>
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Initializes a new instance of the ViewModelLocator class.
        /// </summary>
        public ViewModelLocator()
        {
            // Makes SimpleIoc the global service locator; every new locator instance sets this
            // again.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            // Registered without a key, so SimpleIoc creates MainViewModel on first request.
            SimpleIoc.Default.Register<MainViewModel>();
        }

        /// <summary>
        /// Gets the Main property.
        /// </summary>
        public MainViewModel Main
        {
            get
            {
                // Without a key SimpleIoc returns the same cached MainViewModel on every access.
                return ServiceLocator.Current.GetInstance<MainViewModel>();
            }
        }

        /// <summary>
        /// Cleans up all the resources.
        /// </summary>
        public static void Cleanup()
        {
        }
    }
}
