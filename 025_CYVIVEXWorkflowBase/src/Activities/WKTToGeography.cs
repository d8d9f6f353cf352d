/*
 * Parses a well-known text (WKT) string into a Geography value and returns it as the activity
 * Result.
 */
using System.Activities;
using System.ComponentModel;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.Kernel;
using CYVIVEX.WorkflowBase.Designers;
using System.IO.Packaging;
using CYVIVEX.Kernel.Geography;

namespace CYVIVEX.WorkflowBase.Activities
{
    [@Category("CYVIVEX Geography")]
    [Designer(typeof(CYVIVEXDefaultActivityDesigner))]
    public class WKTToGeography : NativeActivity<Geography>, IUBIKActivity
    {
        [RequiredArgument]
        public InArgument<string> WKT { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            string wkt = WKT.Get(context);
            // A null or empty string, or one the parser rejects, leaves Result unset so it keeps
            // its default null. Nothing is logged in either case.
            if (!string.IsNullOrEmpty(wkt))
            {
                WKTParser parser = new WKTParser();
                Geography geo;
                if (parser.TryParseGeography(wkt, out geo))
                {
                    this.Result.Set(context, geo);
                }
            }
        }
    }
}
