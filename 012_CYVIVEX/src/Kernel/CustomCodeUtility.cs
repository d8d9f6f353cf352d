namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Helpers for custom code run by the environment.
    /// </summary>
    public static class CustomCodeUtility
    {
        /// <summary>
        /// Called when an environment terminates; the kernel keeps no custom code state, so there is nothing to release.
        /// </summary>
        public static void Terminate()
        {
        }
    }
}
