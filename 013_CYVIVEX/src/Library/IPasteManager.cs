/*
 * Copy takes a PasteParameter. Paste has an async overload taking only the destination parent and
 * a synchronous overload taking an explicit object list. Both copy and paste have possibility
 * checks, and the paste check optionally takes branch roots.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Library
{
    public interface IPasteManager
    {
        void DeinitializePasteManager();

        bool Copy(PasteParameter param);

        Task<bool> Paste(IWinXContent destinationParent);

        bool Paste(IList<IWinXContent> objects, IWinXContent destinationParent);

        bool IsCopyPossible(PasteParameter param);

        bool IsPastePossible(IWinXContent destinationParent, IList<IWinXContent> branchRoots = null);
    }
}
