/*
 * Declares one Scan method that yields a sequence of Proxy objects.
 */
namespace CYVIVEX.Interface.Scanner
{
    public interface IProxyScanner
    {
        System.Collections.Generic.IEnumerable<Proxy> Scan();
    }
}
