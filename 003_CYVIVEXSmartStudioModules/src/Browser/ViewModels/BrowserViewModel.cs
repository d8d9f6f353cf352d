/*
 * Holds the state of one browser document: its address and a flag asking the view to navigate on
 * the next address change. Setting URI also renames the document to the address text.
 * NavigateToURI raises the flag before it sets the address, and BrowserView's text-changed handler
 * checks the flag and clears it.
 */
using System;
using System.ComponentModel.Composition;

using CYVIVEX.WPF.Gemini.Framework;

namespace CYVIVEX.SmartStudio.Modules.Browser.ViewModels
{
    [Export(typeof(BrowserViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class BrowserViewModel : WPF.Gemini.Framework.Document
    {
        private Uri _uri;

        [ImportingConstructor]
        public BrowserViewModel()
        {
        }

        private string _name = "Browser";
        public override string DisplayName
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
                NotifyOfPropertyChange(() => DisplayName);
            }
        }

        /// <summary>
        /// Read and reset by BrowserView.URLText_TextChanged. While it is true, the next successful
        /// address parse also loads the page.
        /// </summary>
        public bool RefreshOnUriChange { get; set; }

        public void NavigateToURI(
            Uri uri)
        {
            // Must be set before URI so that the flag is already up when the address change
            // reaches the view.
            RefreshOnUriChange = true;
            URI = uri;
        }

        public Uri URI
        {
            get { return _uri; }
            set
            {
                _uri = value;
                NotifyOfPropertyChange(() => URI);
                // The display name follows the address, so the value must be non-null because
                // ToString is called on it.
                DisplayName = URI.ToString();
            }
        }

        public delegate void UriChangedEventhandler(object sender);
    }
}
