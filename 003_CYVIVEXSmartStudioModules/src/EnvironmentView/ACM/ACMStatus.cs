/*
 * Three ACM states, ordered none, then preview, then released.
 */
namespace CYVIVEX.SmartStudio.Modules.EnvironmentView.ACM
{
    public enum ACMStatus
    {
        NONE,

        PREVIEW,

        RELEASED,
    }
}
