namespace CYVIVEX.Injection
{
    /// <summary>
    /// Contract under which add-ons are exported to the injection manager
    /// (<c>[Export(typeof(ICyvivexPlugin))]</c> with the metadata of <see cref="ICyvivexInjectionMetaData"/>).
    /// </summary>
    public interface ICyvivexPlugin
    {
    }
}
