namespace CYVIVEX.Utility
{
    /// <summary>
    /// Numeric values may be stored, so existing numbers must not be renumbered.
    /// </summary>
    public enum ReleaseStates : int
    {
        Undefined = 0,
        Sandboxed = 1,                      // each object/relation may be deleted without influence on other objects
        FullyReleased = 2,                  // no changes are allowed, deletion of object/relation may break the system
        ReleasedIsolated = 3,               // the object is pending neither as relationDomain nor relationRange of a release, it can be deleted without influence on other released instances
        ReleasedExceptPrimaryRelations = 4, // the object is pending as relationDomain of a release, deletion will break the system
        ReleasedExceptSecondaryRelations = 5,// the object is pending as relationRange of a release, it can be deleted without influence on other released instances
        SystemObject = 6 // the object is pending as relationDomain of a release and a system object
    }
}
