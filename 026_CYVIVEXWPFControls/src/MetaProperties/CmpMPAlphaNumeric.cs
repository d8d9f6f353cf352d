using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CYVIVEX.Content;
using CYVIVEX.Kernel;
using CYVIVEX.UIBase.MetaProperties;

namespace CYVIVEX.WPF.Controls.MetaProperties
{
    /// <summary>
    /// Base of the meta-property editors: a row with the property's label, the editor a subclass
    /// builds in SetEditControl (or a combo box of the selective items when the property has a
    /// selective list), and the value the editor writes back to the owning object with SetValue.
    /// </summary>
    public class CmpMPAlphaNumeric : UserControl, IUBIKMetaProperty
    {
        #region Fields

        private readonly Grid m_childContainer;
        private readonly Border m_border;
        private BaseProperty m_baseProperty;
        private object m_value;
        private bool m_isSaved = true;
        private bool m_isValid = true;

        #endregion Fields

        #region Constructors and Destructors

        public CmpMPAlphaNumeric()
        {
            m_childContainer = new Grid();
            m_childContainer.MinHeight = 35;
            m_border = new Border();
            m_border.BorderThickness = new Thickness(1);
            m_border.BorderBrush = Brushes.Transparent;
            m_border.Child = m_childContainer;
            Content = m_border;
        }

        #endregion Constructors and Destructors

        #region Properties

        public string PropertyName { get; set; }

        /// <summary>
        /// Setting the property reads its current value from the owner and rebuilds the editor.
        /// </summary>
        public BaseProperty CYVIVEXBaseProperty
        {
            get { return m_baseProperty; }
            set
            {
                m_baseProperty = value;
                if (m_baseProperty != null)
                {
                    object current = null;
                    if (m_baseProperty.Owner != null)
                        m_baseProperty.Owner.TryGetValue<object>(m_baseProperty.Name, out current);
                    m_value = current;
                    m_isSaved = true;
                    SetEditControl(m_baseProperty.SelectiveItems);
                }
            }
        }

        public virtual object Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public bool Enabled
        {
            get { return IsEnabled; }
            set { IsEnabled = value; }
        }

        public int OrderID
        {
            get { return m_baseProperty != null && m_baseProperty.MetaProperty != null ? m_baseProperty.MetaProperty.OrderID : int.MaxValue; }
        }

        public SelectiveItem Category
        {
            get { return m_baseProperty != null && m_baseProperty.MetaProperty != null ? m_baseProperty.MetaProperty.CategoryObject : null; }
        }

        /// <summary>
        /// False while the editor holds a change that has not been written to the object.
        /// </summary>
        public bool IsSaved
        {
            get { return m_isSaved; }
            set { m_isSaved = value; }
        }

        /// <summary>
        /// An invalid editor is framed red.
        /// </summary>
        public bool IsValid
        {
            get { return m_isValid; }
            set
            {
                m_isValid = value;
                m_border.BorderBrush = m_isValid ? Brushes.Transparent : Brushes.Red;
            }
        }

        protected Grid ChildContainer
        {
            get { return m_childContainer; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Clears the row and adds the label; with a selective list it also adds the combo box
        /// that selects the property's item, so subclasses add their own editor only when list is
        /// null.
        /// </summary>
        protected virtual void SetEditControl(CYVIVEXClassList<SelectiveItem> list)
        {
            ChildContainer.Children.Clear();

            var lbl = new Label();
            lbl.Height = 25;
            lbl.HorizontalAlignment = HorizontalAlignment.Left;
            lbl.Margin = new Thickness(5, 5, 0, 0);
            lbl.Name = "lblName";
            lbl.VerticalAlignment = VerticalAlignment.Top;
            lbl.Width = 150;
            lbl.Content = CYVIVEXBaseProperty.Description;
            ChildContainer.Children.Add(lbl);

            if (list != null)
            {
                var cmb = new ComboBox();
                cmb.Height = 25;
                cmb.HorizontalAlignment = HorizontalAlignment.Left;
                cmb.Margin = new Thickness(155, 5, 0, 0);
                cmb.Name = "cmbValue";
                cmb.VerticalAlignment = VerticalAlignment.Top;
                cmb.Width = 195;
                cmb.IsEnabled = CYVIVEXBaseProperty.Enabled;
                cmb.ItemsSource = list;
                cmb.DisplayMemberPath = "DisplayString";
                cmb.SelectedItem = CYVIVEXBaseProperty.SelectedItem;
                cmb.SelectionChanged += new SelectionChangedEventHandler(cmbValue_SelectionChanged);
                ChildContainer.Children.Add(cmb);
            }
        }

        private void cmbValue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CYVIVEXBaseProperty.SelectedItem = ((ComboBox)sender).SelectedItem as SelectiveItem;
        }

        /// <summary>
        /// Writes Value to the owning object; the editor counts as saved when the object took it.
        /// </summary>
        protected virtual void SetValue()
        {
            if (CYVIVEXBaseProperty != null && CYVIVEXBaseProperty.Owner != null)
            {
                IsSaved = CYVIVEXBaseProperty.Owner.TrySetValue<object>(CYVIVEXBaseProperty.Name, Value);
            }
        }

        /// <summary>
        /// Shows the result of checking a value: with isError the given message marks an error;
        /// otherwise the value is checked against the limits of the meta property's value
        /// validation, which makes the editor invalid outside the limits and shows a warning
        /// outside the warning limits. The message is shown as the editor's tool tip.
        /// </summary>
        protected void checkPropertyValidationWarning(object value, bool isError, string message)
        {
            bool warning = false;
            if (!isError && value != null && CYVIVEXBaseProperty != null && CYVIVEXBaseProperty.MetaProperty != null)
            {
                PropertyValueValidation validation = CYVIVEXBaseProperty.MetaProperty.PropertyValueValidationObject as PropertyValueValidation;
                if (validation != null)
                {
                    ContentClass owner = CYVIVEXBaseProperty.Owner as ContentClass;
                    if (!validation.ValidValue(value, owner))
                    {
                        isError = true;
                        message = validation.DisplayString;
                    }
                    else if (validation.CheckValueWarning(value, owner))
                    {
                        warning = true;
                        message = validation.DisplayString;
                    }
                }
            }

            IsValid = !isError;

            ChildContainer.Background = isError ? Brushes.MistyRose : (warning ? Brushes.LightYellow : null);
            ChildContainer.ToolTip = (isError || warning) ? message : null;
        }

        #endregion Methods
    }
}
