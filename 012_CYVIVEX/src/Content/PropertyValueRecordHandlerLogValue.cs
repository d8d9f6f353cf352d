using CYVIVEX.Kernel.ChangeLog;

namespace CYVIVEX.Content
{
    public partial class PropertyValueRecordHandler<T>
    {
        /// <summary>
        /// The value the log changed to; null when there is no log or it is of another type.
        /// </summary>
        protected virtual T? GetLogValue(PropertyValueChangeLog log)
        {
            T? result = null;
            if (log != null)
            {
                PropertyValueChangeLog<T> temp = log as PropertyValueChangeLog<T>;
                if (temp != null)
                {
                    result = temp.ChangedTo;
                }
            }
            return result;
        }
    }
}
