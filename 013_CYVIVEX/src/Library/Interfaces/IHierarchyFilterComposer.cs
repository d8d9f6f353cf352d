/*
 * Declares a single async step that composes a filter profile and returns it as a string.
 */
using System.Threading.Tasks;

namespace CYVIVEX.Library.Interfaces
{
    public interface IHierarchyFilterComposer
    {
        Task<string> ComposeFilterProfile();
    }
}
