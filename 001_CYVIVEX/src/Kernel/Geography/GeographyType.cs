namespace CYVIVEX.Kernel.Geography
{
	//XSD V2.63 types of geography meta property
	public enum GeographyType
	{
		/// <summary>
		/// Negative so it stays outside the 0-based range of real shape kinds; a default (zero)
		/// value is a Point, not Undefined.
		/// </summary>
		Undefined = -1,
		Point = 0,
		Line = 1,
		Polygon = 2,
		Circle = 3
    }
}
