namespace CYVIVEX.Service.DTO.V243
{
    /// <summary>
    /// Members are matched by exact name, so the spelling "unknonw" must stay as it is.
    /// </summary>
    public enum ServiceURLType
    {
        unknonw, Content, USAM, PUSH,

        // Names the web service's URL diagnosis uses: its own URL, the session service it expects, the push service.
        ServiceInternal = Content, ProvidedServiceExpectation = USAM, PushService = PUSH
    }
}
