/*
 * A tab page whose content is a horizontally scrollable vertical stack of property editor
 * controls. Controls are moved in through AddChild. Setting IsValid pushes the same flag to every
 * control in the stack, each of which is treated as an IUBIKMetaProperty.
 */
using System.Collections.Generic;
using CYVIVEX.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Document;
using System.Activities.Tracking;
using System.Windows;
using System.Windows.Controls;
using CYVIVEX.UIBase;
using CYVIVEX.UIBase.MetaProperties;

namespace CYVIVEX.WPF.Controls
{
    internal class CmpPropertyTabItem : TabItem
    {
        private StackPanel stpNew;
        private bool m_valid = true;

        internal CmpPropertyTabItem(string header)
        {
            // An empty header shows "[N/A]"; a null header is not equal to "" and is assigned as
            // is.
            if (header != "")
                this.Header = header;
            else
                this.Header = "[N/A]";
            ScrollViewer sv = new ScrollViewer()
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Auto
            };
            stpNew = (new StackPanel());
            sv.Content = stpNew;
            this.Content = sv;
        }

        internal void AddChild(UserControl uc)
        {
            // A WPF element can have only one logical parent, so a control still held by another
            // StackPanel is detached before it is added here.
            StackPanel sp = uc.Parent as StackPanel;
            if (sp != null)
                sp.Children.Remove(uc);
            Children.Add(uc);
        }

        private UIElementCollection Children
        {
            get
            {
                return stpNew.Children;
            }
        }

        public bool IsValid 
        {
            get
            {
                return m_valid;
            }
            set
            {
                m_valid = value;
                SetValid();
            }
        }

        private void SetValid()
        {
            foreach (IUBIKMetaProperty prop in stpNew.Children)
                prop.IsValid = IsValid;
        }
    }
}
