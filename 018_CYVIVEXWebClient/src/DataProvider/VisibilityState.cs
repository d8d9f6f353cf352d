namespace CYVIVEX.WebClient.DataProvider
{
    using CYVIVEX.Content.ACM;

    /// <summary>
    /// The visibility codes a meta property carries (IMetaProperty.Visibility is the plain code).
    /// </summary>
    public static class VisibilityState
    {
        public const int Hidden = (int)ACMVisibility.Hidden;
    }
}
