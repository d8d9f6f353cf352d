/*
 * Adds three selective lists after those of V361: a string-valued FILETYPES list filled here with
 * file patterns, and two enum-backed lists, PropertyCategory and WorkflowCategory, which are also
 * registered as system objects. FILETYPES keeps its UID in a public static field instead of in
 * SystemUIDProvider, and other code can read it through this class.
 */
using System;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Data.Initialize
{
    internal class SelectiveListInitializer_V400 : SelectiveListInitializer_V361
    {
        public static Guid SSL_FILETYPES_UID = Guid.Parse("2c277194-f15c-4e05-8480-eb56fb62aa01");

        public SelectiveListInitializer_V400(CYVIVEXEnvironment environment)
            : base(environment)
        { }

        public override bool Initialize()
        {
            bool template = base.Initialize();

            // Unlike the enum lists, this one is built on typeof(string) and its item value type
            // is set to string, and its items are added by hand below.
            SystemSelectiveList filetypes = new SystemSelectiveList(Environment, typeof(string));
            filetypes.Name = "FILETYPES";
            filetypes.SetUID(SSL_FILETYPES_UID);
            filetypes.SetItemValueType(PropertyTypes.StringValue);
            filetypes.AddSelectiveItem("*.tif", "DTTIF");
            filetypes.AddSelectiveItem("*.tiff", "DTTIFF");
            filetypes.AddSelectiveItem("*.html", "DTHTML");
            // One item can carry several patterns separated by a semicolon. Here *.jpg also
            // appears alone in the next item and in upper case after that, each with its own DT
            // name.
            filetypes.AddSelectiveItem("*.jpg;*.jpeg", "DTJPEG");
            filetypes.AddSelectiveItem("*.jpg", "DTJPG01");
            filetypes.AddSelectiveItem("*.JPG", "DTJPG02");
            filetypes.AddSelectiveItem("*.png", "DTPNG");
            filetypes.AddSelectiveItem("*.txt", "DTTEXT");
            filetypes.AddSelectiveItem("*.ppt", "DTPOWERPOINT");
            filetypes.AddSelectiveItem("*.xls", "DTEXCEL");
            filetypes.AddSelectiveItem("*.xlsx", "DTEXCELX");
            filetypes.AddSelectiveItem("*.doc", "DTWORD");
            filetypes.AddSelectiveItem("*.gif", "DTGIF");
            filetypes.AddSelectiveItem("*.dwg", "DTDWG");
            filetypes.AddSelectiveItem("*.xlsm", "DTEXCELMACRO");
            filetypes.AddSelectiveItem("*.xml", "DTXML");
            filetypes.AddSelectiveItem("*.pdf", "DTACROBAT");
            filetypes.AddSelectiveItem("*.zip", "DTZIP");
            AddSelectiveList(filetypes);



            // Same steps as the V262 lists: the name comes from the SystemObjects key and the UID
            // from SystemUIDProvider, then the list is registered as a system object before
            // AddSelectiveList.
            SystemSelectiveList propCategory = new SystemSelectiveList(Environment, typeof(PropertyCategory));
            propCategory.Name = nameof(SystemObjects.PropertyCategory);
            propCategory.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.PropertyCategory));
            Environment.AddSystemObject(SystemObjects.PropertyCategory, propCategory);
            AddSelectiveList(propCategory);


            SystemSelectiveList workflowCategory = new SystemSelectiveList(Environment, typeof(WorkflowCategory));
            workflowCategory.Name = nameof(SystemObjects.WorkflowCategory);
            workflowCategory.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.WorkflowCategory));
            Environment.AddSystemObject(SystemObjects.WorkflowCategory, workflowCategory);
            AddSelectiveList(workflowCategory);

            return template;


        }
    }
}
