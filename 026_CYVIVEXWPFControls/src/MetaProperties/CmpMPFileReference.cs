/*
 * Edits a file-path meta property as text, with a "..." button that opens a file dialog.
 * SetEditControl builds the text box and button only when no selection list is given, and keeps
 * the box in a field so the dialog handler can update it. Typed edits are written on lost focus
 * once TextChanged has cleared IsSaved. A dialog choice sets Value and the box text, which raises
 * TextChanged when the text differs, and focuses the box so its next LostFocus calls SetValue. The
 * dialog filter comes from a FILETYPE property on the same owner when one is present.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using CYVIVEX.Kernel;

namespace CYVIVEX.WPF.Controls.MetaProperties
{
    public class CmpMPFileReference : CmpMPAlphaNumeric
    {
        #region Fields

        private TextBox txtValue;

        #endregion Fields

        #region Constructors and Destructors

        public CmpMPFileReference()
        {
        }

        #endregion Constructors and Destructors

        protected override void SetEditControl(CYVIVEXClassList<SelectiveItem> list)
        {
            base.SetEditControl(list);

            if (list == null)
            {
                this.txtValue = new TextBox();

                this.txtValue.Height = 25;
                this.txtValue.HorizontalAlignment = HorizontalAlignment.Left;
                this.txtValue.Margin = new Thickness(155, 5, 0, 0);
                this.txtValue.Name = "txtValue";
                this.txtValue.VerticalAlignment = VerticalAlignment.Top;
                this.txtValue.Width = 195;
                this.txtValue.IsEnabled = this.CYVIVEXBaseProperty.Enabled;
                this.txtValue.AllowDrop = false;

                this.txtValue.Text = Convert.ToString(this.Value);
                this.txtValue.TextChanged += new TextChangedEventHandler(txtValue_TextChanged);
                this.txtValue.LostFocus += new RoutedEventHandler(txtValue_LostFocus);

                Button btnSelectFile = new Button();
                btnSelectFile.Height = 25;
                btnSelectFile.HorizontalAlignment = HorizontalAlignment.Left;
                btnSelectFile.Width = 25;

                // 155 + 195 + 5 = 355 places the button 5 units to the right of the text box.
                btnSelectFile.Margin = new Thickness(this.txtValue.Margin.Left + this.txtValue.Width + 5, 5, 0, 0);
                btnSelectFile.Content = "...";
                btnSelectFile.IsEnabled = this.CYVIVEXBaseProperty.Enabled;

                btnSelectFile.Click += new RoutedEventHandler(btnSelectFile_Click);

                this.ChildContainer.Children.Add(this.txtValue);
                this.ChildContainer.Children.Add(btnSelectFile);
            }
        }

        #region Properties

        public override object Value
        {
            get
            {
                // Convert.ToString turns a null stored value into an empty string, so the text box
                // never receives null.
                return Convert.ToString(base.Value);
            }

            set
            {
                base.Value = Convert.ToString(value);
            }
        }

        private void btnSelectFile_Click(object sender, RoutedEventArgs e)
        {
            BaseProperty fileType = null;
            var allIFiles = "All Files";
            var allFiles = "*.*";

            // Without a FILETYPE property or a selected item in it, the filter stays at all files;
            // otherwise the selected item's description and value become the label and pattern.
            if (CYVIVEXBaseProperty.Owner.TryGetProperty("FILETYPE", out fileType))
            {
                if (fileType.SelectedItem != null)
                {
                    allIFiles = fileType.SelectedItem.Description;
                    allFiles = fileType.SelectedItem.Value.ToString();
                }
            }

            OpenFileDialog open = new OpenFileDialog();
            // The filter has the form label(pattern)|pattern; with the defaults that is All
            // Files(*.*)|*.*.
            open.Filter = allIFiles + "(" + allFiles + ")" + "|" + allFiles;

            var resultDialog = open.ShowDialog();
            if (resultDialog == true)
            {
                string newValue = open.FileName;
                this.Value = newValue;
                txtValue.Text = newValue;
                // SetValue is not called here; the chosen path is saved when the focused box later
                // loses focus with IsSaved cleared.
                txtValue.Focus();
            }
        }

        #endregion Properties

        #region Events

        private void txtValue_LostFocus(object sender, RoutedEventArgs e)
        {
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
