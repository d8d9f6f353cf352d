using System;
using System.Linq;
using CYVIVEX.WinX.Positioning.Interfaces;

namespace CYVIVEX.WinX.Positioning
{
    /// <summary>
    /// Helper class for location calculations
    /// </summary>
    public static class LocationUtils
    {
        /// <summary>
        /// Extracts the heading from a rotation matrix.
        /// </summary>
        /// <param name="matrix">The matrix to extract the heading from</param>
        /// <returns>The heading in degrees. An angle of 0° corresponds to north (increases going clockwise).</returns>
        public static double MatrixToDegree(IMatrix matrix)
        {
            // If M21 and M11 are both zero, Atan2 returns 0, so the heading is 0.
            double angle = Math.Atan2(matrix.M21, matrix.M11);
            // Atan2 gives degrees in (-180, 180]. Subtracting from 360 turns the counterclockwise
            // angle clockwise, and the modulo folds [180, 540) into [0, 360). E.g. 90 gives 270;
            // -90 gives 450 % 360 = 90.
            return (360 - RadianToDegree(angle)) % 360;
        }

        /// <summary>
        /// Converts a radian value in degrees
        /// </summary>
        /// <param name="radian">radian</param>
        /// <returns>degree</returns>
        public static double RadianToDegree(double radian)
        {
            return radian * 180 / Math.PI;
        }

        /// <summary>
        /// Converts a degree value in radian
        /// </summary>
        /// <param name="degree">degree</param>
        /// <returns>radian</returns>
        public static double DegreeToRadian(double degree)
        {
            return (degree / 180) * Math.PI;
        }

        /// <summary>
        /// Multiplies the given rotation matrix with a rotation matrix to adjust
        /// for the given heading offset (0° is north).
        /// </summary>
        /// <param name="matrix">The matrix to multiply with.</param>
        /// <param name="headingOffset">The heading offset.</param>
        /// <returns>The result matrix.</returns>
        public static IMatrix AdjustRotationMatrix(IMatrix matrix, double headingOffset)
        {
            if (matrix == null)
            {
                // A null matrix yields null rather than an exception.
                return null;
            }
            // Rotation about the vertical axis. The third row and column stay identity, so the
            // vertical component is unchanged.
            IMatrix rotationZ = new Matrix
            {
                M11 = (float)Math.Cos(DegreeToRadian(headingOffset)),
                M12 = (float)Math.Sin(DegreeToRadian(headingOffset)),
                M13 = 0,
                M21 = (float)-Math.Sin(DegreeToRadian(headingOffset)),
                M22 = (float)Math.Cos(DegreeToRadian(headingOffset)),
                M23 = 0,
                M31 = 0,
                M32 = 0,
                M33 = 1
            };

            // Operand order matters because matrix products generally do not commute.
            return Matrix.Multiply(rotationZ, matrix);
        }
    }
}
