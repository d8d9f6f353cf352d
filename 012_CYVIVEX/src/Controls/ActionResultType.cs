/*
 * Outcomes a UI action can report, with Unknown as the default zero value.
 */
namespace CYVIVEX.Controls
{
    public enum ActionResultType
    {
        Unknown,
        OK,
        Failed,
        Cancelled,
        Warning
    }
}
