using System.Threading.Tasks;

namespace CYVIVEX.WPF.Gemini.Framework.Threading
{
    /// <summary>
    /// The finished task command handlers return when their work is done synchronously.
    /// </summary>
    public static class TaskUtility
    {
        public static readonly Task Completed = Task.FromResult(true);
    }
}
