#if WINDOWS_UWP || WINDOWS_PHONE_APP || NETFRAMEWORK

using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;
using System.Threading.Tasks;

namespace CYVIVEX.Kernel.Classification
{
    internal class HoloLensAnchorTransferBatchClassification : EditableDocumentClassification, IHoloLensAnchorTransferBatchClassification
    {
        #region static
        public static Guid GUID = new Guid("19AFB23D-F7FF-4F1D-BB3C-BE93513CB989");

        #endregion
        private Guid mInstance;

        public HoloLensAnchorTransferBatchClassification(string sessionId) : base(sessionId)
        {
        }

        public override Guid ClassificationUID
        {
            get
            {
                return GUID;
            }
        }

        private IDataProvider DataProvider
        {
            get
            {
                return Kernel.GetDataProvider(SessionId);
            }
        }

        public async Task<byte[]> LoadBatch()
        {   
            if (mInstance == Guid.Empty)
            {
                return null;
            }

            return await Kernel.GetSyncManager(SessionId).DownloadFile(mInstance);
        }

        public async Task<bool> TryCommitBatch(byte[] batch)
        {
            if (mInstance == Guid.Empty)
            {
                return false;
            }

            var internalInstance = DataProvider.GetLocalContentObject(mInstance);
            await DataProvider.WriteFile(mInstance, batch);
            DataProvider.OnDocumentFileChanged(internalInstance);
            await Kernel.GetSyncManager(SessionId).UploadFile(mInstance);
            return true;
        }

        public Guid[] Instances()
        {
            return new Guid[] { mInstance };
        }

        public void RegisterInstance(IWinXContent instance)
        {
            mInstance = instance.UID;
        }

        public void DeRegisterInstance(IWinXContent instance)
        {
        }
    }
}
#endif
