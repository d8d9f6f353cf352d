namespace CYVIVEX.Library.Interfaces
{
	/// <summary>
	/// Media source added handler for Eventsource.
	/// </summary>
	/// <param name="sender">sender</param>
	/// <param name="mediaSource">media source object</param>
	public delegate void MediaSourceAddedHandler ( object sender, object mediaSource );
}
