/*
 * Exposes the nine entries of a 3-by-3 float matrix as read-write properties, named by row and
 * column digit.
 */
namespace CYVIVEX.WinX.Positioning.Interfaces
{
    public interface IMatrix
    {
        float M11 { get; set; }
        float M12 { get; set; }
        float M13 { get; set; }
        float M21 { get; set; }
        float M22 { get; set; }
        float M23 { get; set; }
        float M31 { get; set; }
        float M32 { get; set; }
        float M33 { get; set; }
    }
}
