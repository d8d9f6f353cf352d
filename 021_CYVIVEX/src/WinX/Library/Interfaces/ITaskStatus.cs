namespace CYVIVEX.WinX.Library.Interfaces
{
    /// <summary>
    /// Status values of one task; task owner and work package statuses build on it.
    /// </summary>
    public interface ITaskStatus : IMROStatus
    {
    }
}
