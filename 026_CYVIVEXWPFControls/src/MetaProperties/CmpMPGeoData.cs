/*
 * Edits a geographic position as three text boxes for latitude, longitude and altitude, with a
 * button that opens a map of the entered point through the system's URL handler. All three boxes
 * share one TextChanged handler that clears IsSaved. They also share one LostFocus handler, which
 * writes a new GeoInformation only when all three boxes parse as doubles. The Value override
 * accepts only GeoInformation, so the stored value is either null or a position. The controls sit
 * in one row positioned by left margins, with the map button between longitude and altitude.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using CYVIVEX.Kernel;

namespace CYVIVEX.WPF.Controls.MetaProperties
{
    public class CmpMPGeoData : CmpMPAlphaNumeric
    {
        #region Fields

        private TextBox txtLat;
        private TextBox txtLon;
        private TextBox txtAlt;
        private Button btnMaps;

        private const string SHOWMAPIMAGEURI = "/CYVIVEX.WPF.Controls;component/Images/ShowMapHS.png";

        #endregion Fields

        #region Constructors and Destructors

        public CmpMPGeoData()
        {
        }

        #endregion Constructors and Destructors

        protected override void SetEditControl(CYVIVEXClassList<SelectiveItem> list)
        {
            base.SetEditControl(list);

            if (list == null)
            {
                txtLat = new TextBox();

                txtLat.Height = 25;
                txtLat.HorizontalAlignment = HorizontalAlignment.Left;
                txtLat.Margin = new Thickness(155, 5, 0, 0);
                txtLat.Name = "txtLat";
                txtLat.VerticalAlignment = VerticalAlignment.Top;
                txtLat.Width = 50;
                txtLat.IsEnabled = this.CYVIVEXBaseProperty.Enabled;
                txtLat.AllowDrop = false;

                // A null value leaves all three boxes empty; empty boxes fail to parse, so nothing
                // is saved until all three are filled.
                GeoInformation gi = (GeoInformation)Value;

                if (gi != null)
                {
                    txtLat.Text = gi.Latitude.ToString();
                }

                txtLat.TextChanged += new TextChangedEventHandler(txtAny_TextChanged);
                txtLat.LostFocus += new RoutedEventHandler(txtAny_LostFocus);

                txtLon = new TextBox();

                txtLon.Height = 25;
                txtLon.HorizontalAlignment = HorizontalAlignment.Left;
                // 155 + 50 + 5 = 210 for longitude; the map button then sits at 210 + 50 + 5 =
                // 265, and altitude at 265 + 25 + 10 = 300.
                txtLon.Margin = new Thickness(txtLat.Margin.Left + txtLat.Width + 5, 5, 0, 0);
                txtLon.Name = "txtLon";
                txtLon.VerticalAlignment = VerticalAlignment.Top;
                txtLon.Width = 50;
                txtLon.IsEnabled = this.CYVIVEXBaseProperty.Enabled;
                txtLon.AllowDrop = false;

                if (gi != null)
                {
                    txtLon.Text = gi.Longitude.ToString();
                }

                txtLon.TextChanged += new TextChangedEventHandler(txtAny_TextChanged);
                txtLon.LostFocus += new RoutedEventHandler(txtAny_LostFocus);

                btnMaps = new ImageToolbarButton(false);

                BitmapImage deleteImage = new BitmapImage(new Uri(BaseUriHelper.GetBaseUri(this), SHOWMAPIMAGEURI));

                ((ImageToolbarButton)btnMaps).ImageSource = deleteImage;

                btnMaps.Height = 25;
                btnMaps.HorizontalAlignment = HorizontalAlignment.Left;
                btnMaps.Width = 25;

                btnMaps.Margin = new Thickness(txtLon.Margin.Left + txtLon.Width + 5, 5, 0, 0);
                btnMaps.ToolTip = "Google Maps";

                btnMaps.Click += new RoutedEventHandler(btnMaps_Click);

                txtAlt = new TextBox();

                txtAlt.Height = 25;
                txtAlt.HorizontalAlignment = HorizontalAlignment.Left;
                txtAlt.Margin = new Thickness(btnMaps.Margin.Left + btnMaps.Width + 10, 5, 0, 0);
                txtAlt.Name = "txtAlt";
                txtAlt.VerticalAlignment = VerticalAlignment.Top;
                txtAlt.Width = 50;
                txtAlt.IsEnabled = this.CYVIVEXBaseProperty.Enabled;
                txtAlt.AllowDrop = false;

                if (gi != null)
                {
                    txtAlt.Text = gi.Altitude.ToString();
                }

                txtAlt.TextChanged += new TextChangedEventHandler(txtAny_TextChanged);
                txtAlt.LostFocus += new RoutedEventHandler(txtAny_LostFocus);

                this.ChildContainer.Children.Add(txtLat);
                this.ChildContainer.Children.Add(txtLon);
                this.ChildContainer.Children.Add(txtAlt);
                this.ChildContainer.Children.Add(btnMaps);
            }
        }

        #region Properties

        public override object Value
        {
            get
            {
                return base.Value;
            }

            set
            {
                // The cast throws InvalidCastException for any other type, while null passes
                // through.
                GeoInformation newValue = (GeoInformation)value;

                base.Value = newValue;
            }
        }

        #endregion Properties

        #region Events

        private void txtAny_TextChanged(object sender, RoutedEventArgs e)
        {
            this.IsSaved = false;
        }

        private void txtAny_LostFocus(object sender, RoutedEventArgs e)
        {
            double newLatitude;
            double newLongitude;
            double newAltitude;


            // All three values must parse; the && chain stops at the first failure, and any
            // failure marks the control invalid without saving.
            if (double.TryParse(txtLat.Text, out newLatitude) &&
                double.TryParse(txtLon.Text, out newLongitude) &&
                double.TryParse(txtAlt.Text, out newAltitude))
            {
                // Only an unsaved edit is written, and a fresh GeoInformation is built each time
                // rather than changing the stored one.
                if (!this.IsSaved)
                {
                    GeoInformation newGeox = new GeoInformation();
                    newGeox.Latitude = newLatitude;
                    newGeox.Longitude = newLongitude;
                    newGeox.Altitude = newAltitude;

                    this.Value = newGeox;
                    this.SetValue();
                }
            }
            else IsValid = false;
        }

        private void btnMaps_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Exceptions from building the link or starting the process are caught and
                // discarded, so the click then has no visible effect.
                ProcessStartInfo mapStartInfo = new ProcessStartInfo(GetGoogleMapsLink(txtLat.Text, txtLon.Text));
                Process.Start(mapStartInfo);
            }
            catch
            {
            }
        }

        #endregion Events

        #region Methods

        private string GetGoogleMapsLink(string latitude, string longitude)
        {
            // Commas become dots so that numbers shown or typed with a comma decimal separator
            // form a usable URL; for example, "48,1" and "11,5" give 48.1,11.5.
            latitude = latitude.Replace(',', '.');
            longitude = longitude.Replace(',', '.');

            string googleLink = "http://maps.google.com/maps?ll=";
            // The same point is sent both as the map position (ll) and as the search query (q).
            string mapFocus = googleLink + latitude + "," + longitude + "&q=" + latitude + "," + longitude;
            return mapFocus;
        }

        #endregion Methods
    }
}
