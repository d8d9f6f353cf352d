/*
 * Edits the relation data object that links a left object to a right object through a
 * relationship, and adds a save toolbar above the inherited property editor. Callers set the three
 * ends through the constructor or the properties, then call LoadRelationData. It looks the data
 * object up from the left object, hands it to the base editor and subscribes to its change event.
 * Each change and each successful save runs UpdateToolbar, which creates the toolbar when first
 * needed, sets the save button, and removes the toolbar when no data object was found.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using System.Windows.Controls;
using CYVIVEX.UIBase.Resources;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows;

namespace CYVIVEX.WPF.Controls
{
    public class CmpRelationDataEditor : CmpPropertyValueEditor
    {
        /// <summary>
        /// The current data object; the editor stays subscribed to its ObjectChanged event until
        /// the next LoadRelationData call replaces it.
        /// </summary>
        private RelationData m_relationData = null;
        private RelationalObject m_leftObj = null;
        private Relationship m_relationShip = null;
        private RelationalObject m_rightObj = null;

        private ToolBar m_tbRelationDataEditor = null;
        private ImageToolbarButton m_itbSave;
        
        private const String SAVEIMAGE_URI = "/CYVIVEX.WPF.Controls;component/Images/saveHS.png";

        public CmpRelationDataEditor()
            : base()
        {

        }

        public CmpRelationDataEditor(RelationalObject leftobj, Relationship rs, RelationalObject rightobj)
            : this()
        {
            m_leftObj = leftobj;
            m_relationShip = rs;
            m_rightObj = rightobj;
        }

        public RelationalObject LeftObject
        {
            get { return m_leftObj; }
            set { m_leftObj = value; }
        }

        public Relationship RelationShip
        {
            get { return m_relationShip; }
            set { m_relationShip = value; }
        }
        public RelationalObject RightObject
        {
            get { return m_rightObj; }
            set { m_rightObj = value; }
        }

        public bool LoadRelationData()
        {
            // Unsubscribing the old object first means a reload leaves no stale handler that would
            // keep refreshing this editor's toolbar.
            if (m_relationData != null)
            {
                m_relationData.ObjectChanged -= new BaseClass.BaseClassEventHandler(m_relationData_ObjectChanged);
            }
            // LeftObject must be set, since it is dereferenced here.
            m_relationData = m_leftObj.GetRelationDataObject(m_relationShip, m_rightObj);
            if (m_relationData != null)
            {
                CYVIVEXObject = m_leftObj.GetRelationDataObject(m_relationShip, m_rightObj);
                m_relationData.ObjectChanged += new BaseClass.BaseClassEventHandler(m_relationData_ObjectChanged);
                // Called directly once so the toolbar is built and the save button is set before
                // any change happens.
                m_relationData_ObjectChanged(m_relationData);

                return true;
            }
            else
            {
                // With no data object this takes the removal branch, which drops any toolbar left
                // from an earlier load.
                UpdateToolbar();
                return false;
            }
        }

        private void UpdateToolbar()
        {
            if (m_relationData != null)
            {
                // Built once and kept while data exists; inserting it at index 0 of the inherited
                // panel and docking it to the top puts it above the editor controls.
                if (m_tbRelationDataEditor == null)
                {
                    m_tbRelationDataEditor = new ToolBar();
                    m_tbRelationDataEditor.Background = Brushes.Transparent;
                    m_tbRelationDataEditor.BorderBrush = Brushes.Transparent;
                    m_tbRelationDataEditor.Margin = new System.Windows.Thickness(0);
                    m_tbRelationDataEditor.BorderThickness = new System.Windows.Thickness(0);

                    m_itbSave = new ImageToolbarButton(true);
                    m_itbSave.ImageSource = new BitmapImage(new Uri(System.Windows.Navigation.BaseUriHelper.GetBaseUri(this), SAVEIMAGE_URI));
                    m_itbSave.Click += new System.Windows.RoutedEventHandler(tbbSave_Click);
                    m_itbSave.ToolTip = strings.SaveRelation;
                    m_tbRelationDataEditor.Items.Add(m_itbSave);
                    DockPanel.SetDock(m_tbRelationDataEditor, Dock.Top);
                    m_dpControls.Children.Insert(0, m_tbRelationDataEditor);
                }

                // Enabled only when saving is allowed and changes are unsaved: SaveAllowed true
                // and IsSaved false gives an enabled button.
                m_itbSave.IsEnabled = m_relationData.SaveAllowed() && !m_relationData.IsSaved();


            }
            else
            {
                m_dpControls.Children.Remove(m_tbRelationDataEditor);
                // Cleared so that the next successful load builds a fresh toolbar.
                m_tbRelationDataEditor = null;

            }
        }

        private void tbbSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // If the save fails, the button state stays as it was.
            if (m_relationData.ShallowSave())
            {
                UpdateToolbar();
            }
        }

        private void tbbDelete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (m_relationData.Delete())
            {
                UpdateToolbar();
            }
        }

        void m_relationData_ObjectChanged(BaseClass sender)
        {
            UpdateToolbar();
        }
    }
}
