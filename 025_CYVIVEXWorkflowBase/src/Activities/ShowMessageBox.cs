/*
 * Shows a modal Windows Forms message box and returns the button the user chose as the activity
 * Result.
 */
using System.Activities;
using CYVIVEX.WorkflowBase.Attributes;
using System.Windows.Forms;
using CYVIVEX.Kernel;
using System.ComponentModel;

namespace CYVIVEX.WorkflowBase.Activities
{
    [@Category("CYVIVEX UI Primitives")]
    public class ShowMessageBox : NativeActivity<DialogResult>, IUBIKActivity
    {

        public InArgument<BaseClass> CYVIVEXObject { get; set; }
        
        public InArgument<string> Message { get; set; }

        public InArgument<string> Caption { get; set; }

        public InArgument<MessageBoxButtons> Buttons { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            DialogResult result = DialogResult.None;
            string message = Message.Get(context);
            string caption = Caption.Get(context);
            BaseClass obj = CYVIVEXObject.Get(context);

            // A null or whitespace caption or message is replaced by an empty string before
            // display.
            if (string.IsNullOrWhiteSpace(caption))
                caption = "";

            if (string.IsNullOrWhiteSpace(message))
                message = "";

            // An unbound Buttons argument reads as the enum default, which is
            // MessageBoxButtons.OK.
            MessageBoxButtons buttons = Buttons.Get(context);

            // Blocks the executing workflow thread until the user closes the box.
            result = MessageBox.Show(message, caption, buttons);


            this.Result.Set(context, result);
        }
    }
}
