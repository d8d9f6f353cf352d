/*
 * Edits a text meta property in a single text box: typing clears IsSaved, and leaving the box
 * writes its text through Value and SetValue. Unlike the numeric editors it does no parsing or
 * validation, and the Value override stores everything as a string.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CYVIVEX.Kernel;

namespace CYVIVEX.WPF.Controls.MetaProperties
{
    public class CmpMPString : CmpMPAlphaNumeric
    {
        #region Constructors and Destructors

        public CmpMPString()
        {
        }

        #endregion Constructors and Destructors

        #region Properties

        public override object Value
        {
            get
            {
                // Convert.ToString maps a null stored value to an empty string and other values to
                // their ToString text, so the box never receives null.
                return Convert.ToString(base.Value);
            }

            set
            {
                base.Value = Convert.ToString(value);
            }
        }

        #endregion Properties

        protected override void SetEditControl(CYVIVEXClassList<SelectiveItem> list)
        {
            base.SetEditControl(list);

            //txtString darstellen
            if (list == null)
            {
                var txt = new TextBox();

                txt.Height = 25;
                txt.HorizontalAlignment = HorizontalAlignment.Left;
                txt.Margin = new Thickness(155, 5, 0, 0);
                txt.Name = "txtValue";
                txt.VerticalAlignment = VerticalAlignment.Top;
                txt.Width = 195;

                txt.Text = Convert.ToString(this.Value);
                txt.IsEnabled = this.CYVIVEXBaseProperty.Enabled;
                txt.AllowDrop = false;
                txt.TextChanged += new TextChangedEventHandler(txtValue_TextChanged);
                txt.LostFocus += new RoutedEventHandler(txtValue_LostFocus);

                this.ChildContainer.Children.Add(txt);
            }
        }

        #region Events

        private void txtValue_LostFocus(object sender, RoutedEventArgs e)
        {
            // The text is written only after TextChanged has cleared IsSaved.
            if (!this.IsSaved)
            {
                this.Value = ((TextBox)sender).Text;
                this.SetValue();
            }
        }

        private void txtValue_TextChanged(object sender, RoutedEventArgs e)
        {
            this.IsSaved = false;
        }

        #endregion Events
    }
}
