using System;
using CYVIVEX.Content;
using CYVIVEX.Data;
using CYVIVEX.Kernel;
using Moq;

namespace CYVIVEX.Tests.Kernel
{
    // An environment over a data factory that has no database behind it (the data layer is SQL Server
    // only), with a meta class "THING" (LABEL text, COUNT integer, AMOUNT double) whose instances are
    // created as the data factory would create them.
    class KernelEnvironment
    {
        public Mock<IUBIKDataFactory> Factory { get; } = new Mock<IUBIKDataFactory>() { DefaultValue = DefaultValue.Mock };
        public CYVIVEXEnvironment Environment { get; }
        public SystemDesignMetaClass Thing { get; } = new SystemDesignMetaClass();

        public KernelEnvironment()
        {
            Factory.Setup(f => f.CreateInstance(It.IsAny<MetaClass>())).Returns(() => new ContentClass());
            Environment = new CYVIVEXEnvironment(Factory.Object, 0);
            Thing.InitUidAndEnvironment(Guid.NewGuid(), Environment);
            Thing.InitStrings("THING", "Test", "Things");
            Thing.DefineMetaProperties(new CYVIVEXClassList<MetaProperty>()
            {
                new SystemDesignMetaProperty(Environment, Guid.NewGuid(), "LABEL", "Test", PropertyTypes.String, false),
                new SystemDesignMetaProperty(Environment, Guid.NewGuid(), "COUNT", "Test", PropertyTypes.Int, false),
                new SystemDesignMetaProperty(Environment, Guid.NewGuid(), "AMOUNT", "Test", PropertyTypes.Double, false),
            });
        }

        public static CYVIVEXEnvironment Create()
        {
            return new KernelEnvironment().Environment;
        }

        public ContentClass NewThing(string name = null, int? count = null)
        {
            var thing = (ContentClass)Thing.CreateTemporaryInstance();
            if (name != null) thing.TrySetValue("LABEL", name);
            if (count != null) thing.TrySetValue("COUNT", count.Value);
            return thing;
        }
    }
}
