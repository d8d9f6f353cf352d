/*
 * Activity designers and a binding converter for the workflow designer. Each designer class is an
 * ActivityDesigner whose constructor only calls InitializeComponent. StringConverter lets a
 * designer show and edit an InArgument<string> property as plain text: on the way in it unwraps
 * the argument's Literal<string>, and on the way out it wraps the new text in a fresh literal.
 */
using System;
using System.Windows.Controls;
using System.Activities.Presentation;
using System.Activities.Presentation.Converters;
using System.Activities.Validation;
using System.Activities.Presentation.View;
using System.Windows.Markup;
using CYVIVEX.Kernel;
using CYVIVEX.Interface;

using System.Activities.Presentation.PropertyEditing;
using System.Activities.Presentation.Model;

using CYVIVEX.WorkflowBase.Designers;
using System.Windows.Data;
using System.Globalization;

using System.Activities;
using System.Activities.Expressions;
using Microsoft.VisualBasic.Activities;


namespace CYVIVEX.WorkflowBase.Designers
{
    public partial class UBIKCSVValueDesigner : ActivityDesigner
    {
        public UBIKCSVValueDesigner()
        {
            InitializeComponent();
        }
    }

    public partial class UBIKCSVRowDesigner : ActivityDesigner
    {
        public UBIKCSVRowDesigner()
        {
            InitializeComponent();
        }

    }

    public partial class UBIKCSVScopeDesigner : ActivityDesigner
    {
        public UBIKCSVScopeDesigner()
        {
            InitializeComponent();
        }
    }

    #region Local converters

    public class StringConverter : IValueConverter
    {

        /// <summary>
        /// Yields text only when value is a ModelItem whose current value is an
        /// InArgument&lt;string&gt; holding a Literal&lt;string&gt;. A non-literal expression, an
        /// unset argument or any other input shows as String.Empty, so such an expression cannot be
        /// edited through this binding. A literal whose Value is null passes null through.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ModelItem mdlItem = value as ModelItem;
            if (mdlItem != null)
            {
                InArgument<string> arg = mdlItem.GetCurrentValue() as InArgument<string>;
                if (arg != null && arg.Expression is Literal<string>)
                {
                    return (arg.Expression as Literal<string>).Value;
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Each non-null value becomes a new argument around a new literal, replacing the previous
        /// expression. A value that is not a string becomes a literal with a null Value, and null
        /// clears the argument.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                return new InArgument<string>(new Literal<string>(value as String));
            }
            else
                return null;
        }
    }
    #endregion
    public partial class CYVIVEXQueryActivityDesigner : ActivityDesigner
    {
        public CYVIVEXQueryActivityDesigner()
        {
            InitializeComponent();
        }
    }

    public partial class CYVIVEXSendEmailDesigner : ActivityDesigner
    {

        public CYVIVEXSendEmailDesigner()
        {
            InitializeComponent();
        }

    }

    public partial class UBIKXMLAttributeDesigner : ActivityDesigner
    {
        public UBIKXMLAttributeDesigner()
        {
            InitializeComponent();
        }
    }
    public partial class UBIKXMLElementDesigner : ActivityDesigner
    {
        public UBIKXMLElementDesigner()
        {
            InitializeComponent();
        }
    }
    public partial class UBIKXMLScopeDesigner : ActivityDesigner
    {
        public UBIKXMLScopeDesigner()
        {
            InitializeComponent();
        }
    }
}
