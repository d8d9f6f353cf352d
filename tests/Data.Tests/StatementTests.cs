/*
 * Checks the exact T-SQL text that the data layer builds, by comparing generated statements with
 * literal strings. One group of tests covers the SQL statement builder: select, where, order-by
 * and drop parts, and column descriptors with their null handling, LIKE handling and value
 * filtering. Another group covers property-type to column-type mapping and column-name round
 * trips. The rest cover the table manipulator's create-table, index, view and change-notification
 * trigger statements. The fixed GUIDs make every table and column name predictable, so the
 * expected strings can be written out in full.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CYVIVEX.Data;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.DynamicLiveMode.ModelAdaption;
using CYVIVEX.Data.SQLServer;
using CYVIVEX.Kernel;
using Xunit;

namespace CYVIVEX.Tests.Data
{
    // The T-SQL the data layer sends: the statement builder with its column descriptors, and the
    // Live Mode's table, index, view and trigger statements.
    public class StatementTests
    {
        static readonly Guid Entity = Guid.Parse("11111111-1111-1111-1111-111111111111");
        static readonly Guid Parent = Guid.Parse("22222222-2222-2222-2222-222222222222");
        static readonly Guid NameColumn = Guid.Parse("aaaaaaaa-0000-0000-0000-000000000001");
        static readonly Guid VersionColumn = Guid.Parse("aaaaaaaa-0000-0000-0000-000000000002");
        static readonly Guid DelColumn = Guid.Parse("aaaaaaaa-0000-0000-0000-000000000003");

        /// <summary>
        /// Rebuilds the table name the manipulator derives from an id: the GUID in "N" format (32
        /// hex digits, no hyphens), upper-cased, after a TBL_ prefix. For example, Entity becomes
        /// TBL_ followed by thirty-two 1s. C does the same for columns with a COL_ prefix.
        /// </summary>
        static string T(Guid id) => "TBL_" + id.ToString("N").ToUpperInvariant();
        static string C(Guid id) => "COL_" + id.ToString("N").ToUpperInvariant();

        [Fact]
        public void SelectWithConditionsAndOrderIsParameterized()
        {
            // A descriptor with a null value renders as IS NULL rather than as a parameter
            // comparison, which the expected WHERE clause relies on for DELETED.
            var name = new DBColumnDescriptor("NAME", "Pump", DbType.String);
            var deleted = new DBColumnDescriptor("DELETED", null, DbType.Int32);
            // The null entry in the where array contributes nothing: the expected clause holds
            // only the two real conditions, joined by AND inside one pair of parentheses.
            var statement = SQLStatement.CreateSelectStatement("UST_THING",
                SQLStatement.CreateSelectPart(new[] { "ID", "NAME" }),
                SQLStatement.CreateWherePart(new[] { name, null, deleted }),
                SQLStatement.CreateOrderByPart(new[] { "NAME" }, false));

            // Passing false to the order-by part yields DESC. The column list is joined with " ,
            // ", spaces included.
            Assert.Equal($"SELECT ID , NAME FROM UST_THING WHERE (NAME = {name.ParameterName} AND DELETED IS NULL) ORDER BY NAME DESC", statement.ToString());
            // The parameter name has a suffix after @NAME_, so the test reads it from the
            // descriptor instead of hard-coding it.
            Assert.StartsWith("@NAME_", name.ParameterName);
            // With no select, where or order parts, the builder falls back to SELECT * on the
            // table alone.
            Assert.Equal("SELECT * FROM UST_THING", SQLStatement.CreateSelectStatement("UST_THING").ToString());
        }

        [Fact]
        public void DropAndGuardedStatementsCheckTheCatalog()
        {
            Assert.Equal("IF EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'V_THING')) DROP VIEW V_THING",
                SQLStatement.CreateDropViewCommand("V_THING").ToString());
            // An empty table name gives no command at all, not an empty string.
            Assert.Null(SQLStatement.CreateDropTableCommand(""));
            // The expected text keeps two spaces after IF, so the comparison is exact character
            // for character.
            Assert.Equal("IF  EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'T') AND name = N'IDX_A') DROP INDEX IDX_A ON T",
                SQLStatement.CreateDropIndexStatement("T", "IDX_A").ToString());
        }

        [Theory]
        [InlineData(null, "=", "COL IS NULL")]
        [InlineData(null, "!=", "COL IS NOT NULL")]
        [InlineData("00000000-0000-0000-0000-000000000000", "=", "COL IS NULL")]
        [InlineData("9c4e0b6a-64b0-4bd1-9cf3-3b2f8a2f3c10", ">", "COL > @")]
        public void GuidColumnConditions(string value, string op, string expectedStart)
        {
            // A null string passes a null value. Any other string is parsed and boxed as a Guid,
            // so the empty-GUID case goes through the same IS NULL path as null.
            var column = new DBColumnDescriptor("COL", value == null ? null : Guid.Parse(value), DbType.Guid) { Operator = op };
            Assert.StartsWith(expectedStart, column.ToString());
        }

        [Fact]
        public void LikeAndUnstorableValues()
        {
            // With LikeOperator set, the stored value gets a trailing % ("Pu" becomes "Pu%"),
            // which makes the comparison a prefix match.
            var like = new DBColumnDescriptor("NAME", "Pu", DbType.String) { LikeOperator = true };
            Assert.Equal("Pu%", like.ColumnValue);
            Assert.StartsWith("NAME LIKE @NAME_", like.ToString());
            // A NaN double and a DateTime of zero ticks (DateTime.MinValue) are not kept:
            // ColumnValue comes back null for both.
            Assert.Null(new DBColumnDescriptor("X", double.NaN, DbType.Double).ColumnValue);
            Assert.Null(new DBColumnDescriptor("X", new DateTime(0), DbType.DateTime).ColumnValue);
        }

        [Fact]
        public void DateTimeColumnTakesDBNull()
        {
            // DBNull is kept as the very same instance, and unlike a null value it still renders
            // as a parameter comparison rather than IS NULL.
            var column = new DBColumnDescriptor("TS", DBNull.Value, DbType.DateTime);
            Assert.Same(DBNull.Value, column.ColumnValue);
            Assert.StartsWith("TS = @TS_", column.ToString());
        }

        // A property whose name ends like an index suffix keeps its marker, so its column reads back as the same
        // unindexed property.
        [Fact]
        public void UnindexedNameThatEndsLikeAnIndexReadsBackUnchanged()
        {
            // Index -1 marks the property as unindexed. The name gains the PR_ prefix and a
            // trailing @, which lets the parser tell the name apart from an indexed one.
            string column = CYVIVEX.Data.Retro.ColumnNameManager.Instance.CreateName("SIZE_L2", -1);

            Assert.Equal("PR_SIZE_L2@", column);
            Assert.True(CYVIVEX.Data.Retro.ColumnNameManager.Instance.IsValidPropertyColumnName(column, out string property, out int index));
            Assert.Equal(("SIZE_L2", -1), (property, index));
        }

        [Theory]
        [InlineData(PropertyTypes.Bool, DbType.Boolean)]
        [InlineData(PropertyTypes.Int, DbType.Int32)]
        [InlineData(PropertyTypes.Long, DbType.Int64)]
        [InlineData(PropertyTypes.Double, DbType.Double)]
        [InlineData(PropertyTypes.Guid, DbType.Guid)]
        [InlineData(PropertyTypes.Reference, DbType.Guid)]
        [InlineData(PropertyTypes.DateTime, DbType.DateTime)]
        [InlineData(PropertyTypes.XML, DbType.Xml)]
        [InlineData(PropertyTypes.Geography, DbType.Object)]
        [InlineData(PropertyTypes.pMultiInteger, DbType.String)]
        [InlineData(PropertyTypes.Text, DbType.String)]
        [InlineData(PropertyTypes.Selective, DbType.Int32)]
        public void PropertyTypesMapToColumnTypes(PropertyTypes type, DbType expected)
        {
            // Several property types share a column type: Reference maps to Guid like Guid does,
            // Text and pMultiInteger map to String, Selective maps to Int32, and Geography maps to
            // Object.
            Assert.Equal(expected, DBColumnDescriptor.TranslateToDataBaseType(type));
        }

        // A column added for a long-integer property holds 64-bit values; one for an integer property stays int.
        [Fact]
        public void LongIntegerPropertyColumnIsBigint()
        {
            // The two type texts differ in case, and Assert.Equal compares them exactly.
            Assert.Equal("BIGINT", new DBColumnDescriptor("PR_COUNT", null, PropertyTypes.Long).ColumnTypeText());
            Assert.Equal("int", new DBColumnDescriptor("PR_LEVEL", null, PropertyTypes.Int).ColumnTypeText());
        }

        [Fact]
        public void EntityTableWithItsKeyAndDefaultIndexes()
        {
            // The dictionary keys are the property ids that become COL_ names. Only the String
            // property gives a width.
            var statements = TableManipulator.CreateTableStatements(Entity, new Dictionary<Guid, PropertyDefinitionTuple>
            {
                { NameColumn, new PropertyDefinitionTuple { PropertyDefinitionName = "NAME", DataType = (int)PropertyTypes.String, ColumnWidth = 255 } },
                { VersionColumn, new PropertyDefinitionTuple { PropertyDefinitionName = "VERSION", DataType = (int)PropertyTypes.Int } },
                { DelColumn, new PropertyDefinitionTuple { PropertyDefinitionName = "DELSTATUS", DataType = (int)PropertyTypes.Int } }
            });

            string t = T(Entity);
            // Three fixed columns come first (ID, the only NOT NULL one, then METAID and
            // ARCHIVESTATUS), followed by the property columns in dictionary order. The string
            // width of 255 becomes nvarchar (255).
            Assert.Equal($"CREATE TABLE {t} ([ID] [uniqueidentifier] NOT NULL , [METAID] [uniqueidentifier] NULL , [ARCHIVESTATUS] [int] NULL , " +
                $"[{C(NameColumn)}] [nvarchar] (255) NULL , [{C(VersionColumn)}] [int] NULL , [{C(DelColumn)}] [int] NULL)", statements[0]);
            // The second statement adds the clustered primary key on ID, named PK_ plus the table
            // name.
            Assert.StartsWith($"ALTER TABLE {t} ADD  CONSTRAINT PK_{t} PRIMARY KEY CLUSTERED (ID ASC)", statements[1]);
            // The third statement holds both default single-column indexes, so the test checks it
            // with Contains rather than equality.
            Assert.Contains($"NONCLUSTERED INDEX IDX_{t}_METAID ON {t} (METAID ASC)", statements[2]);
            Assert.Contains($"NONCLUSTERED INDEX IDX_{t}_ARCHIVESTATUS ON {t} (ARCHIVESTATUS ASC)", statements[2]);
            // The composite index takes DELSTATUS before VERSION (name order), after METAID.
            Assert.Contains($"NONCLUSTERED INDEX IDX_{t}_MI ON {t} (METAID ASC , {C(DelColumn)} ASC , {C(VersionColumn)} ASC)", statements[3]);
        }

        [Theory]
        [InlineData(PropertyIndexTypes.UniqueColumnIndex, "CREATE UNIQUE NONCLUSTERED INDEX")]
        [InlineData(PropertyIndexTypes.ColumnIndex, "CREATE NONCLUSTERED INDEX")]
        [InlineData(PropertyIndexTypes.NoIndex, null)]
        public void ColumnIndexes(PropertyIndexTypes type, string expectedStart)
        {
            // Column index names put the column before the table (IDX_column_table), the reverse
            // of the default indexes' IDX_table_column form.
            string statement = TableManipulator.CreateIndexStatement(Entity, NameColumn, type);
            // NoIndex produces a null statement instead of empty text.
            if (expectedStart == null)
            {
                Assert.Null(statement);
                return;
            }
            Assert.StartsWith($"{expectedStart} IDX_{C(NameColumn)}_{T(Entity)} ON {T(Entity)} ({C(NameColumn)} ASC)", statement);
        }

        [Fact]
        public void ViewJoinsTheParentTablesAndNamesColumnsAfterTheirProperties()
        {
            // Maps each table id to its property column ids and their details. The entity has two
            // properties and the parent has one.
            var details = new Dictionary<Guid, Dictionary<Guid, PropertyColumnDetails>>
            {
                { Entity, new Dictionary<Guid, PropertyColumnDetails>
                    {
                        { NameColumn, new PropertyColumnDetails("LABEL", PropertyTypes.String, 0, 1) },
                        { DelColumn, new PropertyColumnDetails("ID", PropertyTypes.Guid) }
                    } },
                { Parent, new Dictionary<Guid, PropertyColumnDetails> { { VersionColumn, new PropertyColumnDetails("NAME", PropertyTypes.String) } } }
            };

            // Takes the view name, the source database, the schema, the main entity, the parent
            // tables in join order, and the column details.
            string view = TableManipulator.CreateViewStatement("R_UCV_THING", "SRC", "dbo", Entity, new List<Guid> { Parent }, details);

            // Each parent gets the next alias (t1, t2, ...) and an INNER JOIN on ID, and every
            // table is filtered on ARCHIVESTATUS = 0. The extra arguments on LABEL make its alias
            // LABEL_1. The property named ID adds no column: only the fixed t0.ID appears.
            Assert.Equal("CREATE VIEW [R_UCV_THING] AS SELECT t0.ID, t0.METAID, " +
                $"t0.{C(NameColumn)} AS [LABEL_1], t1.{C(VersionColumn)} AS [NAME] " +
                $"FROM [SRC].[dbo].[{T(Entity)}] t0 INNER JOIN [SRC].[dbo].[{T(Parent)}] t1 ON t1.ID = t0.ID " +
                "WHERE t0.ARCHIVESTATUS = 0 AND t1.ARCHIVESTATUS = 0", view);
        }

        [Fact]
        public void ChangeNotificationTriggerTakesTheSessionOfTheChange()
        {
            // The two column ids become the session sources of the trigger, in argument order.
            string trigger = TableManipulator.CreateChangeNotificationTriggerStatement(Entity, NameColumn, VersionColumn);

            Assert.StartsWith($"CREATE TRIGGER TRG_CN_{T(Entity)} ON {T(Entity)} AFTER INSERT, UPDATE AS", trigger);
            // COALESCE takes the first non-null of the two columns, in the order they were passed,
            // before falling back to the cast constant.
            Assert.Contains("INSERT INTO UST_CHANGE_NOTIFICATION (ID, METAID, TS, SESSION) SELECT i.ID, i.METAID, GETDATE(), " +
                $"COALESCE(i.{C(NameColumn)}, i.{C(VersionColumn)}, CAST('00000000-0000-0000-0000-000000000000' AS uniqueidentifier)) FROM inserted i", trigger);
        }
    }
}
