/*
 * Code-behind for a browser panel wrapping a WPF WebBrowser, with back and forward buttons and an
 * address box. Every edit of the address text is parsed into the view model's URI, and the box
 * turns red while the text is not a valid absolute URI. Pressing Return, or an edit made while the
 * view model's refresh flag is set, points the browser at that URI. After each navigation, the
 * underlying ActiveX browser is reached through a COM service lookup and its Silent property is
 * set, so it shows no dialog boxes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Navigation;

using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.SmartModelling.UI.Services;

using CYVIVEX.SmartStudio.Modules.Browser.ViewModels;

namespace CYVIVEX.SmartStudio.Modules.Browser.Views
{
    /// <summary>
    /// Interaction logic for BrowserView.xaml
    /// </summary>
    public partial class BrowserView : UserControl
    {
        /// <summary>
        /// Interface to expose the WebBrowser's sub-element - Activex control
        /// </summary>
        [ComImport]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        [Guid("6D5140C1-7436-11CE-8034-00AA006009FA")]
        interface IOleServiceProvider
        {
            /// <summary>
            /// PreserveSig makes the call return the HRESULT as an int instead of turning failures
            /// into exceptions.
            /// </summary>
            [PreserveSig]
            int QueryService([In] ref Guid guidService, [In] ref Guid riid,
                [MarshalAs(UnmanagedType.IDispatch)] out object ppvObject);
        }

        public BrowserView()
        {
            InitializeComponent();

            MyBrowser.Navigated += new NavigatedEventHandler(MyBrowser_Navigated);
        }

        /// <summary>
        /// A DataContext of any other type makes this cast throw, and a missing one makes callers
        /// fail on null.
        /// </summary>
        private BrowserViewModel ViewModel { get { return (BrowserViewModel)this.DataContext; } }        

        private void MyBrowser_Navigated(object sender, NavigationEventArgs e)
        {
            // Reapplied on every Navigated event because the Document used to reach the ActiveX
            // control only exists once a page has loaded.
            SetSilent(MyBrowser, true);
        }

        public static void SetSilent(WebBrowser browser, bool silent)
        {
            if (browser == null)
                throw new ArgumentNullException("browser");

            // Get an IOleServiceProvider for the WebBrowser via its Document property.
            IOleServiceProvider isp = browser.Document as IOleServiceProvider;
            // Before the first page loads, Document is null, so isp is null and the call does
            // nothing.
            if (isp != null)
            {
                Guid IID_IWebBrowserApp = new Guid("0002DF05-0000-0000-C000-000000000046");
                Guid IID_IWebBrowser2 = new Guid("D30C1661-CDAF-11d0-8A3E-00C04FC9E26E");

                object webBrowser;
                // Success is judged by whether webBrowser came back non-null, not by hr.
                int hr = isp.QueryService(ref IID_IWebBrowserApp, ref IID_IWebBrowser2, out webBrowser);
                if (webBrowser != null)
                {
                    // The object is only known as a COM dispatch object, so Silent is set by a
                    // late-bound IDispatch property put.
                    webBrowser.GetType().InvokeMember("Silent", BindingFlags.Instance | BindingFlags.Public | BindingFlags.PutDispProperty, null, webBrowser, new object[] { silent });
                }
            }

        }


        private void NavBack_Click(object sender, RoutedEventArgs e)
        {
            // GoBack throws when there is no back history, and the empty catch turns the button
            // into a no-op in that case.
            try
            {
                MyBrowser.GoBack();
            }
            catch (Exception)
            {
            }
        }

        private void NavForward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same as going back: with no forward history the exception is swallowed.
                MyBrowser.GoForward();
            }
            catch (Exception)
            {
            }
        }

        private void URLText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // A failed parse leaves the previous URI in place, so Return navigates to the last
                // valid address, or does nothing if none was ever parsed.
                if (ViewModel.URI != null)
                {
                    MyBrowser.Source = ViewModel.URI;
                }
            }
        }

        private void URLText_TextChanged(object sender, TextChangedEventArgs e)
        {

            try
            {
                // Reset first so that red marks only the text as it is now.
                URLText.Background = new SolidColorBrush(Colors.White);
                string uri = URLText.Text;
                // Text without a scheme, or any malformed text, makes new Uri throw. The exception
                // skips to the catch, so URI keeps its old value. A successful parse also renames
                // the document through the URI setter.
                ViewModel.URI = new Uri(uri);

                if (ViewModel.RefreshOnUriChange)
                {
                    // Cleared before navigating so that only this one edit loads the page. Later
                    // typing only updates URI until Return is pressed.
                    ViewModel.RefreshOnUriChange = false;
                    MyBrowser.Source = ViewModel.URI;
                }
            }
            catch (Exception)
            {
                URLText.Background = new SolidColorBrush(Colors.Red);
            }
        }
    }
}
