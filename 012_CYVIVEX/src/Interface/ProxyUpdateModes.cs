namespace CYVIVEX.Interface
{
    /// <summary>
    /// Undefined is -1, so Master is 0.
    /// </summary>
    public enum ProxyUpdateModes
    {
        Undefined = -1,
        Master,
        Client,
        BiDirectional,
        BiDirectional_MasterInCaseOfConflict,
        NotDefined = Undefined,
    }
}
