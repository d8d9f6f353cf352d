using System;
using System.Collections.Generic;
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
        // Exposes the definitions' own steps that store the system relations and make the default view, context and
        // application, as UpdateSystemContent runs them.
        class Definitions : SystemDefinitions_V480a
        {
            public void Relations(CYVIVEXEnvironment environment) => DefineSystemRelations(environment);
            public void Defaults(CYVIVEXEnvironment environment) => DefineCustomDefaultObjects(environment);
        }

        [Fact]
        public void TheDefaultApplicationAndContextAreMadeAsTheKernelReadsThem()
        {
            var factory = new Mock<IUBIKDataFactory>() { DefaultValue = DefaultValue.Mock };
            var environment = new CYVIVEXEnvironment(factory.Object, 0);
            var definitions = new Definitions();
            definitions.DefineDefaultSystemStrings(environment);
            var classes = definitions.DefineSystemMetaClasses(environment);
            foreach (BaseClass systemObject in classes.Cast<BaseClass>().Union(definitions.DefineSystemMetaProperties(environment)).Union(definitions.DefineSystemSelectiveLists(environment)))
                environment.AddSystemObject(systemObject);
            // A new database: nothing stored, objects made by the data layer's own CreateInstance.
            var dataLayer = new DLMUBIKDataFactory();
            var stored = new Dictionary<Guid, BaseClass>();
            factory.Setup(f => f.MetaClass(It.IsAny<Guid>())).Returns((Guid id) => classes.FirstOrDefault(mc => mc.UID == id));
            factory.Setup(f => f.GetBaseObject(It.IsAny<MetaClass>(), It.IsAny<Guid>())).Returns((MetaClass mc, Guid id) => stored.TryGetValue(id, out var o) ? o : null);
            factory.Setup(f => f.CreateInstance(It.IsAny<MetaClass>(), It.IsAny<Guid?>())).Returns((MetaClass mc, Guid? id) => stored[id ?? Guid.NewGuid()] = dataLayer.CreateInstance(mc, id));
            environment.BeginInit();
            environment.EndInit(true);
            definitions.Relations(environment);
            factory.Setup(f => f.RelationsByMetaClass(It.IsAny<MetaClass>())).Returns((MetaClass mc) =>
            {
                var relations = new CYVIVEXClassList<Relationship>();
                relations.AddRange(stored.Values.OfType<Relationship>().Where(r => r.TargetTypeLeft == mc));
                return relations;
            });

            definitions.Defaults(environment);

            // Named, so the by-name read of the application (its NAME column) and the context provider's
            // application.Context(name) find them from a session's application and context names.
            var application = Assert.IsType<ApplicationContext>(stored[SystemDefinitions_V400.DEFAULT_APP_UID]);
            var context = application.Context("CXT_01");
            Assert.Equal("APP_01", application.Name);
            Assert.Contains(ApplicationContext.SystemMetaClass(environment).AllMetaProperties, mp => mp.Name == "NAME");
            Assert.Same(stored[SystemDefinitions_V400.DEFAULT_CONTEXT_UID], context);
            var view = Assert.IsType<View>(context.View);
            Assert.Equal("VIE_01", view.Name);
            Assert.Equal(SystemDefinitions_V400.TEMPLATE_NAMESPACE, view.Namespace);
        }
    }
}
