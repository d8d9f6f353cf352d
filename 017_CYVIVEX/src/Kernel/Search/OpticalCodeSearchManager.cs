/*
 * Resolves barcode and QR code searches to content objects. Online, PrepareOnlineQuery takes the
 * first infrastructure object that the optical code scan query classification accepts, stores the
 * scanned value in the barcode or QR code field according to the search type, and hands it to
 * BaseSearchManager for syncing. Offline, FindOfflineMatches asks the optical code classification
 * for the instance IDs carrying that barcode or QR code and loads each from local storage. Both
 * classifications are fetched through the data provider's classification manager on every access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Search
{
    /**
     * SearchManager for barcode and QR code search
     */
    public class OpticalCodeSearchManager : BaseSearchManager
    {
        public OpticalCodeSearchManager(IDataProvider provider)
            : base(provider)
        {
        }


        /// <summary>
        /// A query object is returned even for search types other than Barcode or QRCode, with its
        /// fields left as they were.
        /// </summary>
        protected override IWinXContent PrepareOnlineQuery(SearchParameter parameter)
        {
            var factory = OpticalCodeScanQueryClassification;
            if (factory != null && parameter != null)
            {
                var queries = this.DataProvider?.GetInfrastructureObjects();
                if (queries != null && queries.Count > 0)
                {
                    var query = queries.FirstOrDefault((i) => factory.FullfilledBy(i));
                    if (query != null)
                    {
                        // Setting one code and clearing the other two fields leaves exactly one
                        // value on the query, whatever an earlier search stored in it.
                        if (parameter.Type == SearchType.Barcode)
                        {
                            factory.SetBarcode(query, parameter.Value);
                            factory.SetMarkerID(query, null);
                            factory.SetQRCode(query, null);
                        }
                        else if (parameter.Type == SearchType.QRCode)
                        {
                            factory.SetBarcode(query, null);
                            factory.SetMarkerID(query, null);
                            factory.SetQRCode(query, parameter.Value);
                        }
                        return query;
                    }
                }
            }
            return null;
        }

        /**
         * the factory to create an OpticalCodeScanQueryClassification
         */
        private IOpticalCodeScanQueryClassification OpticalCodeScanQueryClassification
        {
            get
            {
                return this.DataProvider?.GetClassificationManager().GetOpticalCodeScanQueryClassification();
            }
        }


        /**
         * Finds objects with matchig offline
         */
        protected override IList<SearchMatch> FindOfflineMatches(SearchParameter parameter)
        {
            var matches = new List<SearchMatch>();
            var dataProvider = this.DataProvider;
            if (dataProvider != null && parameter != null)
            {
                ISet<Guid> ids = null;
                // Search types other than Barcode and QRCode look nothing up, so they end with an
                // empty list.
                if (parameter.Type == SearchType.Barcode)
                {
                    ids = this.ObjectWithOpticalCodeClassification?.GetInstancesWithBarcode(parameter.Value);
                }
                else if (parameter.Type == SearchType.QRCode)
                {
                    ids = this.ObjectWithOpticalCodeClassification?.GetInstancesWithQRCode(parameter.Value);
                }
                if (ids != null)
                {
                    IWinXContent content;
                    foreach (var id in ids)
                    {
                        // IDs without a local object are skipped.
                        content = dataProvider.GetLocalContentObject(id);
                        if (content != null)
                        {
                            matches.Add(new SearchMatch { Object = content });
                        }
                    }
                }
            }
            return matches;
        }


        /**
         * the factory to create an IObjectWithOpticalCodeClassification
         */
        private IObjectWithOpticalCodeClassification ObjectWithOpticalCodeClassification
        {
            get
            {
                return this.DataProvider?.GetClassificationManager().GetObjectWithOpticalCodeClassification(); 
            }
        }
    }
}
