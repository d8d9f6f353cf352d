namespace CYVIVEX.SmartModelling.Common
{
    /// <summary>
    /// A smart model that can be scoped: put into an application context as a scope (meta classes,
    /// meta properties, queries, query items, instances). The scope wraps it (SMScopedObject).
    /// </summary>
    public interface IScopable
    {
    }
}
