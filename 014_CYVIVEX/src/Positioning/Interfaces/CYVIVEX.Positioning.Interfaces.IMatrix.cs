/*
 * Describes a 3×3 matrix of floats as nine read-write entries, M11 through M33, each settable on
 * its own.
 */
namespace CYVIVEX.Positioning.Interfaces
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
