namespace CYVIVEX.Data.Initialize
{
    /// <summary>
    /// 
    /// Denotes an abstract Initializer that initializes system core objects like proxies and pools
    /// according to the appcontext table
    /// 
    /// </summary>
    public interface IUBIKSystemInitializer 
    {
        /// <summary>
        /// Returns whether initialization succeeded.
        /// </summary>
        bool Initialize();
    }
}
