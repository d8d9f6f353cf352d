/*
 * Holds a 3x3 float matrix behind the IMatrix interface and multiplies two such matrices. Multiply
 * reads its operands only through IMatrix, so any implementation can be passed in. It always
 * returns a new Matrix and leaves both inputs unchanged.
 */
using CYVIVEX.WinX.Positioning.Interfaces;

namespace CYVIVEX.WinX.Positioning
{
    /// <summary>
    /// 3x3 matrix (row-major, M23 is row 2, column 3) for the rotation maths of LocationUtils.
    /// </summary>
    public class Matrix : IMatrix
    {
        public float M11 { get; set; }
        public float M12 { get; set; }
        public float M13 { get; set; }
        public float M21 { get; set; }
        public float M22 { get; set; }
        public float M23 { get; set; }
        public float M31 { get; set; }
        public float M32 { get; set; }
        public float M33 { get; set; }

        /// <summary>
        /// The matrix product a · b.
        /// </summary>
        public static IMatrix Multiply(IMatrix a, IMatrix b)
        {
            // Each entry Mij is row i of a dotted with column j of b, e.g. M23 = a.M21·b.M13 +
            // a.M22·b.M23 + a.M23·b.M33. Swapping a and b generally gives a different matrix. If a
            // is the identity (M11 = M22 = M33 = 1, the rest 0), every entry reduces to the
            // matching entry of b.
            return new Matrix
            {
                M11 = a.M11 * b.M11 + a.M12 * b.M21 + a.M13 * b.M31,
                M12 = a.M11 * b.M12 + a.M12 * b.M22 + a.M13 * b.M32,
                M13 = a.M11 * b.M13 + a.M12 * b.M23 + a.M13 * b.M33,
                M21 = a.M21 * b.M11 + a.M22 * b.M21 + a.M23 * b.M31,
                M22 = a.M21 * b.M12 + a.M22 * b.M22 + a.M23 * b.M32,
                M23 = a.M21 * b.M13 + a.M22 * b.M23 + a.M23 * b.M33,
                M31 = a.M31 * b.M11 + a.M32 * b.M21 + a.M33 * b.M31,
                M32 = a.M31 * b.M12 + a.M32 * b.M22 + a.M33 * b.M32,
                M33 = a.M31 * b.M13 + a.M32 * b.M23 + a.M33 * b.M33
            };
        }
    }
}
