/*
 * Checks how the change-log manager turns stored change-log rows, supplied through the mocked data
 * factory, into typed logs for one property. The tests cover newest-first ordering with each log's
 * previous value taken from older rows, and the merging of rows that share a version into one log
 * with indexed values. They also cover the search further back for an index the previous version
 * left alone, and the empty and null answers for an unknown property or object.
 */
using System;
using System.Linq;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.ChangeLog;
using Moq;
using Xunit;

namespace CYVIVEX.Tests.Kernel
{
    public class ChangeLogTests
    {
        /// <summary>
        /// Rows left at the default Index of -1 feed a log's primary value, as the first test
        /// shows; rows with an index of 0 or more feed its indexed values, as the second test
        /// shows.
        /// </summary>
        class Row : IPropertyChangeLogItem
        {
            public Guid UID { get; set; } = Guid.NewGuid();
            public string PropertyName { get; set; }
            public int Index { get; set; } = -1;
            public int Version { get; set; }
            public DateTime Timestamp { get; set; }
            public Guid? UpdateSession { get; set; }
            public string ValueStr { get; set; }
            public string ValueXML { get; set; }
            public int? ValueInt { get; set; }
            public long? ValueLong { get; set; }
            public double? ValueDouble { get; set; }
            public Guid? ValueGuid { get; set; }
            public DateTime? ValueDateTime { get; set; }
            public bool? ValueBool { get; set; }
            public DateTime? ValidationTimeStamp { get; set; }
            public Guid? ValidationLogin { get; set; }
        }

        [Fact]
        public void StoredRowsBecomeTypedLogsNewestFirstWithTheirPreviousValues()
        {
            var kernel = new KernelEnvironment();
            var thing = kernel.NewThing("x", 7);
            var validator = Guid.NewGuid();
            // Rows are handed over newest first, and only version 3 carries a validating login,
            // which should surface on the newest log alone.
            kernel.Factory.Setup(f => f.GetAllChangeLogs(thing, "COUNT")).Returns(new IPropertyChangeLogItem[]
            {
                new Row { PropertyName = "COUNT", Version = 3, ValueInt = 7, Timestamp = new DateTime(2020, 3, 1), ValidationLogin = validator },
                new Row { PropertyName = "COUNT", Version = 2, ValueInt = 5, Timestamp = new DateTime(2020, 2, 1) },
                new Row { PropertyName = "COUNT", Version = 1, ValueInt = 1, Timestamp = new DateTime(2020, 1, 1) },
            });

            var logs = kernel.Environment.GetChangeLogManager().GetChangeLogs(thing, "COUNT").Cast<PropertyValueChangeLog<int>>().ToArray();

            Assert.Equal(new[] { 3, 2, 1 }, logs.Select(l => l.ObjectVersion));
            Assert.Equal(new[] { 7, 5, 1 }, logs.Select(l => l.ChangedTo));
            // Each ChangedFrom comes from the next older row: version 3 changed from 5 and version
            // 2 from 1, while version 1 has no older row, so it reports 0 with HasChangedFrom
            // false.
            Assert.Equal(new[] { 5, 1, 0 }, logs.Select(l => l.ChangedFrom));
            Assert.Equal(new[] { true, true, false }, logs.Select(l => l.HasChangedFrom));
            Assert.Equal(validator, logs[0].ValidationLoginUID);
            // LastChange gives the log with the highest version, here 3.
            Assert.Equal(3, kernel.Environment.GetChangeLogManager().LastChange(thing, "COUNT").ObjectVersion);
        }

        [Fact]
        public void RowsOfOneVersionFormOneLogWithIndexedValues()
        {
            var kernel = new KernelEnvironment();
            var thing = kernel.NewThing("x");
            // Both rows share version 4 but carry indexes 0 and 2, so they merge into a single
            // log.
            kernel.Factory.Setup(f => f.GetAllChangeLogs(thing, "AMOUNT")).Returns(new IPropertyChangeLogItem[]
            {
                new Row { Version = 4, Index = 0, ValueDouble = 1.5 },
                new Row { Version = 4, Index = 2, ValueDouble = 2.5 },
            });

            var log = (PropertyValueChangeLog<double>)kernel.Environment.GetChangeLogManager().GetChangeLogs(thing, "AMOUNT").Single();

            // No row has the default index, so the primary value counts as unchanged.
            Assert.False(log.PrimaryValueChanged);
            Assert.Equal(1.5, log.ChangedIndexedValues[0].ChangedTo);
            // Index 1 had no row, so its slot holds null while indexes 0 and 2 are filled.
            Assert.Null(log.ChangedIndexedValues[1]);
            Assert.Equal(2.5, log.ChangedIndexedValues[2].ChangedTo);
        }

        [Fact]
        public void AnIndexTheEarlierVersionLeftAloneChangedFromTheVersionBefore()
        {
            var kernel = new KernelEnvironment();
            var thing = kernel.NewThing("x");
            // Version 2 changed only index 2, so the previous value for index 0 in version 3 must
            // come from version 1, giving 1.5.
            kernel.Factory.Setup(f => f.GetAllChangeLogs(thing, "AMOUNT")).Returns(new IPropertyChangeLogItem[]
            {
                new Row { Version = 3, Index = 0, ValueDouble = 3.5 },
                new Row { Version = 2, Index = 2, ValueDouble = 2.5 },
                new Row { Version = 1, Index = 0, ValueDouble = 1.5 },
            });

            var logs = kernel.Environment.GetChangeLogManager().GetChangeLogs(thing, "AMOUNT").Cast<PropertyValueChangeLog<double>>().ToArray();

            Assert.Equal(1.5, logs[0].ChangedIndexedValues[0].ChangedFrom);
        }

        [Fact]
        public void UnknownPropertiesHaveNoLogs()
        {
            var kernel = new KernelEnvironment();
            Assert.Empty(kernel.Environment.GetChangeLogManager().GetChangeLogs(kernel.NewThing("x"), "UNKNOWN"));
            // A null object gives null rather than an exception.
            Assert.Null(kernel.Environment.GetChangeLogManager().LastChange(null, "COUNT"));
        }
    }
}
