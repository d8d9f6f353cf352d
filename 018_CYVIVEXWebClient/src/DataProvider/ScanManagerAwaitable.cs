namespace CYVIVEX.WebClient.DataProvider
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using CYVIVEX.Library.Interfaces;

    /// <summary>
    /// The scan searches of the web client as awaitable calls on the session's data provider.
    /// </summary>
    public class ScanManagerAwaitable
    {
        private readonly WebClientDataProvider m_dataProvider;

        public ScanManagerAwaitable(WebClientDataProvider dataProvider)
        {
            this.m_dataProvider = dataProvider;
        }

        /// <summary>
        /// The objects carrying the ID marker given as text: first those the session knows (the optical code
        /// classification's MARKERID), else what the service's optical code scan query (an infrastructure object) finds
        /// for it. Empty for a text that is no marker number.
        /// </summary>
        public async Task<IList<IWinXContent>> SearchObjectsByIDMarkerAwaitable(string criterion)
        {
            var result = new List<IWinXContent>();
            int markerId;
            if (this.m_dataProvider == null || !int.TryParse(criterion?.Trim(), out markerId))
            {
                return result;
            }

            var manager = this.m_dataProvider.GetClassificationManager();
            var withCode = manager.GetObjectWithOpticalCodeClassification();
            var known = withCode != null ? this.m_dataProvider.GetContentObjects(withCode) : null;
            foreach (var content in known ?? new List<IWinXContent>())
            {
                int id;
                if (withCode.TryGetMarkerID(content, out id) && id == markerId)
                {
                    result.Add(content);
                }
            }

            if (result.Count > 0)
            {
                return result;
            }

            var queryClassification = manager.GetOpticalCodeScanQueryClassification();
            var query = queryClassification == null ? null : this.m_dataProvider.GetInfrastructureObjects()?.FirstOrDefault(q => queryClassification.FullfilledBy(q));
            var syncManager = CYVIVEX.Kernel.Kernel.GetSyncManager(this.m_dataProvider.SessionId);
            if (query != null && syncManager != null)
            {
                queryClassification.SetBarcode(query, null);
                queryClassification.SetQRCode(query, null);
                queryClassification.SetMarkerID(query, markerId);
                await syncManager.Update(query.UID, 1, 0, null, false);
                result.AddRange(this.m_dataProvider.GetLocalChildren(query.UID, false) ?? new List<IWinXContent>());
            }

            return result;
        }
    }
}
