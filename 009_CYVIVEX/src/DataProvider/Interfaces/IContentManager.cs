/*
 * Declares a paste manager that can also create content objects by Guid.
 */
namespace CYVIVEX.DataProvider.Interfaces
{
    using CYVIVEX.Abstract.Content;
    using CYVIVEX.Library;

    public interface IContentManager : IPasteManager
    {
        IContent CreateContent(System.Guid uid);
    }
}
