/*
 * States of an interface run; Finished is an alias of Success, and Error stands apart at 10.
 */
namespace CYVIVEX.Interface
{
    public enum InterfaceExecutionStatus
    {
        Undefined,
        Success,
        Terminated,
        Conflict,
        Started,
        Scheduled,
        Error = 10,
        Finished = Success
    }
}
