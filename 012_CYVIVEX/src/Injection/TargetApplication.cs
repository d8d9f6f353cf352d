namespace CYVIVEX.Injection
{
    /// <summary>
    /// The application a plugin is meant for. None (also Undefined, Unknown, All) puts no restriction
    /// on a plugin or on a plugin query.
    /// </summary>
    public enum TargetApplication
    {
        None = 0,
        CYVIVEX = 1,
        IDESK = 2,
        Services = 3,
        EntryApplication = 4,
        Aeneas = 5,
        default_StateObject = 6,

        Undefined = None,
        Unknown = None,
        All = None
    }
}
