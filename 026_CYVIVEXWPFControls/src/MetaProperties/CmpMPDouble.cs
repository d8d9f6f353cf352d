/*
 * Edits a floating-point meta property value in a text box, with an optional unit label whose
 * tooltip converts the value into the other units of its SI unit. SetEditControl builds the box
 * only when no selection list is passed, shows the value through the property's format string and
 * validates it at once. Typing clears IsSaved. Leaving the box parses the text, runs the
 * validation check again, and writes the number through Value and SetValue only when the edit is
 * unsaved and valid. The Value override coerces every read and write to double.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CYVIVEX.Kernel;

namespace CYVIVEX.WPF.Controls.MetaProperties
{
    public class CmpMPDouble : CmpMPAlphaNumeric
    {
        #region Constructors and Destructors

        public CmpMPDouble()
        {
        }

        #endregion Constructors and Destructors

        protected override void SetEditControl(CYVIVEXClassList<SelectiveItem> list)
        {
            base.SetEditControl(list);

            // An empty format gives the default ToString output; a non-null FormatString replaces
            // it.
            string format = "";

            if (CYVIVEXBaseProperty.FormatString != null) format = CYVIVEXBaseProperty.FormatString;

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
                txt.Text = Convert.ToDouble(Value).ToString(format).ToString();
                txt.TextChanged += new TextChangedEventHandler(txtValue_TextChanged);
                txt.LostFocus += new RoutedEventHandler(txtValue_LostFocus);

                this.ChildContainer.Children.Add(txt);

                double newValue;
                if (double.TryParse(txt.Text, out newValue))
                {
                    this.checkPropertyValidationWarning(newValue, false, null);
                }
                else
                {
                    checkPropertyValidationWarning(null, true, CYVIVEX.UIBase.Resources.strings.CellExpressionError);
                    IsValid = false;
                }
            }

            if (CYVIVEXBaseProperty.UnitItem != null)
            {
                var unitLabel = new Label();

                unitLabel.Height = 25;
                unitLabel.HorizontalAlignment = HorizontalAlignment.Left;
                unitLabel.Width = 40;
                // 155 + 195 + 10 = 360 puts the label 10 units to the right of the text box, which
                // ends at 350.
                unitLabel.Margin = new Thickness((155 + 195 + 10), 5, 0, 0);
                unitLabel.Name = "lblUnit";
                unitLabel.VerticalAlignment = VerticalAlignment.Top;
                unitLabel.Content = CYVIVEXBaseProperty.UnitItem.Symbol;
                unitLabel.MouseEnter += new MouseEventHandler(lblUnit_MouseEnter);

                this.ChildContainer.Children.Add(unitLabel);
            }
        }

        #region Properties

        public override object Value
        {
            get
            {
                return Convert.ToDouble(base.Value);
            }

            set
            {
                base.Value = Convert.ToDouble(value);
            }
        }

        private void lblUnit_MouseEnter(object sender, MouseEventArgs e)
        {
            UnitItem myUnitItem = CYVIVEXBaseProperty.UnitItem;
            // The value is first converted to the base unit so every sibling unit can be computed
            // from one common number; for example, if CalculateToBaseUnit turns 2 into 2000, each
            // tooltip line shows CalculateFromBaseUnit(2000) followed by that unit's symbol.
            double baseValue = myUnitItem.CalculateToBaseUnit(Convert.ToDouble(Value));

            // Without an SI unit no tooltip is built for the label.
            if (myUnitItem.SIUnit != null)
            {
                ToolTip newTooltip = new ToolTip();

                foreach (UnitItem currentUnit in myUnitItem.SIUnit.UnitItems)
                {
                    double calcValue = currentUnit.CalculateFromBaseUnit(baseValue);

                    newTooltip.Content += calcValue.ToString() + " " + currentUnit.Symbol + System.Environment.NewLine;
                }

                Label senderLabel = (Label)sender;
                senderLabel.ToolTip = newTooltip;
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
            double newValue;
            if (double.TryParse(((TextBox)sender).Text, out newValue))
            {
                this.checkPropertyValidationWarning(newValue, false, null);

                // IsValid is tested after the validation call, so whatever that call leaves in it
                // decides whether a value that parses is actually written.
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
