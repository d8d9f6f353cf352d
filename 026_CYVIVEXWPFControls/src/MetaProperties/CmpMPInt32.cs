/*
 * Edits a whole-number meta property in a text box, validating the shown value at once and again
 * each time the box loses focus. Typing clears IsSaved, and on lost focus the parsed int is
 * written through Value and SetValue only when the edit is unsaved and valid. Text that does not
 * parse marks the control invalid and passes the expression-error message to the validation check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CYVIVEX.Kernel;

namespace CYVIVEX.WPF.Controls.MetaProperties
{
    public class CmpMPInt32 : CmpMPAlphaNumeric
    {
        #region Constructors and Destructors

        public CmpMPInt32()
        {
        }

        #endregion Constructors and Destructors

        protected override void SetEditControl(CYVIVEXClassList<SelectiveItem> list)
        {
            base.SetEditControl(list);

            if (list == null)
            {
                var txt = new TextBox();

                txt.Height = 25;
                txt.HorizontalAlignment = HorizontalAlignment.Left;
                txt.Margin = new Thickness(155, 5, 0, 0);
                txt.Name = "txtValue";
                txt.VerticalAlignment = VerticalAlignment.Top;
                txt.Width = 195;
                txt.IsEnabled = this.CYVIVEXBaseProperty.Enabled;
                txt.AllowDrop = false;
                // Convert.ToInt32 in the getter turns a null stored value into 0, so an unset
                // property shows "0".
                txt.Text = Convert.ToString(this.Value);
                txt.TextChanged += new TextChangedEventHandler(txtValue_TextChanged);
                txt.LostFocus += new RoutedEventHandler(txtValue_LostFocus);

                this.ChildContainer.Children.Add(txt);

                int newValue;
                if (int.TryParse(txt.Text, out newValue))
                {
                    this.checkPropertyValidationWarning(newValue, false, null);
                }
                else
                {
                    checkPropertyValidationWarning(null, true, CYVIVEX.UIBase.Resources.strings.CellExpressionError);
                    IsValid = false;
                }
            }
        }

        #region Properties

        public override object Value
        {
            get
            {
                // Stored doubles are rounded to the nearest integer with halves going to even, so
                // 2.5 reads as 2 and 3.5 as 4; a stored string like "3.7" throws FormatException.
                return Convert.ToInt32(base.Value);
            }

            set
            {
                base.Value = Convert.ToInt32 (value);
            }
        }

        #endregion Properties

        #region Events

        private void txtValue_TextChanged(object sender, RoutedEventArgs e)
        {
            this.IsSaved = false;
        }

        private void txtValue_LostFocus(object sender, RoutedEventArgs e)
        {
            int newValue;
            // int.TryParse rejects decimals and values outside the Int32 range, so "3.5" or
            // "3000000000" end up in the invalid branch.
            if (int.TryParse(((TextBox)sender).Text, out newValue))
            {
                this.checkPropertyValidationWarning(newValue, false, null);

                if (!this.IsSaved && this.IsValid)
                {
                    this.Value = newValue;
                    this.SetValue();
                }
            }
            else
            {
                checkPropertyValidationWarning(null, true, CYVIVEX.UIBase.Resources.strings.CellExpressionError);
                IsValid = false;
            }
        }

        #endregion Events
    }
}
