namespace CYVIVEX.SmartModelling.Common.Models.ACM
{
    /// <summary>
    /// A scope of an application context (a scoped meta class or a scoped query): the context it
    /// belongs to and the meta class whose objects it shows.
    /// </summary>
    public interface ISMContextScope
    {
        SMContext Context { get; set; }

        SMMetaClass TargetMetaClass { get; }

        bool SoftEquals(object other);
    }
}
