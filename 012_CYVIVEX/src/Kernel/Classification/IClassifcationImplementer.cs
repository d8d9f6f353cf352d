/*
 * Tells whether a classification is implemented and returns a verifier checking objects against
 * it.
 */
namespace CYVIVEX.Kernel.Classification
{
    public interface IClassifcationImplementer<GenType> where GenType : BaseClass
    {
        bool ImplementsInterface(MetaClass classification);
        IImplementationVerifier<GenType> GetImplementationVerifier(MetaClass classification);
    }
}
