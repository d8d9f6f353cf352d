using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel;
using System.Data.SqlClient;
using CYVIVEX.Data.DynamicLiveMode;
using CYVIVEX.Data.DynamicLiveMode.ModelAdaption;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;

namespace CYVIVEX.Data.SystemDefinitions
{
	internal class SystemDefinitions_V480a : SystemDefinitions_V470a
	{
		private static readonly Version VERSION = new Version(4, 8, 0, 5);

		public override Version Version
		{
			get
			{
				return VERSION;
			}
		}
		/// <summary>
		/// Both metaclass properties stay unset until SetMetaClassMembers runs.
		/// </summary>
		protected IconMetaClass IconMetaClass { get; set; }
		protected DocumentProxyMetaClass DocumentProxyMetaClass { get; set; }

		public override CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment env)
		{
			// The base list may be null, so a new list is used instead. The V480a properties
			// follow the inherited ones, and the proxy properties come last.
			CYVIVEXClassList<MetaProperty> retList = base.DefineSystemMetaProperties(env) ?? new CYVIVEXClassList<MetaProperty>();
			retList.AddRange(MetaProperties_V480a.DefineSystemMetaProperties(env));
			retList.AddRange(MetaProxyProperties_V480a.DefineSystemMetaProperties(env));

			return retList;
		}

		protected override ApplicationMetaClass CreateApplicationMetaClass(CYVIVEXEnvironment env)
		{
			return new ApplicationMetaClassV480(env);
		}

		protected override void SetMetaClassMembers(CYVIVEXEnvironment env)
		{
			// The base runs first so the inherited members exist before the two new metaclasses.
			base.SetMetaClassMembers(env);

			IconMetaClass = new IconMetaClass(env);
			DocumentProxyMetaClass = new DocumentProxyMetaClass(env);
		}

		protected override CYVIVEXClassList<MetaClass> GetMetaClassList()
		{
			CYVIVEXClassList<MetaClass> retList = base.GetMetaClassList();
			retList.Add(IconMetaClass);
			retList.Add(DocumentProxyMetaClass);
			return retList;
		}

		protected override MobileSessionMetaClass CreateMobileSessionMetaClass(CYVIVEXEnvironment env)
		{
			return new MobileSessionMetaClassV480(env);
		}

		protected override LoginMetaClass CreateLoginMetaClass(CYVIVEXEnvironment env)
		{
			return new LoginMetaClassV480(env);
		}

		public override void PostProcessDatabaseUpdate(Version previousVersion, CYVIVEXEnvironment environment)
		{
			// Base post-processing finishes before the new types are created.
			base.PostProcessDatabaseUpdate(previousVersion, environment);
			CreateDbTypesIfNecessary(previousVersion, environment);
		}

		protected void CreateDbTypesIfNecessary(Version previousVersion, CYVIVEXEnvironment env)
		{
			if (previousVersion != null && previousVersion < VERSION)
			{
				// The Guid keys the borrowed connection, so the finally block can release that
				// same connection even when a DAO call throws.
				var connGuid = Guid.NewGuid();
				try
				{
					SqlConnection conn = env.CYVIVEXDataFactory().DataProvider.GetConnection(connGuid);
					DynamicLiveModeProvider dlmProvider = DynamicLiveModeProvider.GetInstance(env);

					foreach (var entDef in dlmProvider.EntityDefinitionDAO.GetAllEntityDefinitions(conn) )
					{
						var assignments = dlmProvider.Entity2PropertyAssignmentDAO.GetEntity2PropertyAssignmentsByEntity(entDef.EntityDefinitionId, conn, false);
						Func<Entity2PropertyAssignmentTuple, PropertyDefinitionTuple> fetchPropertyDefinition = (Entity2PropertyAssignmentTuple assignment) =>
						{
							return dlmProvider.PropertyDefinitionDAO.GetPropertyDefinition(assignment.PropertyDefinitionId, conn);
						};

						Func<Entity2PropertyAssignmentTuple, PropertyColumnDetails> mapToPropertyDetails = (Entity2PropertyAssignmentTuple assignment) =>
						{
							var proDef = fetchPropertyDefinition(assignment);
							return new PropertyColumnDetails(proDef.PropertyDefinitionName, (PropertyTypes)proDef.DataType, proDef.ColumnWidth, assignment.Index);
						};
						// Each assignment becomes one entry mapping its column details (property
						// name, type, width, index) to its column id. Each entry costs one
						// property definition lookup.
						var columnsDict = assignments.ToDictionary(mapToPropertyDetails, a => a.ColumnId);
						// Deleted definitions are not filtered out here, unlike in the index step
						// below.
						dlmProvider.DatabaseAdaptionManager.TableManipulator.CreateType(entDef.EntityDefinitionId, columnsDict, conn);
					}
				}
				finally
				{
					env.CYVIVEXDataFactory().DataProvider.ReleaseConnection(connGuid);
				}
			}
		}

		protected override void AddDefaultIndexesIfNecessary(CYVIVEXEnvironment env)
		{
			// Inherited default indexes are added before the V480 ones.
			base.AddDefaultIndexesIfNecessary(env);
			AddDefaultIndexesIfNecessary_V480(env);
		}

		protected virtual void AddDefaultIndexesIfNecessary_V480(CYVIVEXEnvironment environment)
		{
			var connGuid = Guid.NewGuid();
			try
			{
				SqlConnection conn = environment.CYVIVEXDataFactory().DataProvider.GetConnection(connGuid);
				DynamicLiveModeProvider dlmProvider = DynamicLiveModeProvider.GetInstance(environment);
				foreach (var entDef in dlmProvider.EntityDefinitionDAO.GetAllEntityDefinitions(conn))
				{
					if (!entDef.IsDeleted)
					{
						string tableName = TableManipulator.ConvertToTableName(entDef.EntityDefinitionId);
						// Lists the indexes on this table whose names start with IDX and end with
						// MI. In LIKE, the underscore matches any single character.
						var selectCommand = new SqlCommand("SELECT i.name FROM sys.indexes i LEFT JOIN sys.objects o ON i.object_id = o.object_id WHERE o.name = @tableName AND i.name LIKE 'IDX_%MI'", conn);
						selectCommand.Parameters.AddWithValue("@tableName", tableName);
						selectCommand.CommandTimeout = 30;
						bool itemExists;
						using (var reader = selectCommand.ExecuteReader())
						{
							// itemExists is true when no matching index was found, and that is the
							// case that creates one below.
							itemExists = !reader.HasRows;
						}

						if (itemExists)
						{
							// Only the deleted-status and version columns go into the index
							// statement, mapped from property name to column key.
							var columns = dlmProvider.GetBaseClassDAO(entDef.EntityDefinitionId).GetColumns(conn);
							var addIndexCommand = new SqlCommand(TableManipulator.CreateAddDefaultCompositeIndexStatements(tableName,
							columns
								.Where(kvp => TableManipulator.IsDelStatusOrVersionProperty(kvp.Value.PropertyName))
								.ToDictionary(kvp => kvp.Value.PropertyName, kvp => kvp.Key)), conn);

							// A timeout of 0 sets no time limit, so building an index on a large
							// table is not cut off.
							addIndexCommand.CommandTimeout = 0;
							addIndexCommand.ExecuteNonQuery();
						}
					}
				}
			}
			finally
			{
				environment.CYVIVEXDataFactory().DataProvider.ReleaseConnection(connGuid);
			}
		}
	}
}
