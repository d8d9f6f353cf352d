/*
 * Proxy kinds spaced in tens, with undefined as zero.
 */
namespace CYVIVEX.Interface
{
    public enum ProxyType
    {
        undefined,
        StandardProxy = 10,
        RelationProxy = 20
    }
}
