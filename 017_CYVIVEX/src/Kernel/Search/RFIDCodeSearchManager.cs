/*
 * Implements both halves of an RFID code search for the base search manager. The online path takes
 * the first infrastructure object that matches the RFID scan query classification, writes the
 * scanned code into it and returns it as the query. The offline path turns the instances indexed
 * under that code into search matches. Both classifications are fetched from the data provider's
 * classification manager on each access, so either path yields nothing when the provider or the
 * classification is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Search
{
    public class RFIDCodeSearchManager : BaseSearchManager
    {
        public RFIDCodeSearchManager(IDataProvider provider) : base(provider)
        {
        }

        //1. Search for object with correct rfid code property
        protected override IWinXContent PrepareOnlineQuery(SearchParameter parameter)
        {
            IRFIDCodeScanQueryClassification cls = RFIDCodeScanQueryClassification;
            if (cls != null && parameter != null)
            {
                IList<IWinXContent> all = DataProvider?.GetInfrastructureObjects();
                if (all != null && all.Count > 0)
                {
                    // Only the first matching query object is used, and it gets the searched code
                    // set on it instead of a new query being built.
                    IWinXContent search = all.FirstOrDefault(i => cls.FullfilledBy(i));
                    if (search != null)
                    {
                        cls.SetRFIDCode(search, parameter.Value);
                        return search;
                    }
                }
            }
            return null;
        }

        private IRFIDCodeScanQueryClassification RFIDCodeScanQueryClassification => DataProvider?.GetClassificationManager().GetRFIDCodeScanQueryClassification();

        //2. Search for RFIDCodes in cache of all RFIDCode containing items
        protected override IList<SearchMatch> FindOfflineMatches(SearchParameter parameter)
        {
            List<SearchMatch> containedObjs = new List<SearchMatch>();
            IDataProvider dp = DataProvider;
            if (dp != null && parameter != null)
            {
                ISet<Guid> instances = ObjectWithRFIDCodeClassification?.GetInstancesWithRFIDCode(parameter.Value);
                if (instances != null)
                {
                    foreach (Guid objID in instances)
                    {
                        // Instance ids with no local object are dropped, so the match list can be
                        // shorter than the indexed set. Each match leaves Probability at its
                        // default.
                        IWinXContent obj = dp.GetLocalContentObject(objID);
                        if (obj != null)
                        {
                            containedObjs.Add(new SearchMatch { Object = obj });
                        }
                    }
                }
            }
            return containedObjs;
        }

        private IObjectWithRFIDCodeClassification ObjectWithRFIDCodeClassification => DataProvider?.GetClassificationManager().GetObjectWithRFIDCodeClassification();
    }
}
