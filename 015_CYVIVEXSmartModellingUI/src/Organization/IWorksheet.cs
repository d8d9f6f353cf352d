/*
 * A named, typed worksheet whose content is written with SetWorksheetContent and read back with
 * GetWorksheetContent.
 */
namespace CYVIVEX.SmartModelling.UI.Organization
{
    public interface IWorksheet
    {
        string Type { get; set; }

        string Name { get; set; }

        void SetWorksheetContent(WorksheetContent content);

        WorksheetContent GetWorksheetContent();
    }
}
