/*
 * Shows a date picker beside the label when the property has no selective list. Changing the date
 * only marks the editor unsaved, and the date is written to the owner when the picker loses focus.
 * SelectedDateChanged therefore has to set IsSaved to false before LostFocus will copy
 * SelectedDate into Value and call SetValue.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CYVIVEX.Kernel;

namespace CYVIVEX.WPF.Controls.MetaProperties
{
    /// <summary>
    /// Edits a property as a date with a date picker; an empty value stays null.
    /// </summary>
    public class CmpMPDateTime : CmpMPAlphaNumeric
    {
        #region Constructors and Destructors

        public CmpMPDateTime()
        {
        }

        #endregion Constructors and Destructors

        protected override void SetEditControl(CYVIVEXClassList<SelectiveItem> list)
        {
            base.SetEditControl(list);

            if (list == null)
            {
                var dtp = new DatePicker();

                dtp.Height = 25;
                dtp.HorizontalAlignment = HorizontalAlignment.Left;
                dtp.Margin = new Thickness(155, 5, 0, 0);
                dtp.Name = "dtpValue";
                dtp.VerticalAlignment = VerticalAlignment.Top;
                dtp.Width = 195;
                dtp.IsEnabled = this.CYVIVEXBaseProperty.Enabled;
                // Any value that is not a DateTime, null included, leaves the picker empty.
                dtp.SelectedDate = this.Value as DateTime?;
                dtp.SelectedDateChanged += new EventHandler<SelectionChangedEventArgs>(dtpValue_SelectedDateChanged);
                dtp.LostFocus += new RoutedEventHandler(dtpValue_LostFocus);

                this.ChildContainer.Children.Add(dtp);
            }
        }

        #region Events

        private void dtpValue_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            this.IsSaved = false;
        }

        private void dtpValue_LostFocus(object sender, RoutedEventArgs e)
        {
            // SetValue sets IsSaved from the owner's TrySetValue result. If the owner refuses the
            // date, the editor stays unsaved, so the next loss of focus tries to write it again.
            if (!this.IsSaved)
            {
                this.Value = ((DatePicker)sender).SelectedDate;
                this.SetValue();
            }
        }

        #endregion Events
    }
}
