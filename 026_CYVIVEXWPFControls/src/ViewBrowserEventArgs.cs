/*
 * Event arguments that carry a single BaseClass object in a public field.
 */
using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.WPF.Controls
{
    public class ViewBrowserEventArgs : EventArgs
    {
        public BaseClass CYVIVEXObject;
    }
}
