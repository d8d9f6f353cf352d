/*
 * Gives a BaseClass-derived type a settable Inheritance reference of that type.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.Utility.Inheritance
{
    public interface IInherit<T> where T : BaseClass
    {
        T Inheritance { get; set; }
    }
}
