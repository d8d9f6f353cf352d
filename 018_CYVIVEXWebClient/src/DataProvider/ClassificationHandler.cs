namespace CYVIVEX.WebClient.DataProvider
{
    using CYVIVEX.Library.Interfaces;
    using CYVIVEX.MRO.Classification;

    /// <summary>
    /// Resolves, for the session's data provider, the classification that applies to a given content.
    /// </summary>
    public class ClassificationHandler
    {
        private readonly WebClientDataProvider m_dataProvider;

        public ClassificationHandler(WebClientDataProvider dataProvider)
        {
            this.m_dataProvider = dataProvider;
        }

        /// <summary>
        /// The task classification of content (progress reporting, measurement, check ... task, as the classification
        /// manager resolves it per content); null when content is none or no task.
        /// </summary>
        public static ITaskClassification CreateTaskClassification(IWinXContent content, WebClientDataProvider dataProvider)
        {
            if (content == null || dataProvider == null)
            {
                return null;
            }

            return dataProvider.GetClassificationManager().GetTaskClassification(content);
        }

        public ITaskClassification CreateTaskClassification(IWinXContent content)
        {
            return CreateTaskClassification(content, this.m_dataProvider);
        }
    }
}
