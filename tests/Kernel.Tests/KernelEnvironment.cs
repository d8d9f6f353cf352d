using CYVIVEX.Data;
using CYVIVEX.Kernel;
using Moq;

namespace CYVIVEX.Tests.Kernel
{
    // An environment over a data factory that has no database behind it (the data layer is SQL Server only).
    static class KernelEnvironment
    {
        public static CYVIVEXEnvironment Create()
        {
            var factory = new Mock<IUBIKDataFactory>() { DefaultValue = DefaultValue.Mock };
            return new CYVIVEXEnvironment(factory.Object, 0);
        }
    }
}
