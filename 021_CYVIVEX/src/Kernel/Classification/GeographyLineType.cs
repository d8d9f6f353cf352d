/*
 * Two line styles, Solid and Dash, with the explicit underlying values 0 and 1.
 */
namespace CYVIVEX.Kernel.Classification
{
    public enum GeographyLineType
    {
        Solid = 0,
        Dash = 1
    }
}
