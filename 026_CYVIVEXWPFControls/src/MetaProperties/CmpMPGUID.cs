/*
 * Edits a reference meta property through an editable combo box of related objects, plus a button
 * that clears the reference. The combo at first shows only the current value's display text. On
 * the first drop-down, the candidate objects are loaded from the instances of the reference's
 * target meta class, capped at INSTANCESWARNINGLIMIT, sorted and bound as ItemsSource. Objects can
 * also be dragged in, and drag-over accepts only those whose meta class derives from the reference
 * target. Drops are saved at once, while selection changes and clears set IsSaved false and are
 * written when the combo or the clear button loses focus.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using CYVIVEX.Kernel;
using CYVIVEX.UIBase;
using CYVIVEX.UIBase.Resources;

namespace CYVIVEX.WPF.Controls.MetaProperties
{
    public class CmpMPGUID : CmpMPAlphaNumeric
    {
        #region Fields

        private ComboBox cmbValue;
        private const string DELETEIMAGEURI = "/CYVIVEX.WPF.Controls;component/Images/DeleteLinkHS.png";

        /// <summary>
        /// Number of instances that cause a user warning about too many instances
        /// </summary>
        protected const int INSTANCESWARNINGLIMIT = 500;

        #endregion Fields

        #region Constructors and Destructors

        public CmpMPGUID()
        {
        }

        #endregion Constructors and Destructors

        #region Methods

        protected override void SetEditControl(CYVIVEXClassList<SelectiveItem> list)
        {
            base.SetEditControl(list);

            if (list == null)
            {
                cmbValue = new ComboBox();

                cmbValue.Height = 25;
                cmbValue.HorizontalAlignment = HorizontalAlignment.Left;
                cmbValue.Margin = new Thickness(155, 5, 0, 0);
                cmbValue.Name = "cmbValue";
                cmbValue.VerticalAlignment = VerticalAlignment.Top;
                cmbValue.Width = 165;
                cmbValue.IsEnabled = this.CYVIVEXBaseProperty.Enabled;
                // The text is editable only while the property is enabled.
                cmbValue.IsEditable = cmbValue.IsEnabled;
                cmbValue.AllowDrop = true;

                cmbValue.PreviewDragOver += new System.Windows.DragEventHandler(cmbValue_PreviewDragOver);
                cmbValue.PreviewDrop+=new System.Windows.DragEventHandler(cmbValue_PreviewDrop);
                cmbValue.DropDownOpened += new System.EventHandler(cmbValue_DropDownOpened);

                if (Value != null)
                {
                    // BaseClass values show their DisplayString, matching the DisplayMemberPath
                    // set once the list is bound; other values fall back to ToString.
                    if (Value is BaseClass)
                    {
                        cmbValue.Text = ((BaseClass)Value).DisplayString;
                    }
                    else
                    {
                        cmbValue.Text = Value.ToString();
                    }
                }

                this.ChildContainer.Children.Add(cmbValue);

                var btnRemoveReference = new ImageToolbarButton(false);

                // The image path is resolved relative to this control's base URI.
                BitmapImage deleteImage = new BitmapImage(new Uri(BaseUriHelper.GetBaseUri(this), DELETEIMAGEURI));

                btnRemoveReference.ImageSource = deleteImage;

                btnRemoveReference.Height = 25;
                btnRemoveReference.HorizontalAlignment = HorizontalAlignment.Left;
                btnRemoveReference.Width = 25;

                // 155 + 165 + 5 = 325 places the button just right of the combo box, which is
                // narrower than the text boxes of the other editors.
                btnRemoveReference.Margin = new Thickness(cmbValue.Margin.Left + cmbValue.Width + 5, 5, 0, 0);
                btnRemoveReference.IsEnabled = cmbValue.IsEnabled;
                btnRemoveReference.ToolTip = CYVIVEX.UIBase.Resources.strings.Delete;

                btnRemoveReference.Click += new RoutedEventHandler(btnRemoveReference_Click);
                // Clicking only clears the selection and marks it unsaved; the null value is
                // written when this button loses focus.
                btnRemoveReference.LostFocus += new RoutedEventHandler(btnRemoveReference_LostFocus);

                this.ChildContainer.Children.Add(btnRemoveReference);
            }
        }

        private void cmbValue_PreviewDrop(object sender, System.Windows.DragEventArgs e)
        {
            OLEDragDropObject dragdrop = e.Data.GetData(typeof(OLEDragDropObject)) as OLEDragDropObject;

            // If loading yields null, null is stored and saved, and the combo's list is left
            // unchanged.
            var relation = OLEDragDropObject.LoadObjectFromOLEDropString(CYVIVEXBaseProperty.Owner.Environment, dragdrop.DataString);

            this.Value = relation;
            this.SetValue();

            if(relation != null)
            {
                // Once ItemsSource is bound after the first drop-down, the object is added to the
                // bound list instead of to Items.
                if (!cmbValue.Items.Contains(relation))
                {
                    var boundList = cmbValue.ItemsSource as CYVIVEXClassList<RelationalObject>;
                    // Before the first drop-down the combo has no ItemsSource, so the object goes
                    // into Items; once bound, Items cannot be changed directly, so the object is
                    // added to the bound list and the view is refreshed.
                    if (cmbValue.ItemsSource == null) cmbValue.Items.Add(relation);
                    else if (boundList != null)
                    {
                        boundList.Add(relation as RelationalObject);
                        cmbValue.Items.Refresh();
                    }
                }

                cmbValue.SelectedItem = relation;
            }

            // IsSaved is cleared after SetValue has already run, so the next LostFocus of the
            // combo or the clear button writes the value again.
            this.IsSaved = false;

            e.Handled = true;
        }

        private void cmbValue_PreviewDragOver(object sender, System.Windows.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(OLEDragDropObject)))
            {
                // The Copy effect is shown only for objects that IsDragObjectValid accepts; any
                // other data gets no drop effect.
                if (IsDragObjectValid(e.Data.GetData(typeof(OLEDragDropObject)) as OLEDragDropObject)) e.Effects = System.Windows.DragDropEffects.Copy;
                else                                                                                 e.Effects = System.Windows.DragDropEffects.None;
            }
            else
            {
                e.Effects = System.Windows.DragDropEffects.None;
            }

            e.Handled = true;
        }

        private bool IsDragObjectValid(OLEDragDropObject dragobject)
        {
            if (this.CYVIVEXBaseProperty != null)
            {
                var relation = OLEDragDropObject.LoadObjectFromOLEDropString(CYVIVEXBaseProperty.Owner.Environment, dragobject.DataString);

                // A relation that fails to load, or that has no meta class, is rejected.
                if (relation != null && relation.MetaClass != null && this.CYVIVEXBaseProperty != null && this.CYVIVEXBaseProperty.MetaProperty != null)
                {
                    // With no meta reference, any loaded object with a meta class is accepted; a
                    // reference without a target class accepts nothing; otherwise the object's
                    // class must derive from the target.
                    if (this.CYVIVEXBaseProperty.MetaProperty.MetaReference == null) return true;

                    if (this.CYVIVEXBaseProperty.MetaProperty.MetaReference.TargetMetaClass == null) return false;
                    else if(relation.MetaClass.IsDerivateOf(this.CYVIVEXBaseProperty.MetaProperty.MetaReference.TargetMetaClass)){
                        return true;
                    }
                }
            }

            return false;
             
        }

        #endregion Methods

        #region Properties

        private void cmbValue_DropDownOpened(object sender, EventArgs e)
        {
            // Add instances if not already done
            if (cmbValue.ItemsSource == null)
            {
                // Because the list is loaded only while ItemsSource is unset, it is built once per
                // edit control; without a meta reference and a target class, the drop-down shows
                // only what sits in Items.
                if (this.CYVIVEXBaseProperty.MetaProperty.MetaReference != null)
                {
                    if (this.CYVIVEXBaseProperty.MetaProperty.MetaReference.TargetMetaClass != null)
                    {
                        // Handle the combobox
                        Cursor oldCursor = this.Cursor;
                        this.Cursor = Cursors.Wait;
                        // The wait cursor covers only the instance load and is reset before any
                        // message box appears.
                        CYVIVEXClassList<RelationalObject> ul = this.CYVIVEXBaseProperty.MetaProperty.MetaReference.TargetMetaClass.Instances();
                        this.Cursor = oldCursor;

                        // To high number of instances could drain vital resources. Inform the user and limit instances.
                        bool addAllItems = ul.Count <= INSTANCESWARNINGLIMIT;
                        if (!addAllItems)
                        {
                            System.Windows.Forms.MessageBox.Show(String.Format(strings.HighNumberOfInstancesReduced, ul.Count, INSTANCESWARNINGLIMIT), strings.Content, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                            // Over the limit, the newest instances are kept: with 730 instances
                            // the message reports 730 and 500, and the 500 with the latest
                            // CreationTimeStamp replace the list's contents.
                            var ul2 = ul.OrderByDescending(x => x.CreationTimeStamp).Take(INSTANCESWARNINGLIMIT).ToList();
                            ul.Clear();
                            ul.AddRangeUnique(ul2); 
                        }

                        this.Cursor = Cursors.Wait;

                        try
                        {
                            CYVIVEXClassList<RelationalObject> ul2 = new CYVIVEXClassList<RelationalObject>();
                            // Candidates are sorted by Description, then by Name, into a new list
                            // that becomes the bound source.
                            ul2.AddRangeUnique(ul.OrderBy(p => p.Description).ThenBy(p => p.Name));
                            // Objects dropped before this first drop-down sit in Items, which must be
                            // empty before ItemsSource is bound, so they move into the bound list.
                            ul2.AddRangeUnique(cmbValue.Items.OfType<RelationalObject>().ToList(), true);
                            cmbValue.Items.Clear();
                            // bind the combobox
                            cmbValue.ItemsSource = ul2;
                            cmbValue.DisplayMemberPath = "DisplayString";
                            // SelectedValue is matched against each item's Self value, so the
                            // current Value is selected when it equals one of the loaded items.
                            cmbValue.SelectedValuePath = "Self";
                            cmbValue.SelectedValue = this.Value;
                            // These handlers are attached only here, so before the first drop-down
                            // nothing is written through the combo's own lost focus.
                            cmbValue.SelectionChanged += new SelectionChangedEventHandler(cmbValue_SelectionChanged);
                            cmbValue.LostFocus += new RoutedEventHandler(cmbValue_LostFocus);
                        }
                        finally
                        {
                            this.Cursor = oldCursor;
                        }
                    }
                }
            }
        }

        public override object Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                base.Value = value;
            }
        }
        #endregion Properties

        #region Events

        private void btnRemoveReference_Click(object sender, RoutedEventArgs e)
        {
            this.IsSaved = false;
            // Index, value and text are all reset so the editable combo shows nothing and
            // SelectedValue is null when the button's LostFocus saves.
            this.cmbValue.SelectedIndex = -1;
            this.cmbValue.SelectedValue = null;
            this.cmbValue.Text = null;
        }

        private void cmbValue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.IsSaved = false;
        }

        private void btnRemoveReference_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!this.IsSaved)
            {
                // SelectedValue rather than the typed text is saved, so text typed without
                // choosing an item is not stored by this path.
                this.Value = this.cmbValue.SelectedValue;
                this.SetValue();
            }
        }

        private void cmbValue_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!this.IsSaved)
            {
                this.Value = this.cmbValue.SelectedValue;
                this.SetValue();
            }
        }

        #endregion Events
    }
}
