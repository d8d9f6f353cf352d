using System.Data;
using System.Data.Common;
using System.Linq;
using CYVIVEX.Data;
using CYVIVEX.Data.SQLServer;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Moq;
using Moq.Protected;
using Xunit;

namespace CYVIVEX.Tests.Data
{
    // The classic generation's commands, as its factory gets them from the provider: the move of a
    // class out of the sandbox into the live mode, and the sandbox's selection of proxy values.
    public class ClassicStatementTests
    {
        // A provider whose database object exists without a connection having been opened.
        class OfflineProvider : CYVIVEXConnectionDataProvider
        {
            public OfflineProvider()
            {
                m_dataBase = new SqlDatabase("Data Source=127.0.0.1;Initial Catalog=CYVIVEX;Integrated Security=True");
            }
        }

        static SQLDataProvider ProviderOfClassicFactory()
        {
            var factory = new Mock<SQLDataFactory>() { CallBase = true };
            factory.Protected().Setup<IColumnNameManager>("CreateColumnNameManagerInstance").Returns(new ColumnNameManager());
            factory.Protected().Setup<ITableNameManager>("CreateTableNameManagerInstance").Returns(new TableNameManager());
            factory.Protected().Setup<IViewNameManager>("CreateViewNameManagerInstance").Returns(new ViewNameManager());
            var provider = new OfflineProvider();
            factory.Object.DataProvider = provider;
            return provider;
        }

        [Fact]
        public void ReleaseFillsTheLiveTableFromTheSandboxBeforeDroppingIt()
        {
            SQLDataProvider provider = ProviderOfClassicFactory();
            var columns = new[]
            {
                new DBColumnDescriptor("ID", null, DbType.Guid) { IsPrimary = true },
                new DBColumnDescriptor("PR_SERIAL", null, DbType.String) { IsPrimary = true, MaxStringLength = 50 },
                new DBColumnDescriptor("PR_NAME", null, DbType.String) { IsPrimary = false },
            };

            string[] commands = provider.BuildReleaseDataCommands(null, "[SBV_UCV_PUMP]", "[UCT_PUMP]", "[SBV_UCT_PUMP]", "[UCV_DEVICE]", columns)
                .Select(c => c.CommandText).ToArray();

            Assert.Equal(5, commands.Length);
            // Only the class's own columns make the live table; the inherited PR_NAME stays with the parent.
            Assert.Equal("CREATE TABLE [UCT_PUMP] ([ID] [uniqueidentifier] NOT NULL , [PR_SERIAL] [nvarchar] (50) NULL)", commands[0]);
            Assert.Equal("INSERT INTO [UCT_PUMP]  SELECT * FROM [SBV_UCT_PUMP]", commands[1]);
            // The sandbox rows are found through the sandbox view, so they go before it is dropped.
            Assert.StartsWith("DELETE UST_SANDBOXPROPERTIES WHERE", commands[2]);
            Assert.Contains("IN (SELECT ID FROM [SBV_UCT_PUMP])", commands[2]);
            Assert.Contains("IN ('SERIAL')", commands[2]);
            Assert.EndsWith("DROP VIEW [SBV_UCV_PUMP]", commands[3]);
            Assert.EndsWith("DROP VIEW [SBV_UCT_PUMP]", commands[4]);
        }

        [Fact]
        public void SandboxProxySelectionTakesThePropertyNamesAsParameters()
        {
            SQLDataProvider provider = ProviderOfClassicFactory();
            IDatabaseManager sandbox = provider.CreateDataBaseManager(false);

            DbCommand command = sandbox.BuildSelecProxyInstances("[SBV_UCT_PUMP]", "[SBV_UCV_PUMP]", new[] { "ERP_ID", "ERP_ID_EXP" }).Single();

            string[] parameters = command.Parameters.Cast<DbParameter>().Select(p => p.ParameterName).ToArray();
            Assert.Equal(
                $"SELECT ID , PR_NAME , PR_VALUE_DATETIME , PR_VALUE_GUID FROM UST_SANDBOXPROPERTIES WHERE ((PR_NAME = {parameters[0]} OR PR_NAME = {parameters[1]}) AND ID IN (SELECT ID FROM [SBV_UCV_PUMP] WHERE (PR_DELSTATUS = {parameters[2]})))",
                command.CommandText);
            Assert.Equal(new object[] { "ERP_ID", "ERP_ID_EXP", 0 }, command.Parameters.Cast<DbParameter>().Select(p => p.Value).ToArray());
            Assert.Empty(sandbox.BuildSelecProxyInstances("[SBV_UCT_PUMP]", "[SBV_UCV_PUMP]", new string[0]));
        }
    }
}
