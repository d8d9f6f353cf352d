/*
 * Page orientations for system images: landscape or portrait.
 */
namespace CYVIVEX.Document
{
    public enum SystemImageOrientations
    {
        Landscape,
        Portrait
    }
}
