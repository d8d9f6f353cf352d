namespace CYVIVEX.Library.Enum
{
	/// <summary>
	/// Page type for page container.
	/// </summary>
	public enum PageType
	{
		/// <summary>
		/// Zero, so an unassigned PageType field reads as Undefined.
		/// </summary>
		Undefined = 0,
		Root = 1,
		Auth = 2,
		Content = 11,
		Details = 22,
		Document = 33,
		QueryDetails = 44,
		POI = 55,
		Scan = 66,
		Map = 77,
		Settings = 78
	}
}
