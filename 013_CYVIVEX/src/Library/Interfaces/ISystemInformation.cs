/*
 * Reports free storage space asynchronously as a ulong; the folder argument is optional and
 * untyped.
 */
using System.Threading.Tasks;

namespace CYVIVEX.Library.Interfaces
{
    public interface ISystemInformation
    {
        Task<ulong> GetFreeSpace(object folder = null);
    }
}
