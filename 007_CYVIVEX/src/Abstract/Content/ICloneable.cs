namespace CYVIVEX.Abstract.Content
{
    /// <summary>
    /// An interface for providing a cloning method to be accessible on all possibly instantiated properties
    /// and values.
    /// </summary>
    public interface ICloneable
    {
        /// <summary>
        /// Returns an deep copied instance of this class.
        /// </summary>
        /// <returns>A deep copy of the current object.</returns>
        object Clone();
    }
}
