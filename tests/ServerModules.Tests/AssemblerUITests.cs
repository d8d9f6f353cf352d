using System;
using CYVIVEX.Compiler;
using CYVIVEX.Data;
using CYVIVEX.Kernel;
using Moq;
using Xunit;

namespace ServerModules.Tests
{
    public class AssemblerUITests
    {
        [Fact]
        public void EditingClassCreatesItsControlsIntoTheFieldsItsAccessorsRead()
        {
            CYVIVEXEnvironment environment = new CYVIVEXEnvironment(new Mock<IUBIKDataFactory>() { DefaultValue = DefaultValue.Mock }.Object, 0);
            SystemDesignMetaClass pump = new SystemDesignMetaClass();
            pump.InitUidAndEnvironment(Guid.NewGuid(), environment);
            pump.InitStrings("Pump", "Plant", "Pump class");
            pump.DefineMetaProperties(new CYVIVEXClassList<MetaProperty> { new SystemDesignMetaProperty(environment, Guid.NewGuid(), "FLOW", "Plant", PropertyTypes.Double, false) });

            string code = new AssemblerUI().AssembleMetaClassUI(pump);

            Assert.Contains("             m_FLOW = new CYVIVEX.WPF.Controls.MetaProperties.CmpMPDouble();", code);
            Assert.Contains("                return (System.Double)m_FLOW.Value;", code);
        }
    }
}
