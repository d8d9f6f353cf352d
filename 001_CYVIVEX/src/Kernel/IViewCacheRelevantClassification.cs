namespace CYVIVEX.Kernel
{
    /// <summary>
    /// A classification whose values for a content depend on the content's children, so they are set
    /// once the view cache has all of them.
    /// </summary>
    public interface IViewCacheRelevantClassification
    {
        void SetAdditionalInformation(CYVIVEX.Service.DTO.V240.CyvivexContent content, CYVIVEX.Service.DTO.V240.CyvivexContent[] children, IUBIKSession session);
    }
}
