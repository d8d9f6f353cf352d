namespace CYVIVEX.SmartModelling
{
    /// <summary>
    /// A description overload of a meta model in another language.
    /// </summary>
    public class InternationalDescription
    {
    }
}
