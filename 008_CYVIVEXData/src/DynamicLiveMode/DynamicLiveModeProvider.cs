/*
 * Keeps one provider per environment in a static map and, once Initialize runs, wires the SQL data
 * provider into a set of data-access objects, the adaption manager, the view creation provider and
 * the change notification poller. Initialize must run before the DAO properties or GetBaseClassDAO
 * are used, because PreloadBaseClassDAOs and the per-class DAOs depend on SQLDataProvider and on
 * the definition DAOs it creates. Base-class DAOs are cached per entity definition ID. They are
 * filled from the database in bulk at start-up and created lazily for unknown IDs afterwards.
 * Invalidation clears a class's DAO data, its pooled instances and its meta class, then walks down
 * to every derived meta class.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Data.Utility;
using CYVIVEX.Kernel;
using CYVIVEX.Data.DynamicLiveMode.ModelAdaption;
using CYVIVEX.Data.DynamicLiveMode.DAO;
using System.Linq;
using CYVIVEX.Data.DynamicLiveMode.UpdateFromChangeNotification;
using System.Globalization;

namespace CYVIVEX.Data.DynamicLiveMode
{
	public class DynamicLiveModeProvider
	{
		/// <summary>
		/// Returns the cached provider for the environment, or creates and registers one on the
		/// first request. A new provider is not initialized here, so the caller must call
		/// Initialize before using its DAOs.
		/// </summary>
		public static DynamicLiveModeProvider GetInstance(CYVIVEXEnvironment environment)
		{
			if (_instances.ContainsKey(environment))
			{
				return _instances[environment];
			}

			DynamicLiveModeProvider result = new DynamicLiveModeProvider(environment);
			_instances.Add(environment, result);
			return result;
		}
		/// <summary>
		/// Shared across all environments. Entries leave only through RemoveInstance, which
		/// Deinitialize calls.
		/// </summary>
		private static Dictionary<CYVIVEXEnvironment, DynamicLiveModeProvider> _instances = new Dictionary<CYVIVEXEnvironment, DynamicLiveModeProvider>();

		/// <summary>
		/// Cache of per-entity-definition DAOs keyed by entity definition ID. PreloadBaseClassDAOs
		/// fills it and GetBaseClassDAO extends it.
		/// </summary>
		private Dictionary<Guid, IBaseClassDAO> _baseClassDAOs = new Dictionary<Guid, IBaseClassDAO>();

		public DynamicLiveModeProvider(CYVIVEXEnvironment environment)
		{
			if (environment == null)
				throw new ArgumentException("Environment mustn't be null.");

			_environment = environment;
			_daoLock = new object();
		}

		private CYVIVEXEnvironment _environment;
		private object _daoLock;

		public CYVIVEXEnvironment Environment
		{
			get
			{
				return _environment;
			}
		}

		public DatabaseAdaptionManager DatabaseAdaptionManager { get; internal set; }

		public SQLDataProvider SQLDataProvider { get; internal set; }

		public IModuleVersionDAO ModuleVersionDAO { get; internal set; }

		public ISystemSettingDAO SystemSettingDAO { get; internal set; }

		public IEntityDefinitionDAO EntityDefinitionDAO { get; internal set; }

		public IEntity2PropertyAssignmentDAO Entity2PropertyAssignmentDAO { get; internal set; }

		public IPropertyDefinitionDAO PropertyDefinitionDAO { get; internal set; }

		public IChangeLogDAO ChangeLogDAO { get; internal set; }

		public ViewCreationProvider ViewCreationProvider { get; internal set; }

		public IChangeNotificationDAO ChangeNotificationDAO { get; internal set; }

		public ChangeNotificationPoller ChangeNotificationPoller { get; internal set; }

		public IDatabaseSchemaDAO DatabaseSchemaDAO { get; internal set; }

		public void Initialize()
		{
			// Every DAO below is built from this provider, so it must be assigned first.
			SQLDataProvider = _environment.CYVIVEXDataFactory().DataProvider as SQLDataProvider;
			DatabaseAdaptionManager = new DatabaseAdaptionManager(_environment, this);

			ModuleVersionDAO = new ModuleVersionDAO(SQLDataProvider);
			SystemSettingDAO = new SystemSettingDAO(SQLDataProvider);
			EntityDefinitionDAO = new EntityDefinitionDAO(SQLDataProvider);
			PropertyDefinitionDAO = new PropertyDefinitionDAO(SQLDataProvider);
			Entity2PropertyAssignmentDAO = new Entity2PropertyAssignmentDAO(SQLDataProvider);
			ChangeLogDAO = new ChangeLogDAO(this);
			ViewCreationProvider = new ViewCreationProvider(_environment);
			ChangeNotificationDAO = new ChangeNotificationDAO(this);
			DatabaseSchemaDAO = new DatabaseSchemaDAO(SQLDataProvider);

			// Runs only after every DAO property is assigned; the adaption manager received this
			// provider in its constructor.
			DatabaseAdaptionManager.Initialize();

			ChangeNotificationPoller = new ChangeNotificationPoller(_environment);

			// Preloading comes last because it reads through the entity, property and assignment
			// DAOs created above.
			PreloadBaseClassDAOs();
		}

		internal virtual void PreloadBaseClassDAOs()
		{
			// A fresh GUID keys the connection so the finally block releases exactly this one.
			var connectionGuid = Guid.NewGuid();
			var connection = SQLDataProvider.GetConnection(connectionGuid);

			try
			{
				var columnsForEntityDefinitions = new Dictionary<Guid, Dictionary<Guid, Data.DynamicLiveMode.DAO.DTO.PropertyColumnDetails>>();

				var entityDefinitions = EntityDefinitionDAO.GetAllEntityDefinitions(connection);
				var entity2PropertyAssignments = Entity2PropertyAssignmentDAO.GetAllEntity2PropertyAssignments(connection);
				var propertyDefinitions = PropertyDefinitionDAO.GetAllPropertyDefinitions(connection);

				// Groups assignments by entity definition into column maps keyed by ColumnId and
				// skips any assignment whose property definition is missing. Example: two
				// assignments for entity E with columns C1 and C2 give
				// columnsForEntityDefinitions[E] = {C1, C2}. A repeated ColumnId within one entity
				// makes Add throw, which ends the preload once the connection is released.
				foreach (var a in entity2PropertyAssignments)
				{
					var entityDefinitionId = a.EntityDefinitionId;
					var propertyDefinitionId = a.PropertyDefinitionId;
					Data.DynamicLiveMode.DAO.DTO.PropertyDefinitionTuple propertyDefinition;
					if (propertyDefinitions.TryGetValue(propertyDefinitionId, out propertyDefinition))
					{
						Dictionary<Guid, Data.DynamicLiveMode.DAO.DTO.PropertyColumnDetails> columnsForEntity;
						if (!columnsForEntityDefinitions.TryGetValue(entityDefinitionId, out columnsForEntity))
						{
							columnsForEntity = new Dictionary<Guid, Data.DynamicLiveMode.DAO.DTO.PropertyColumnDetails>();
							columnsForEntityDefinitions.Add(entityDefinitionId, columnsForEntity);
						}
						columnsForEntity.Add(a.ColumnId, new Data.DynamicLiveMode.DAO.DTO.PropertyColumnDetails(propertyDefinition.PropertyDefinitionName, (PropertyTypes)propertyDefinition.DataType, propertyDefinition.ColumnWidth, a.Index));
					}
				}

				// Each entity definition gets a DAO with its inheritance parent and its column
				// map, or an empty map when it has no resolvable assignments. The numeric sequence
				// meta class gets the NumericSequenceDAO variant. Add throws if the ID is already
				// cached.
				foreach (var entityDefinition in entityDefinitions)
				{
					if (IsNumericSequenceEntityDefinition(entityDefinition.EntityDefinitionId))
					{
						_baseClassDAOs.Add(entityDefinition.EntityDefinitionId, new NumericSequenceDAO(this, entityDefinition.EntityDefinitionId,
							entityDefinition.InheritanceParentId, columnsForEntityDefinitions.ContainsKey(entityDefinition.EntityDefinitionId)
								? columnsForEntityDefinitions[entityDefinition.EntityDefinitionId]
								: new Dictionary<Guid, Data.DynamicLiveMode.DAO.DTO.PropertyColumnDetails>()));
					}
					else
					{
						_baseClassDAOs.Add(entityDefinition.EntityDefinitionId, new BaseClassDAO(this, entityDefinition.EntityDefinitionId,
							entityDefinition.InheritanceParentId, columnsForEntityDefinitions.ContainsKey(entityDefinition.EntityDefinitionId) 
								? columnsForEntityDefinitions[entityDefinition.EntityDefinitionId]
								: new Dictionary<Guid, Data.DynamicLiveMode.DAO.DTO.PropertyColumnDetails>()));
					}
				}
			}
			finally
			{
				SQLDataProvider.ReleaseConnection(connectionGuid);
			}
		}

		private bool IsNumericSequenceEntityDefinition(Guid entityId)
		{
			return entityId.Equals(SystemDefinitions.NumericSequenceMetaClass.UID);
		}

		public void Deinitialize()
		{
			// Removed from the static map first, so a later GetInstance for the same environment
			// builds a new provider instead of returning this torn-down one.
			RemoveInstance(Environment);

			SQLDataProvider = null;
			DatabaseAdaptionManager = null;
			EntityDefinitionDAO = null;
			PropertyDefinitionDAO = null;
			Entity2PropertyAssignmentDAO = null;
			ChangeLogDAO = null;
			ViewCreationProvider = null;
			ChangeNotificationDAO = null;

			// The poller is null when Initialize never ran, hence the null-conditional call.
			ChangeNotificationPoller?.Deinitialize();
			ChangeNotificationPoller = null;

			_baseClassDAOs.Clear();

			_environment = null;
		}

		public void RemoveInstance(CYVIVEXEnvironment environment)
		{
			if (_instances.ContainsKey(environment))
			{
				_instances.Remove(environment);
			}
		}

		/// <summary>
		/// The lock covers the check-and-add so two threads asking for the same uncached ID do not
		/// both create and Add a DAO, where the second Add would throw. DAOs created here use the
		/// short constructors, without an inheritance parent or column map.
		/// </summary>
		internal IBaseClassDAO GetBaseClassDAO(Guid metaClassID)
		{
			IBaseClassDAO result = null;
			lock (_daoLock)
			{
				if (!_baseClassDAOs.TryGetValue(metaClassID, out result))
				{
					result = IsNumericSequenceEntityDefinition(metaClassID) ? (IBaseClassDAO)new NumericSequenceDAO(this, metaClassID) : new BaseClassDAO(this, metaClassID);
					_baseClassDAOs.Add(metaClassID, result);
				}
			}
			return result;
		}

		/// <summary>
		/// Invalidates this class's cached DAO data when a DAO exists, removes its pooled
		/// instances, invalidates the pooled MetaClass object for it, then recurses into derived
		/// classes.
		/// </summary>
		public void InvalidateTemporaryDataForMetaClass(Guid entityDefinitionId)
		{
			IBaseClassDAO result = null;
			if (_baseClassDAOs.TryGetValue(entityDefinitionId, out result))
			{
				result.Invalidate();
			}

			// Clean pool and MetaClass PropDefs
			Environment.CYVIVEXDataFactory().ClearInstancesFromPool(entityDefinitionId);
			// Only a MetaClass already in the pool is touched; the out value is discarded.
			var mc = Environment.CYVIVEXDataFactory().GetObjectFromPool(Environment.GetSystemMetaClass(SystemObjects.MetaClass), entityDefinitionId, out _) as MetaClass;
			mc?.InvalidateTemporaryData();

			InvalidateDerivates(entityDefinitionId);
		}

		protected void InvalidateDerivates(Guid entityDefinitionId)
		{
			// AddRangeUnique drops duplicate meta classes from the pool listing. Because
			// InvalidateTemporaryDataForMetaClass calls back into this method, a chain A <- B <- C
			// invalidated from A reaches B, then C.
			var myMetaClasses = Environment.CYVIVEXDataFactory().AllItemsFromPool(Environment.GetSystemMetaClass(SystemObjects.MetaClass).UID).ConvertToMetaClasses();
			var collection = new CYVIVEXClassList<MetaClass>();
			collection.AddRangeUnique(myMetaClasses);

			foreach (MetaClass mc in collection.Where(mc => mc.InheritOwner != null && mc.Inheritance.UID.Equals(entityDefinitionId)))
			{
				InvalidateTemporaryDataForMetaClass(mc.UID);
			}
		}

		public void RemoveBaseClassDAO(Guid entityDefinitionId)
		{
			// Invalidation runs before removal, so Invalidate is called on the DAO and derived
			// classes are cleared while the DAO is still cached.
			if (_baseClassDAOs.ContainsKey(entityDefinitionId))
			{
				InvalidateTemporaryDataForMetaClass(entityDefinitionId);
				_baseClassDAOs.Remove(entityDefinitionId);
			}
		}

		/// <summary>
		/// Renders a value as a SQL literal after DBUtils normalizes it. DBNull becomes the bare
		/// keyword NULL and every other value is quoted.
		/// </summary>
		public static string ConvertToDataBaseFormat(CYVIVEXEnvironment environment, object value, System.Data.DbType type, TimeZoneInfo tz, bool escape = false)
		{
			string result;
			object transformedValue = DBUtils.EnsureValidDatabaseValue(value, tz, escape);

			if (transformedValue is DBNull)
			{
				result = "NULL";
			}
			else if (type == System.Data.DbType.Guid && transformedValue is Guid)
			{
				// The N prefix marks a Unicode string literal in SQL Server.
				result = string.Format("N'{0}'", transformedValue);
			}
			else if (type == System.Data.DbType.DateTime && transformedValue is DateTime)
			{
				string dateFormat = environment.CYVIVEXDataFactory().DataBaseDateFormatString;
				// Falls back to an ISO 8601 style pattern when the factory has no date format
				// configured.
				if (string.IsNullOrWhiteSpace(dateFormat))
				{
					dateFormat = "yyyy-MM-ddTHH:mm:ss";
				}
				result = "'" + ((DateTime)transformedValue).ToString(dateFormat) + "'";
			}
			else if (type == System.Data.DbType.Double || transformedValue is Double)
			{
				result = "'" + Convert.ToString(transformedValue, CultureInfo.InvariantCulture) + "'";
			}
			else
			{
				// Uses the value's default formatting under the current culture.
				result = string.Format("'{0}'", transformedValue);
			}

			return result;
		}
	}
}
