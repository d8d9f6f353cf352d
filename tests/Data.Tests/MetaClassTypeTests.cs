using System;
using System.Linq;
using CYVIVEX.Content.ACM;
using CYVIVEX.Data;
using CYVIVEX.Data.DynamicLiveMode;
using CYVIVEX.Data.SystemDefinitions;
using CYVIVEX.Kernel;
using Moq;
using Xunit;

namespace CYVIVEX.Tests.Data
{
    // The class types the definitions give decide the kernel type the data layer makes their objects of.
    public class MetaClassTypeTests
    {
        [Fact]
        public void TheDefaultApplicationAndContextAreMadeAsTheKernelReadsThem()
        {
            var factory = new Mock<IUBIKDataFactory>() { DefaultValue = DefaultValue.Mock };
            var environment = new CYVIVEXEnvironment(factory.Object, 0);
            var definitions = new SystemDefinitions_V480a();
            definitions.DefineDefaultSystemStrings(environment);
            var classes = definitions.DefineSystemMetaClasses(environment);
            foreach (BaseClass systemObject in classes.Cast<BaseClass>().Union(definitions.DefineSystemMetaProperties(environment)).Union(definitions.DefineSystemSelectiveLists(environment)))
                environment.AddSystemObject(systemObject);
            // A new database: nothing stored, objects made by the data layer's own CreateInstance.
            var dataLayer = new DLMUBIKDataFactory();
            Relationship relation = null;
            factory.Setup(f => f.MetaClass(It.IsAny<Guid>())).Returns((Guid id) => classes.FirstOrDefault(mc => mc.UID == id));
            factory.Setup(f => f.GetBaseObject(It.IsAny<MetaClass>(), It.IsAny<Guid>())).Returns((MetaClass mc, Guid id) => id == relation?.UID ? relation : null);
            factory.Setup(f => f.CreateInstance(It.IsAny<MetaClass>(), It.IsAny<Guid?>())).Returns((MetaClass mc, Guid? id) => dataLayer.CreateInstance(mc, id));
            environment.BeginInit();
            environment.EndInit(true);
            relation = (Relationship)environment.GetSystemMetaClass(SystemObjects.RelationshipMetaClass).CreateNewInstance(SystemDefinitions_V400.SYSREL_A2CT_GUID);
            relation.SetLinkedObject(SystemStrings.CTX_SOURCECLASS, environment.GetSystemMetaClass(SystemObjects.ApplicationMetaClass));
            relation.SetLinkedObject(SystemStrings.CTX_DESTINATIONCLASS, environment.GetSystemMetaClass(SystemObjects.ContextMetaClass));
            relation.SetLinkedObject(SystemStrings.CTX_RELATIONDATACLASS, classes.OfType<ApplicationContextRelationDataMetaClass>().Single());
            factory.Setup(f => f.RelationsByMetaClass(It.IsAny<MetaClass>())).Returns(new CYVIVEXClassList<Relationship> { relation });

            // As DefineCustomDefaultObjects makes and links them.
            var context = classes.OfType<CustomContextMetaClass>().Single().GetOrCreateInstance(SystemDefinitions_V400.DEFAULT_CONTEXT_UID) as Context;
            var application = classes.OfType<CustomApplicationMetaClass>().Single().GetOrCreateInstance(SystemDefinitions_V400.DEFAULT_APP_UID) as ApplicationContext;
            application.AddRelation(environment.GetSystemRelation(SystemObjects.RESOLVE), context);

            Assert.Same(context, application.Context(SystemDefinitions_V400.DEFAULT_CONTEXT_UID));
        }
    }
}
