/*
 * Decides whether one object fulfils the requirements, returning true or false.
 */
namespace CYVIVEX.Kernel.Classification
{
    public interface IImplementationVerifier<GenType> where GenType : BaseClass
    {
        bool RequirementsImplemented(GenType obj);
    }
}
