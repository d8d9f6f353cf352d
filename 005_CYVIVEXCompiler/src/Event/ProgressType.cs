/*
 * Stages that the compiler reports through its Progress event.
 */
namespace CYVIVEX.Compiler.Event
{
    public enum ProgressType
    {
        COLLECTING_CODE,
        COMPILING_CODE,
    }
}
