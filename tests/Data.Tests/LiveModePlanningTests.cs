/*
 * Each test builds changed and stored definitions with the Property and Entity helpers, runs
 * DifferenceAnalyst.GetDifferences on the two sets, and passes the analysis to a
 * DatabaseAdaptionPlanner. The assertions check the type and order of the returned AdaptionSteps.
 * xUnit constructs the class once per test, so every test gets its own planner over a mocked
 * factory. Some tests stop at the analysis result, and one calls the planner's data type check
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Data;
using CYVIVEX.Data.DynamicLiveMode;
using CYVIVEX.Data.DynamicLiveMode.Analysis;
using CYVIVEX.Data.DynamicLiveMode.Analysis.DTO;
using CYVIVEX.Data.DynamicLiveMode.Planning;
using CYVIVEX.Data.DynamicLiveMode.Planning.DTO;
using CYVIVEX.Kernel;
using Moq;
using Xunit;

namespace CYVIVEX.Tests.Data
{
    // A meta-model change (the changed definitions against the stored ones) through the
    // difference analysis into the planner's ordered schema steps. Definitions are built with the
    // values the adaption manager and the model provider give them (NAME/STRLEN/INDEXCOUNT/TYPE,
    // NAME/INHERIT, INDEXTYPE per assignment).
    public class LiveModePlanningTests
    {
        /// <summary>
        /// These ids are static, so definitions built separately with the same id are matched as
        /// one subject when changed and stored sets are compared.
        /// </summary>
        static readonly Guid Pump = Guid.NewGuid();
        static readonly Guid Label = Guid.NewGuid();
        static readonly Guid Count = Guid.NewGuid();

        readonly DatabaseAdaptionPlanner planner;

        public LiveModePlanningTests()
        {
            // DefaultValue.Mock makes unconfigured factory members return mocks instead of null,
            // so the environment and providers can be built without setting up each member.
            var factory = new Mock<IUBIKDataFactory>() { DefaultValue = DefaultValue.Mock };
            var environment = new CYVIVEXEnvironment(factory.Object, 0);
            var provider = new DynamicLiveModeProvider(environment) { ViewCreationProvider = new ViewCreationProvider(environment) };
            planner = new DatabaseAdaptionPlanner(provider);
        }

        /// <summary>
        /// Each call makes a new object, so a stored copy and a changed copy differ only in the
        /// values given. The width defaults to 0 for non-string types.
        /// </summary>
        static PropertyDefinition Property(Guid id, string name, PropertyTypes type, int width = 0, bool deleted = false)
        {
            var property = new PropertyDefinition(id, name) { IsDeleted = deleted };
            property.AddProperty(Constants.NAME_METAPROPERTY_UID, "NAME", name);
            property.AddProperty(Constants.COLUMN_WIDTH_METAPROPERTY_UID, "STRLEN", width);
            property.AddProperty(Constants.INDEX_COUNT_METAPROPERTY_UID, "INDEXCOUNT", 0);
            property.AddProperty(Constants.COLUMN_TYPE_METAPROPERTY_UID, "TYPE", (int)type);
            return property;
        }

        static EntityDefinition Entity(string name, params (PropertyDefinition property, PropertyIndexTypes index)[] assignments)
        {
            // Every entity gets the Pump id, so "PUMP" and "PUMP2" count as the same class and a
            // rename becomes a modification, not a new class.
            var entity = new EntityDefinition(Pump, name);
            entity.AddProperty(Constants.NAME_METAPROPERTY_UID, "NAME", name);
            entity.AddProperty(Constants.INHERITANCE_METAPROPERTY_UID, "INHERIT", null);
            foreach (var assignment in assignments)
            {
                // The index type is stored on the assignment object that AddPropertyAssignment
                // returns, not on the property definition.
                entity.AddPropertyAssignment(assignment.property, -1).AddProperty(Constants.INDEX_TYPE_METAPROPERTY_UID, "INDEXTYPE", (int)assignment.index);
            }
            return entity;
        }

        List<AdaptionStep> Plan(IEnumerable<IDifferentiable> changed, IEnumerable<IDifferentiable> stored)
        {
            DifferenceAnalysisResult analysis = new DifferenceAnalyst().GetDifferences(changed, stored);
            // Only the step list is kept from the plan.
            return planner.GetAdaptionPlan(analysis, null).AdaptionSteps;
        }

        [Fact]
        public void NewClassWithNewPropertyAddsDefinitionsThenTableThenType()
        {
            var label = Property(Label, "LABEL", PropertyTypes.String, 255);
            var pump = Entity("PUMP", (label, PropertyIndexTypes.ColumnIndex));
            // A property ignored for the adaption is passed as null and gets no column.
            pump.AddPropertyAssignment(null, -1).AddProperty(Constants.INDEX_TYPE_METAPROPERTY_UID, "INDEXTYPE", (int)PropertyIndexTypes.NoIndex);

            // The stored set is empty, so both definitions are new.
            var steps = Plan(new IDifferentiable[] { pump, label }, new IDifferentiable[0]);

            // The property definition comes before the entity that uses it, and CreateSqlType
            // comes last. The null assignment gets no column, so the entity has a single
            // assignment.
            Assert.Collection(steps,
                s => Assert.Same(label, ((AddPropertyDefinition)s).PropertyDefinition),
                s => Assert.Single(((AddEntityDefinition)s).EntityDefinition.PropertyAssignments),
                s => Assert.Equal(Pump, ((CreateSqlType)s).EntityDefinitionId));
        }

        [Fact]
        public void IndexTypeChangeAndNewAssignment()
        {
            var label = Property(Label, "LABEL", PropertyTypes.String, 255);
            var count = Property(Count, "COUNT", PropertyTypes.Int);
            // The stored LABEL has NoIndex; the changed one has UniqueColumnIndex, and COUNT is
            // assigned only in the changed entity.
            var stored = Entity("PUMP", (Property(Label, "LABEL", PropertyTypes.String, 255), PropertyIndexTypes.NoIndex));
            var changed = Entity("PUMP", (label, PropertyIndexTypes.UniqueColumnIndex), (count, PropertyIndexTypes.NoIndex));

            var steps = Plan(new IDifferentiable[] { changed, label, count },
                new IDifferentiable[] { stored, Property(Label, "LABEL", PropertyTypes.String, 255), Property(Count, "COUNT", PropertyTypes.Int) });

            // The LABEL changes come first (assignment, then column, then the new index), then the
            // new COUNT assignment, and CreateSqlType last.
            Assert.Equal(new[] { typeof(ModifyPropertyAssignment), typeof(ModifyColumn), typeof(CreateIndex), typeof(AddPropertyAssignment), typeof(CreateSqlType) },
                steps.Select(s => s.GetType()));
            // ModifyPropertyAssignment carries the index type as an int, while CreateIndex carries
            // the enum, hence the cast on one side only.
            Assert.Equal((int)PropertyIndexTypes.UniqueColumnIndex, ((ModifyPropertyAssignment)steps[0]).IndexType);
            Assert.Equal(PropertyIndexTypes.UniqueColumnIndex, ((CreateIndex)steps[2]).IndexType);
            Assert.Same(count, ((AddPropertyAssignment)steps[3]).PropertyDefinition);
        }

        [Fact]
        public void RenameAndDeletedProperty()
        {
            // COUNT is deleted in the changed set but active in the stored set, so it must be
            // deactivated.
            var count = Property(Count, "COUNT", PropertyTypes.Int, deleted: true);

            var steps = Plan(new IDifferentiable[] { Entity("PUMP2"), count },
                new IDifferentiable[] { Entity("PUMP"), Property(Count, "COUNT", PropertyTypes.Int) });

            var modify = steps.OfType<ModifyEntityDefinition>().Single();
            Assert.Equal("PUMP", modify.Changes["NAME"].OldValue);
            Assert.Equal("PUMP2", modify.Changes["NAME"].NewValue);
            Assert.IsType<CreateSqlType>(steps.Last());
            // The deactivation is the first step and the type creation the last.
            Assert.Same(count, ((DeactivatePropertyDefinition)steps.First()).PropertyDefinition);
        }

        [Fact]
        public void StoredDeletedDefinitionThatComesBackIsMarkedActive()
        {
            var label = Property(Label, "LABEL", PropertyTypes.String, 255);

            var analysis = new DifferenceAnalyst().GetDifferences(new IDifferentiable[] { label },
                new IDifferentiable[] { Property(Label, "LABEL", PropertyTypes.String, 255, deleted: true) });

            // The definition is deleted in the stored set and active in the changed one, so the
            // change shows under the DELSTATUS name as true to false. The definition is still not
            // counted as new.
            PropertyValueChange change = analysis.DifferencesBySubject[label].PropertyValueChanges[Constants.DELSTATUS_PROPERTY_NAME];
            Assert.Equal((true, false), ((bool)change.OldValue, (bool)change.NewValue));
            Assert.False(analysis.DifferencesBySubject[label].IsNew);
        }

        [Fact]
        public void NothingChangedGivesNoStepsAndDeletedTwiceIsIgnored()
        {
            // Identical sets give no steps. A property deleted on both sides gives none, and
            // neither does a deleted property that is absent from the stored set.
            Assert.Empty(Plan(new IDifferentiable[] { Entity("PUMP"), Property(Label, "LABEL", PropertyTypes.String) },
                new IDifferentiable[] { Entity("PUMP"), Property(Label, "LABEL", PropertyTypes.String) }));
            Assert.Empty(Plan(new IDifferentiable[] { Property(Label, "LABEL", PropertyTypes.String, deleted: true) },
                new IDifferentiable[] { Property(Label, "LABEL", PropertyTypes.String, deleted: true) }));
            Assert.Empty(Plan(new IDifferentiable[] { Property(Count, "COUNT", PropertyTypes.Int, deleted: true) }, new IDifferentiable[0]));
        }

        [Fact]
        public void ComparingDifferentElementsIsRefused()
        {
            var result = new DifferenceAnalysisResult();
            // Comparing definitions with different ids throws ArgumentException. The planner
            // rejects a null provider with ArgumentNullException.
            Assert.Throws<ArgumentException>(() => Property(Label, "LABEL", PropertyTypes.String).RecordDifferences(Property(Count, "COUNT", PropertyTypes.Int), ref result));
            Assert.Throws<ArgumentNullException>(() => new DatabaseAdaptionPlanner(null));
        }

        /// <summary>
        /// Expected results: Bool to Long, Long to Double and Int to String are compatible; String
        /// to Long, Bool or Guid are not.
        /// </summary>
        [Theory]
        [InlineData(PropertyTypes.Bool, PropertyTypes.Long, true)]
        [InlineData(PropertyTypes.String, PropertyTypes.Long, false)]
        [InlineData(PropertyTypes.Long, PropertyTypes.Double, true)]
        [InlineData(PropertyTypes.String, PropertyTypes.Bool, false)]
        [InlineData(PropertyTypes.String, PropertyTypes.Guid, false)]
        [InlineData(PropertyTypes.Int, PropertyTypes.String, true)]
        public void LossyTypeChangesAreRecognised(PropertyTypes oldType, PropertyTypes newType, bool compatible)
        {
            Assert.Equal(compatible, planner.IsCompatibleDataTypeChange((int)oldType, (int)newType));
        }
    }
}
