using System;
using System.Windows;
using System.Windows.Controls;
using CYVIVEX.Kernel;

namespace CYVIVEX.WPF.Controls.MetaProperties
{
    /// <summary>
    /// Edits a property as a check box; the value getter and setter convert through
    /// Convert.ToBoolean, so a null value shows unchecked.
    /// </summary>
    public class CmpMPBoolean : CmpMPAlphaNumeric
    {
        #region Constructors and Destructors

        public CmpMPBoolean()
        {
        }

        #endregion Constructors and Destructors

        protected override void SetEditControl(CYVIVEXClassList<SelectiveItem> list)
        {
            base.SetEditControl(list);

            if (list == null)
            {
                var chk = new CheckBox();

                chk.Height = 25;
                chk.HorizontalAlignment = HorizontalAlignment.Left;
                chk.Margin = new Thickness(155, 10, 0, 0);
                chk.Name = "chkValue";
                chk.VerticalAlignment = VerticalAlignment.Top;
                chk.IsEnabled = this.CYVIVEXBaseProperty.Enabled;
                chk.IsChecked = (bool)this.Value;
                chk.Click += new RoutedEventHandler(chkValue_Click);

                this.ChildContainer.Children.Add(chk);
            }
        }

        #region Properties

        public override object Value
        {
            get
            {
                return Convert.ToBoolean(base.Value);
            }

            set
            {
                base.Value = Convert.ToBoolean(value);
            }
        }

        #endregion Properties

        #region Events

        /// <summary>
        /// A click is a complete edit, so it is saved at once.
        /// </summary>
        private void chkValue_Click(object sender, RoutedEventArgs e)
        {
            this.Value = ((CheckBox)sender).IsChecked == true;
            this.SetValue();
        }

        #endregion Events
    }
}
