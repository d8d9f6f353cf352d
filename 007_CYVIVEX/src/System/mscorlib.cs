namespace System
{
	/// <summary>
	///   ICloneable is implemented by types that provide a copy operation.
	/// </summary>
	public interface ICloneable
	{
		/// <summary>
		///  Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>
		///  A new object that is a copy of this instance.
		/// </returns>
		object Clone();
	}

	/// <summary>
	///   The SerializableAttribute Class
	/// </summary>
	public class SerializableAttribute : Attribute
	{ }
}
