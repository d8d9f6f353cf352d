/*
 * Builds an in-memory model of entity and property definitions from rows loaded through the DAOs
 * on DatabaseAdaptionManager, and returns them as IDifferentiable items. Property definitions are
 * loaded first and cached in a per-call dictionary keyed by id. An entity that assigns an already
 * loaded property therefore reuses that same PropertyDefinition object instead of querying again.
 * Each definition carries its column facts (width, type, index count, name) as meta-properties
 * keyed by ids from Constants. GetEntityDefinitionsUsingProperty finds the entities that assign a
 * property and feeds their ids back through the same builder.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using CYVIVEX.Data.DynamicLiveMode.Analysis;
using CYVIVEX.Data.DynamicLiveMode.Analysis.DTO;
using CYVIVEX.Data.DynamicLiveMode.ModelAdaption;

namespace CYVIVEX.Data.DynamicLiveMode.DAO
{


	public class ModelProvider : IModelProvider
	{
		public ModelProvider(DatabaseAdaptionManager adaptionManager)
		{
			AdaptionManager = adaptionManager;
		}

		protected DatabaseAdaptionManager AdaptionManager { get; set; }

		/// <summary>
		/// Either id list may be null and is then skipped. The result holds the directly requested
		/// property definitions and the entities; properties loaded only to fill an entity's
		/// assignments are cached but not added to the result on their own.
		/// </summary>
		public ICollection<IDifferentiable> GetEntityAndPropertyDefinitions(IEnumerable<Guid> entityUids, IEnumerable<Guid> propertyUids, SqlConnection connection)
		{
			var propertyDefinitions = new Dictionary<Guid, PropertyDefinition>();
			var result = new HashSet<IDifferentiable>();

			if (propertyUids != null)
			{
				foreach (var propDefUid in propertyUids)
				{
					// A repeated id in propertyUids is loaded once, and this check also keeps the
					// dictionary Add below from throwing.
					if (!propertyDefinitions.ContainsKey(propDefUid))
					{
						var propDefTuple = AdaptionManager.PropertyDefinitionDAO.GetPropertyDefinition(propDefUid, connection);
						// Ids with no stored row are skipped without error.
						if (propDefTuple != null)
						{
							var propDef = new PropertyDefinition(propDefTuple.PropertyDefinitionId, propDefTuple.PropertyDefinitionName)
							{
								IsDeleted = propDefTuple.IsDeleted

							};
							// These four meta-properties are repeated in the entity loop below for
							// properties loaded lazily, so both blocks must change together.
							propDef.AddProperty(Constants.COLUMN_WIDTH_METAPROPERTY_UID, "STRLEN", propDefTuple.ColumnWidth);
							propDef.AddProperty(Constants.COLUMN_TYPE_METAPROPERTY_UID, "TYPE", propDefTuple.DataType);
							propDef.AddProperty(Constants.INDEX_COUNT_METAPROPERTY_UID, "INDEXCOUNT", propDefTuple.IndexCount);
							propDef.AddProperty(Constants.NAME_METAPROPERTY_UID, "NAME", propDefTuple.PropertyDefinitionName);

							propertyDefinitions.Add(propDefUid, propDef);
							result.Add(propDef);
						}
					}
				}
			}

			if (entityUids != null)
			{
				foreach (var attUid in entityUids)
				{
					// Entity ids are not deduplicated here, so a repeated id builds a second
					// EntityDefinition and the set's equality decides whether both are kept.
					var entityTuple = AdaptionManager.EntityDefinitionDAO.GetEntityDefinition(attUid, connection);
					if (entityTuple != null)
					{
						var entityDef = new EntityDefinition(entityTuple.EntityDefinitionId, entityTuple.EntityName)
						{
							IsDeleted = entityTuple.IsDeleted

						};
						foreach (var propAssign in AdaptionManager.Entity2PropertyAssignmentDAO.GetEntity2PropertyAssignmentsByEntity(attUid, connection))
						{
							PropertyDefinition pd;
							// Reusing the cached definition makes an entity's assignment and a
							// directly requested property share one object.
							if (!propertyDefinitions.TryGetValue(propAssign.PropertyDefinitionId, out pd))
							{
								var propDefTuple = AdaptionManager.PropertyDefinitionDAO.GetPropertyDefinition(propAssign.PropertyDefinitionId, connection);
								// Unknown property ids are skipped, as on the direct property path.
								if (propDefTuple == null)
									continue;
								pd = new PropertyDefinition(propDefTuple.PropertyDefinitionId, propDefTuple.PropertyDefinitionName)
								{
									IsDeleted = propDefTuple.IsDeleted
								};
								pd.AddProperty(Constants.COLUMN_WIDTH_METAPROPERTY_UID, "STRLEN", propDefTuple.ColumnWidth);
								pd.AddProperty(Constants.COLUMN_TYPE_METAPROPERTY_UID, "TYPE", propDefTuple.DataType);
								pd.AddProperty(Constants.INDEX_COUNT_METAPROPERTY_UID, "INDEXCOUNT", propDefTuple.IndexCount);
								pd.AddProperty(Constants.NAME_METAPROPERTY_UID, "NAME", propDefTuple.PropertyDefinitionName);

								propertyDefinitions.Add(propAssign.PropertyDefinitionId, pd);
							}
							// The assignment takes its index from the assignment row, and
							// INDEXTYPE is set on the object AddPropertyAssignment returns, not on
							// the shared property definition.
							entityDef.AddPropertyAssignment(pd, propAssign.Index)
									.AddProperty(Constants.INDEX_TYPE_METAPROPERTY_UID, "INDEXTYPE", propAssign.DBIndexType);
						}
						entityDef.AddProperty(Constants.NAME_METAPROPERTY_UID, "NAME", entityTuple.EntityName);
						entityDef.AddProperty(Constants.INHERITANCE_METAPROPERTY_UID, "INHERIT", entityTuple.InheritanceParentId);
						result.Add(entityDef);
					}
				}
			}

			return result;
		}

		public ICollection<IDifferentiable> GetEntityDefinitionsUsingProperty(Guid propertyDefinitionId, SqlConnection connection)
		{
			// Distinct stops an entity that assigns the property more than once from being loaded
			// twice; the empty property list means only entity definitions come back.
			var uids = AdaptionManager.Entity2PropertyAssignmentDAO.GetEntity2PropertyAssignmentsByProperty(propertyDefinitionId, connection).
				Select(t => t.EntityDefinitionId).Distinct();
			return GetEntityAndPropertyDefinitions(uids, new List<Guid>(), connection);
		}
	}

}
