/*
 * Collectable classification that loads and commits an anchor batch as raw bytes, both
 * asynchronously.
 */
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IHoloLensAnchorTransferBatchClassification : ICollectableClassification, IClassification
    {
        Task<byte[]> LoadBatch();
        Task<bool> TryCommitBatch(byte[] batch);
    }
}
