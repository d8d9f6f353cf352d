/*
 * Checks result and import bookkeeping for replication and data exchange. A failed reference
 * anywhere below a result fails the whole result, and a proxy property's update mode decides in
 * which direction it may be updated. A blueprint sorts its imported objects by import status. That
 * test first builds the import-result relation and its data class by hand, registers the system
 * string and system object the blueprint looks up, and has the mocked factory return that relation
 * for the blueprint class.
 */
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.DataExchange;
using CYVIVEX.Interface;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Replication;
using Xunit;

namespace CYVIVEX.Tests.Kernel
{
    public class ReplicationResultTests
    {
        [Fact]
        public void FailedNestedReferenceMakesTheReplicationFail()
        {
            var nested = new ReplicationResult { OK = false };
            var reference = new ReplicationResult { OK = true, References = new List<ReplicationResult> { nested } };
            var result = new ReplicationResult { OK = true, References = new List<ReplicationResult> { reference } };
            // The failing result sits two levels down, under a reference that is itself OK, so
            // Sucess has to check references of references.
            Assert.False(result.Sucess());
        }

        // A property a proxy takes from the kernel (Master) is written out to the outside system;
        // one without a mode is synced in neither direction.
        [Fact]
        public void ProxyPropertiesOfTheMasterModeAreExportedAndUnsetOnesAreNot()
        {
            var master = new ProxyPropertyImportInformation(null, -1, "LABEL", -1, PropertyTypes.String) { UpdateMode = ProxyUpdateModes.Master };
            var unset = new ProxyPropertyImportInformation(null, -1, "LABEL", -1, PropertyTypes.String) { UpdateMode = ProxyUpdateModes.Undefined };
            // Master mode allows an update only when the argument is false; Undefined allows none.
            Assert.Equal(new[] { true, false }, new[] { master.UpdateAllowed(false), master.UpdateAllowed(true) });
            Assert.Equal(new[] { false, false }, new[] { unset.UpdateAllowed(false), unset.UpdateAllowed(true) });
        }

        // A blueprint's successful imports are the objects stored as created or updated.
        [Fact]
        public void SuccessfulImportsOfABlueprintLeaveOutFailedAndSkippedOnes()
        {
            var kernel = new KernelEnvironment().Started();
            kernel.Environment.AddSystemString(SystemStrings.IMPORTSTATUS, "IMPORTSTATUS");
            MetaClass relations = kernel.DefineClass("RELATION", () => new Relationship(), ("TARGETTYPELEFT", PropertyTypes.Reference), ("RELATIONDATAMETACLASS", PropertyTypes.Reference));
            MetaClass bluePrints = kernel.DefineClass("BLUEPRINT", () => new DataExchangeBluePrint());
            var results = (Relationship)relations.CreateNewInstance();
            results.SetLinkedObject(SystemStrings.TARGETTYPELEFT, bluePrints);
            results.SetLinkedObject(SystemStrings.RELATIONDATAMETACLASS, kernel.DefineClass("IMPORTRESULT", () => new RelationData(),
                ("IMPORTSTATUS", PropertyTypes.Int), ("RELLEFTUID", PropertyTypes.Reference), ("RELRIGHTUID", PropertyTypes.Reference)));
            kernel.Environment.AddSystemObject(SystemObjects.RELATION_DATAEXCHANGE_IMPORTRESULT, results);
            kernel.Factory.Setup(f => f.RelationsByMetaClass(bluePrints)).Returns(new CYVIVEXClassList<Relationship> { results });

            var bluePrint = (DataExchangeBluePrint)bluePrints.CreateNewInstance();
            // Four things are imported, one per status. The order created, updated, skipped, error
            // puts the two successful ones first, so Take(2) names them.
            var imported = new[] { DataExchangeImportStatus.created, DataExchangeImportStatus.updated, DataExchangeImportStatus.skipped, DataExchangeImportStatus.error }
                .Select(status => { var thing = (RelationalObject)kernel.Thing.CreateNewInstance(); bluePrint.AddToImportedCollection(thing, status); return thing; }).ToList();

            // AllImportedObjects lists every added thing, whatever its status, in the order it was
            // added.
            Assert.Equal(imported, bluePrint.AllImportedObjects);
            Assert.Equal(imported.Take(2), bluePrint.SuccessfullyImportedObjects);
        }
    }
}
