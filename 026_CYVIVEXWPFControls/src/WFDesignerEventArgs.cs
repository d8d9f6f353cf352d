/*
 * Event arguments that carry one output message string in a public field.
 */
using System;

namespace CYVIVEX.WPF.Controls
{
    public class WFDesignerEventArgs: EventArgs   
    {
        public string OutputMessage;
    }
}
