/*
 * Hosts a set of property editor controls for a RelationalObject and groups them into tabs by
 * category. Callers fill MetaPropertyControls first, then assign CYVIVEXObject. The setter queues
 * Activate on the dispatcher, and Activate binds each control to the object's property of the same
 * name, sets its enabled state and lays out the bound controls sorted by order and property ID.
 * When the object raises Saved, every control is marked saved, and assigning null clears the
 * control list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;

using CYVIVEX.Kernel;
using CYVIVEX.UIBase.MetaProperties;
using CYVIVEX.WPF.Controls.Properties;

namespace CYVIVEX.WPF.Controls.MetaProperties
{
    /// <summary>
    /// Interaction logic for CmpMetaPropertyHost.xaml
    /// </summary>
    public partial class CmpMetaPropertyHost : UserControl
    {
        /// <summary>
        /// Layout is a DockPanel holding a Grid docked to the top, which holds the tab control.
        /// </summary>
        protected DockPanel m_dpControls;
        private Grid m_grdControls;
        private TabControl m_tbcMetaProperties;

        /// <summary>
        /// Read when Activate runs, not when the object is assigned, so controls added before that
        /// moment are still included.
        /// </summary>
        private List<IUBIKMetaProperty> m_MetaPropertyControls;
        private RelationalObject m_CurrentObject;
        private bool m_valid;

        private bool m_adminMode = false;

        public CmpMetaPropertyHost()
        {
            Width = Double.NaN;
            Height = Double.NaN;
            m_MetaPropertyControls = new List<IUBIKMetaProperty>();
            m_valid = true;

            m_dpControls = new DockPanel();
            m_dpControls.VerticalAlignment = VerticalAlignment.Stretch;
            Content = m_dpControls;
            m_grdControls = new Grid();

            DockPanel.SetDock(m_grdControls, Dock.Top);
            m_dpControls.Children.Add(m_grdControls);
            m_tbcMetaProperties = new TabControl();
            m_tbcMetaProperties.Height = Double.NaN;
            m_tbcMetaProperties.Width = Double.NaN;
            m_tbcMetaProperties.HorizontalAlignment = HorizontalAlignment.Stretch;
            m_tbcMetaProperties.VerticalAlignment = VerticalAlignment.Stretch;
            m_grdControls.Children.Add(m_tbcMetaProperties);

        }
        public virtual bool AdminMode
        {
            get { return m_adminMode; }
            set
            {
                m_adminMode = value;
            }
        }

        public RelationalObject CYVIVEXObject
        {
            get { return m_CurrentObject; }
            set
            {
                // Unhooks the previous object's Saved event so that an old object cannot mark the
                // current controls saved.
                if (m_CurrentObject != null)
                    m_CurrentObject.Saved -= new BaseClass.BaseClassEventHandler(m_CurrentObject_Saved);
                m_CurrentObject = value;
                if (m_CurrentObject != null)
                {
                    m_CurrentObject.Saved += new BaseClass.BaseClassEventHandler(m_CurrentObject_Saved);
                    if (this.Dispatcher.Thread != null)
                    {
                        // A thread-pool hop followed by BeginInvoke at Background priority means
                        // Activate runs later on the UI thread. Rapid reassignments queue one
                        // Activate each, and each uses whichever object is current when it runs.
                        ThreadPool.QueueUserWorkItem(delegate(object dummy)
                        {
                            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, (ThreadStart)(delegate { Activate(); })); 
                        });
                    }
                }
                else
                    MetaPropertyControls.Clear();
            }
        }

        void m_CurrentObject_Saved(BaseClass sender)
        {
            foreach (IUBIKMetaProperty ump in m_MetaPropertyControls)
            {
                ump.IsSaved = true;
            }
        }
        public List<IUBIKMetaProperty> MetaPropertyControls
        {
            get { return m_MetaPropertyControls; }
        }


        public bool IsValid
        {
            get { return m_valid; }
            set
            {
                m_valid = value;

                SetValid();
            }
        }


        private void SetValid()
        {
            // Pushes the flag only to the tabs that exist now.
            foreach (CmpPropertyTabItem ti in m_tbcMetaProperties.Items)
            {
                ti.IsValid = IsValid;
            }

        }
        private void Activate()
        {
            // Existing tabs are cleared first, so each activation rebuilds the layout from
            // scratch.
            m_tbcMetaProperties.Items.Clear();
            List<IUBIKMetaProperty> controls = new List<IUBIKMetaProperty>();
            foreach (IUBIKMetaProperty uit in this.MetaPropertyControls)
            {
                BaseProperty o = null;
                if (m_CurrentObject.TryGetProperty(uit.PropertyName, out o))
                {
                    uit.CYVIVEXBaseProperty = o;
                    // A control is enabled only if its property is enabled and either the object
                    // is enabled or AdminMode is on. For example, an enabled property on a
                    // disabled object is editable only in admin mode.
                    uit.Enabled = (o.Enabled && m_CurrentObject.Enabled) || (o.Enabled && AdminMode);
                    controls.Add(uit);
                }
            }

            PaintControls(controls);

        }
        private MetaClass GetMetaClass(BaseClass bc)
        {
            // A MetaClass is returned as itself; any other object yields its own meta class.
            if (bc is MetaClass)
                return bc as MetaClass;
            else
                return bc.MetaClass;
        }
        private void PaintControls(List<IUBIKMetaProperty> controls)
        {
            // Sorts by OrderID, then by property ID. For example, (OrderID 2, ID 5), (1, 9) and
            // (1, 3) become (1, 3), (1, 9), (2, 5).
            controls = controls.OrderBy(c => c.OrderID).ThenBy(n => n.CYVIVEXBaseProperty.ID).ToList();
            foreach (IUBIKMetaProperty uit in controls)
            {
                UserControl ctrl = uit as UserControl;
                // Only controls that are UserControls are placed.
                if (ctrl != null)
                {
                    CmpPropertyTabItem child = GetOrCreateCategory(uit);

                    child.AddChild(ctrl);

                    ctrl.HorizontalAlignment = HorizontalAlignment.Left;
                    ctrl.VerticalAlignment = VerticalAlignment.Top;
                }
            }

            // The first tab is selected so a tab is showing after every rebuild.
            if (m_tbcMetaProperties.Items.Count > 0)
            {
                (m_tbcMetaProperties.Items[0] as CmpPropertyTabItem).IsSelected = true;
            }

        }

        /// <summary>
        /// Tabs are matched by Name. Controls without a category go into a tab named "MISC" with an
        /// empty description, and controls of the same category share one tab.
        /// </summary>
        private CmpPropertyTabItem GetOrCreateCategory(IUBIKMetaProperty prop)
        {
            CmpPropertyTabItem res = null;
            string description = "";
            string name = "MISC";
            if (prop.Category != null)
            {
                description = Convert.ToString(prop.Category.Description);
                name = Convert.ToString(prop.Category.Name);
            }
            foreach (CmpPropertyTabItem ti in m_tbcMetaProperties.Items)
            {
                if (ti.Name == name)
                {
                    return ti;
                }
            }
            if (res == null)
            {
                res = new CmpPropertyTabItem(description);
                res.Name = name;
                m_tbcMetaProperties.Items.Add(res);
            }
            return res;
        }

        /// <summary>
        /// The empty override does not call the base method, so key presses get no default
        /// UserControl handling here.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {

        }
    }
}
