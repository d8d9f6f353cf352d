/*
 * Maps objects described by meta classes onto SQL tables and views, through a SQLDataProvider that
 * builds and runs the actual commands. Reads go from ReadRecords through InternalReadRecords,
 * which splits id lists into slices of 500, to ExecReaderAndCreateObjects. That method reuses
 * pooled objects or initializes new ones from each row via ConvertToDBPropertyInfo and
 * InitPropertyValues. Writes walk from an object's meta class up its Inheritance chain, collect
 * commands for each level and reverse the list, so the root class's commands run first. Name
 * managers, converters and the maintenance manager are created on first use through overridable
 * factory methods and cached in fields. The delete-info column descriptor is cached too and is
 * reset whenever the delete level changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using CYVIVEX.Content;
using CYVIVEX.Data.DBMaintenance;
using CYVIVEX.Data.SQLServer;
using CYVIVEX.Kernel;
using Microsoft.SqlServer.Types;

namespace CYVIVEX.Data
{
	/// <summary>
	/// Base class for all SQL based data factory classes
	/// this class implements common database related functionalities
	/// and also implements abstract methods
	/// </summary>
	public abstract class SQLDataFactory : DataFactory, IDataFactory
	{
		#region data members

		/// <summary>
		/// Delete level written into the delete-info column filter. It starts at 0, so a descriptor
		/// is built by default; a negative level makes GetDeleteInfoColumnDescriptor return null.
		/// </summary>
		private int m_deleteLevel = 0;
		/// <summary>
		/// Cache for GetDeleteInfoColumnDescriptor; the CurrentDeleteLevel setter sets it back to
		/// null so it is rebuilt with the new level.
		/// </summary>
		protected DBColumnDescriptor m_delInfoCol = null;
		/// <summary>
		/// Only stored and returned through DataBaseDateFormatString in this class.
		/// </summary>
		protected string m_dateTimeFormat = @"YYYY-MM-DD hh:mm:ss.F";
		protected string m_filePath = "";
		/// <summary>
		/// Created on first access of the DBMaintenanceManager property through
		/// CreateMaintenanceManagerInstance.
		/// </summary>
		private IDbMaintenanceManager_V262 m_DBMaintenanceManager = null;
		/// <summary>
		/// Both converters are created lazily by their properties below, through overridable Create
		/// methods.
		/// </summary>
		private IPropertyToColumnDescriptorConverter m_propConverter = null;
		private IPropertyToColumnDescriptorConverter m_queryPropConverter = null;
		/// <summary>
		/// Tenant ids accepted by ValidTenant. It starts empty, so any row carrying a non-null
		/// tenant id is skipped until that id is added through AddValidTenantUID.
		/// </summary>
		private HashSet<Guid> m_validTenantGuids = new HashSet<Guid>();
		/// <summary>
		/// Name managers filled on first access of TableNameManager, ViewNameManager and
		/// ColumnNameManager.
		/// </summary>
		private ITableNameManager m_tableNameManager;
		private IViewNameManager m_viewNameManager;
		private IColumnNameManager m_propertyNameManager;

		#endregion

		#region constants

		/// <summary>
		/// Representing an invvalid index for a SQL character position
		/// </summary>
		private const int c_noIdx = -1;

		/// <summary>
		/// Maximum number of elements in a where in sql statement
		/// </summary>
		protected const int MAX_WHERE_IN_SET_LENGTH = 500;

		/// <summary>
		/// Meta class UID that ViewCreationAllowed and AddLanguagesToSystem exclude from view
		/// creation and column maintenance.
		/// </summary>
		public const string ATTRIBUTE_OLD_UID = "4CA939BD-E2D5-42CB-97A0-B826419E463F";

		#endregion

		#region abstract methods

		/// <summary>
		/// Each of these three factory methods is called at most once per field, when the matching
		/// name manager property is first read while its field is still null.
		/// </summary>
		protected abstract ITableNameManager CreateTableNameManagerInstance();

		protected abstract IViewNameManager CreateViewNameManagerInstance();

		protected abstract IColumnNameManager CreateColumnNameManagerInstance();

		/// <summary>
		/// Receives the objects first initialized during one ExecReaderAndCreateObjects call, after
		/// the reader is disposed; the list may be empty.
		/// </summary>
		protected abstract void PreLoadDataForNewInstances(List<BaseClass> instances);

		public abstract CYVIVEXClassList<MetaClass> MetaClasses();

		/// <summary>
		/// Used while reading to resolve a row's meta id to a more specific meta class; a null
		/// result keeps the meta class the caller asked for.
		/// </summary>
		public abstract MetaClass MetaClass(Guid id);

		// Number sequences and hard deletes have no classic form; a concrete classic factory supplies
		// them.
		public abstract int CreateSequence(string numberGroup);

		public abstract bool HardDeleteRecords(MetaClass mc, DateTime? markedBefore = null);

		public abstract bool HardDeleteRecords(MetaClass mc, List<Guid> idsToDelete);
		#endregion

		#region Properties

		/// <summary>
		/// Can only be set to a SQLDataProvider
		/// </summary>
		public override IDataProvider DataProvider
		{
			get
			{
				return base.DataProvider;
			}
			// Only a SQLDataProvider is stored. Any other value, including null, raises an
			// assertion and leaves the current provider unchanged.
			set
			{
				SQLDataProvider frame=value as SQLDataProvider;
				if (frame==null)
				{
					CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1111, this);
				}
				else
				{
					base.DataProvider=frame;
					// Links the provider back to this factory, so provider and factory refer to
					// each other.
					frame.ClassicFactory=this;
				}
			}
		}

		/// <summary>
		/// SQL data provider of this factory
		/// </summary>
		internal virtual SQLDataProvider SqlProvider
		{
			// The cast relies on the setter above storing only SQLDataProvider instances. Null is
			// returned while no provider is set, which ExecReaderAndCreateObjects and
			// ExecReaderAndReloadObject check before running anything.
			get
			{
				if (DataProvider!=null)
				{
					return (SQLDataProvider)DataProvider;
				}
				else
				{
					return null;
				}
			}
		}


		/// <summary>
		/// responsibility for table names
		/// </summary>
		public ITableNameManager TableNameManager
		{
			// Created on first access and reused afterwards; ViewNameManager and ColumnNameManager
			// below follow the same pattern.
			get
			{
				if (m_tableNameManager==null)
				{
					m_tableNameManager=CreateTableNameManagerInstance();
				}

				return m_tableNameManager;
			}
		}

		/// <summary>
		/// responsibility for view names
		/// </summary>
		public IViewNameManager ViewNameManager
		{
			get
			{
				if (m_viewNameManager==null)
					m_viewNameManager=CreateViewNameManagerInstance();

				return m_viewNameManager;
			}
		}


		/// <summary>
		/// responsibility for property names
		/// </summary>
		public IColumnNameManager ColumnNameManager
		{
			get
			{
				if (m_propertyNameManager==null)
				{
					m_propertyNameManager=CreateColumnNameManagerInstance();
				}

				return m_propertyNameManager;
			}
		}

		/// <summary>
		/// Property for current delete level in database table records
		/// </summary>
		public virtual int CurrentDeleteLevel
		{
			get
			{ 
				return m_deleteLevel;
			}

			// Clearing the cached descriptor makes the next GetDeleteInfoColumnDescriptor call
			// build one carrying the new level.
			set
			{
				m_deleteLevel=value;
				m_delInfoCol=null;
			}
		}

		/// <summary>
		/// This method creates de delete column descriptor for the data factory's
		/// current delete level
		/// </summary>
		/// <returns>null if the database does not support deleting of records by level,
		/// otherwise a new DBColumnDescriptor</returns>
		internal virtual DBColumnDescriptor GetDeleteInfoColumnDescriptor()
		{
			// Example: level 0 gives an Int32 descriptor on ColumnNameManager.DeleteInfoName with
			// value 0. Level -1 leaves it null, and ReloadRecord and InternalReadRecords then put
			// null into their column arrays.
			if (m_delInfoCol==null && CurrentDeleteLevel>=0)
				m_delInfoCol=new DBColumnDescriptor(ColumnNameManager.DeleteInfoName, CurrentDeleteLevel, DbType.Int32);

			return m_delInfoCol;
		}

		/// <summary>
		/// Creates the column name for the given system string, if the environment already has been set.
		/// </summary>
		/// <returns>The column name, or an empty string if the system string is not available.</returns>
		internal string CreateColumnName(SystemStrings sysString)
		{
			// Returns an empty string both when no Environment is set and when it has no value for
			// sysString.
			string property;
			if (Environment !=null && Environment.TryGetSystemString(sysString, out property))
			{
				return ColumnNameManager.CreateName(property);
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Property for database datetime format
		/// </summary>
		public virtual string DataBaseDateFormatString
		{
			get
			{
				return m_dateTimeFormat;
			}
			set
			{
				m_dateTimeFormat=value;
			}
		}

		/// <summary>
		/// Path to database data / log files
		/// </summary>
		public virtual string FilePath
		{
			get
			{
				return m_filePath;
			}

			set
			{
				m_filePath=value;
			}
		}

		/// <summary>
		/// Exceutes the given command object, fetches data and creates CYVIVEXClassList
		/// </summary>
		/// <param name="metaClass">Meta class</param>
		/// <param name="command">DbCommand</param>
		/// <returns>CYVIVEXClassList with BaseClass items</returns>
		protected virtual CYVIVEXClassList<BaseClass> ExecReaderAndCreateObjects(MetaClass metaClass, DbCommand command)
		{
			// Both preconditions raise an assertion and return null instead of a list.
			if (SqlProvider==null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1112, this); 
				return null;
			}
			if (command==null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1142, this); 
				return null;
			}

			// retList receives only objects that end up initialized and not deleted. newInstances
			// receives the objects first initialized in this call, for PreLoadDataForNewInstances.
			CYVIVEXClassList<BaseClass> retList=new CYVIVEXClassList<BaseClass>( );
			List<BaseClass> newInstances = new List<BaseClass>();

			// Exceptions are logged and not rethrown, so objects read before a failure are still
			// returned and passed on for preloading.
			try
			{
				using (IDataReader reader = SqlProvider.ExecuteReader(command))
				{
					if (reader != null)
					{
						while (reader.Read())
						{
							Guid id;
							Guid metaId;

							if (GetIDFromRecord(reader, out id, out metaId))
							{
								if (ValidTenant(reader))
								{
									var tmpMetaClass = metaClass;

									// When a view of a base class returns instances of derived
									// classes, the row's meta id names the derived class and is
									// used instead, provided MetaClass() resolves it.
									if (metaId != Guid.Empty && metaId != metaClass.UID)
									{
										var tmpMetaClass2 = MetaClass(metaId);
										if (tmpMetaClass2 != null)
											tmpMetaClass = tmpMetaClass2;
									}

									bool outOfDate;
									// DeliverObject yields the object for this id, together with
									// whether its pooled state is out of date.
									BaseClass objectItem = DeliverObject(tmpMetaClass, id, out outOfDate);

									if (objectItem != null)
									{
										// Pooled, initialized objects are only refreshed through
										// UpdateObjectItem; new ones are filled from the current
										// row and added to the pool only when initialization
										// succeeds.
										if (objectItem.Initialized)
										{
											UpdateObjectItem(objectItem, reader, outOfDate);
										}
										else
										{
											if (InitializeDataObject(objectItem, tmpMetaClass, reader))
											{
												AddItemToPool(objectItem);
												newInstances.Add(objectItem);
											}
										}

										// Without delete information?? This should not happen!
										if (objectItem.Initialized && !objectItem.IsDeleted)
										{
											retList.Add(objectItem);
										}
										else // remove from item pool if not initialized or deleted
										{
											// Removing uninitialized or deleted objects from the
											// pool keeps them from being served later by
											// TryGetItemFromPool.
											RemoveItemFromPool(objectItem, false);
										}
									}
								}
							}
						}
						reader.Close();
					}
				}
			}
			catch (Exception ex)
			{
				CYVIVEXKernel.LogException(1100, this, ex);
			}

			// Runs after the reader is disposed, so the connection is no longer busy with this
			// result set.
			PreLoadDataForNewInstances(newInstances);

			return retList;
		}


		/// <summary>
		/// A refresh happens only for outdated objects whose records may be updated. The validity
		/// timestamp is renewed even when the version is unchanged, but the property values are
		/// replaced only when the row's version differs from the object's.
		/// </summary>
		private void UpdateObjectItem(BaseClass objectItem, IDataReader reader, bool outOfDate)
		{
			if (outOfDate && objectItem.RecordUpdateAllowed)
			{
				if (outOfDate)
				{ 
					UpdateItemValidityTimeStamp(objectItem);
				}

				// Only accept the item, if the version number has changed
				if (VersionNbrChanged(objectItem, reader))
				{
					// Writes the row's values into the existing property list and then signals the
					// update on the object.
					InitPropertyValues(objectItem.Properties, ConvertToDBPropertyInfo(reader));
					objectItem.Updated();
				}
			}
		}


		/// <summary>
		/// Each failed precondition raises an assertion and reports no change, so the object is
		/// left as it is.
		/// </summary>
		private bool VersionNbrChanged(BaseClass obj, IDataReader reader)
		{
			if (obj == null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1150,
					this);
				return false;
			}
			
			if (reader == null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1151,
					this);
				return false;
			}

			if (reader.IsClosed)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1152,
					this);
				return false;
			}

			// When the view has no version column the method returns false, and UpdateObjectItem
			// never reloads the values.
			int index = InternalColumnOrdinal(reader, ColumnNameManager.VersionName);
			if (index >= 0)
			{
				int readObjVersion = -1;

				// A NULL version counts as 0. Example: an object with Version 3 and a row version
				// of 4 gives true; Version 0 and a NULL row version give false.
				if (reader.IsDBNull(index))
				{
					readObjVersion = 0;
				}
				else
				{
					readObjVersion = reader.GetInt32(index);
				}
				return (readObjVersion != obj.Version);
			}
			return false;
		}


		/// <summary>
		/// ExceReader and set data to object props.
		/// </summary>
		/// <param name="baseObject">BaseObject</param>
		/// <param name="sqlCommand">sql command</param>
		/// <returns>true if no erros occured</returns>
		protected virtual bool ExecReaderAndReloadObject(BaseClass baseObject, DbCommand sqlCommand)
		{
			// Only the first row is used. With no row, ok stays true and baseObject is left
			// untouched; a null reader or an exception gives false.
			if (SqlProvider==null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1139, this);
				return false;
			}

			bool ok=true;

			try
			{
				using (IDataReader reader = SqlProvider.ExecuteReader(sqlCommand))
				{
					if (reader != null)
					{
						if (reader.Read())
							ok=InitPropertyValues(baseObject.Properties, ConvertToDBPropertyInfo(reader));

						reader.Close();
					}
					else
					{
						ok=false;
					}
				}
			}
			catch (Exception ex)
			{
				CYVIVEXKernel.LogException(1107, this, ex);
				ok=false;
			}
			return ok;
		}


		/// <summary>
		/// Unlike IDataReader.GetOrdinal, this returns -1 for a missing column instead of failing,
		/// so callers can treat the version, meta id and tenant columns as optional.
		/// </summary>
		private int InternalColumnOrdinal(IDataReader reader, string columnName)
		{
			if (reader == null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1125,
					this);
				return -1;
			}
			if (reader.IsClosed)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1126,
					this);
				return -1;
			}

			for (int i = 0; i < reader.FieldCount; i++)
			{
				// The reader's names are upper-cased and then compared exactly, so columnName only
				// matches when the column name manager supplies it in upper case.
				string name = reader.GetName(i).ToUpper();

				if (name.Equals(columnName))
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// The meta id is optional: it stays Guid.Empty when its column is missing or NULL. The id
		/// column is looked up with GetOrdinal, so a view without it ends in the calling method's
		/// exception handler.
		/// </summary>
		protected bool GetIDFromRecord(IDataReader reader, out Guid id, out Guid metaID)
		{
			id = Guid.Empty;
			metaID = Guid.Empty;

			if (reader.IsClosed)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1116,
					this);
				return false;
			}

			int metaIDIndex = InternalColumnOrdinal(reader, ColumnNameManager.MetaIDName);
			if (metaIDIndex >= 0 && !reader.IsDBNull(metaIDIndex))
			{
				metaID = reader.GetGuid(metaIDIndex);
			}

			int idIndex = reader.GetOrdinal(ColumnNameManager.IDName);
			if (idIndex >= 0)
			{
				id = reader.GetGuid(idIndex);
				return true;
			}

			return false;
		}

		public virtual void AddValidTenantUID(Guid tenantUID)
		{
			m_validTenantGuids.Add(tenantUID);
		}

		/// <summary>
		/// A null reader gives false. A row without a tenant column, or with a NULL tenant, is
		/// accepted. Example: a row with tenant T is accepted only after AddValidTenantUID(T) has
		/// been called.
		/// </summary>
		protected virtual bool ValidTenant(IDataReader reader)
		{
			if (reader != null)
			{
				Guid tenantId;

				if (GetTenantIDFromRecord(reader, out tenantId))
				{
					return m_validTenantGuids.Contains(tenantId);
				}
				else
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// tenantId stays Guid.Empty when false is returned.
		/// </summary>
		protected virtual bool GetTenantIDFromRecord(IDataReader reader, out Guid tenantId)
		{
			tenantId = Guid.Empty;

			int tenantIdIndex = InternalColumnOrdinal(reader, ColumnNameManager.TenantName);
			if (tenantIdIndex >= 0 && !reader.IsDBNull(tenantIdIndex))
			{
				tenantId = reader.GetGuid(tenantIdIndex);
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Initializes an dataobject by reading its data from the current record position
		/// </summary>
		protected virtual bool InitializeDataObject(BaseClass objectItem, MetaClass metaClass, IDataReader reader)
		{	
			// Each failed precondition raises an assertion and returns false.
			// ExecReaderAndCreateObjects then drops the object from the pool.
			if (objectItem==null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1114, this);
				return false;
			}

			if (reader==null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1124, this);
				return false;
			}
			
			if (reader.IsClosed)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1115, this);
				return false;
			}
			
			if (metaClass==null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1123, this);
				return false;
			}

			bool valid=false;

			try
			{
				CYVIVEXPropertyList<BaseProperty> propList;
				Guid id;
				int index;

				// A fresh property list comes from the meta class, so an object is initialized
				// from the row alone and never mixes in earlier values.
				propList=metaClass.CreateAllProperties();

				index=reader.GetOrdinal(ColumnNameManager.IDName);
				if (index>=0)
				{
					id=reader.GetGuid(index);

					if (InitPropertyValues(propList, ConvertToDBPropertyInfo(reader)))
					{
						valid=objectItem.Initialize(Environment, id, metaClass, propList);
					}
				}
			}
			catch (Exception ex)
			{
				CYVIVEXKernel.LogException(1101, this, ex);
			}
			return valid;
		}


		/// <summary>
		/// Collects only columns that ColumnNameManager recognizes as property columns. It passes
		/// on the property name and an index parsed from the column name, where a negative index
		/// means the property has no indexed slot. An exception is logged and null is returned,
		/// which InitPropertyValues turns into an assertion and false.
		/// </summary>
		private DBPropertyInfo[] ConvertToDBPropertyInfo(IDataReader reader)
		{
			try
			{
				List<DBPropertyInfo> list = new List<DBPropertyInfo>();

				for (int i = 0; i < reader.FieldCount; i++)
				{
					string propertyName;
					int index;

				  if (ColumnNameManager.IsValidPropertyColumnName(reader.GetName(i), out propertyName, out index))
					{
						list.Add(new DBPropertyInfo(propertyName) {IsDBNull=reader.IsDBNull(i), Value=reader.GetValue(i), Index=index});
					}
				}

				return list.ToArray ( );
			}
			catch (Exception ex)
			{
				CYVIVEXKernel.LogException(1108, this, ex);
				return null;
			}
		}


		/// <summary>
		/// InitPropertyValues
		/// </summary>
		/// <param name="propertyList">PropertyList of Object</param>
		/// <param name="dbPropertyInfo">DBPropertyInfo</param>
		/// <returns>true if no error occurs</returns>
		protected virtual bool InitPropertyValues(CYVIVEXPropertyList<BaseProperty> propertyList, DBPropertyInfo[] dbPropertyInfo)
		{
			// Row entries without a matching property name are ignored. Properties without a
			// matching entry keep their current value.
			if (dbPropertyInfo == null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1140, this);
				return false;
			}

			try
			{
				// ToDictionary throws on two properties with the same name; the handler below then
				// logs the exception and returns false.
				var propSaveList = propertyList.ToDictionary(p => p.Name);

				for (int i = 0; i < dbPropertyInfo.Length; i++)
				{
					BaseProperty prop;

					if (propSaveList.TryGetValue(dbPropertyInfo[i].Name, out prop))
					{
						object propValue = null;

						// DB NULL values are passed on as null.
						if (!dbPropertyInfo[i].IsDBNull)
							propValue = dbPropertyInfo[i].Value;

						// Validation timestamp and validation user columns set property metadata
						// instead of the value. The casts require the column to hold a DateTime or
						// a Guid, or NULL.
						if (dbPropertyInfo[i].ValidationColumn)
						{
							prop.SetValidationTimestamp((DateTime?) propValue);
						}
						else if (dbPropertyInfo[i].ValidationUserColumn)
						{
							prop.SetValidationLogin((Guid?) propValue);
						}
						else
						{
							// Geography values arrive as SqlGeography and are converted to the
							// CYVIVEX geography type before they are stored.
							if (prop.PropertyType == PropertyTypes.ptGeography && propValue != null && propValue is SqlGeography)
							{
								propValue = GeographyConverter.ConvertToCYVIVEXGeography((SqlGeography)propValue);
							}
							
							// Example: an entry with Index 2 sets slot 2 of an indexed property,
							// while Index -1 sets the whole value.
							if (dbPropertyInfo[i].Index < 0)
							{
								prop.InitSetValue(propValue);
							}
							else
							{
								prop.InitSetIndexValue(dbPropertyInfo[i].Index, propValue);
							}
						}
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				CYVIVEXKernel.LogException(1106, this, ex);
				return false;
			}
		}

		/// <summary>
		/// A null class gives false. Otherwise views exist only for concrete, non-combination
		/// classes other than the ATTRIBUTE_OLD_UID class.
		/// </summary>
		internal bool ViewCreationAllowed(MetaClass mClass)
		{
			if (mClass != null)
			{
				// no view shall be created for old uid class objects!
				return mClass.UID != new Guid(ATTRIBUTE_OLD_UID) && mClass.ClassType != MetaClassTypes.mctAbstract && mClass.ClassType != MetaClassTypes.mctCombination;
			}

			return false;
		}

		/// <summary>
		/// Adds drop view commands to a list of commands, including derivate classes
		/// </summary>
		private void AddDropViewCommandsRecursive(MetaClass mClass, List<DbCommand> dropViewCommands)
		{
			// Derived classes are dropped before the class itself. Their views are built on top of
			// the parent's view (see view_ldName in AddCreateViewCommandsRecursive), so this order
			// removes dependent views first. A null list adds nothing.
			if (dropViewCommands != null)
			{
				foreach (MetaClass derivate in mClass.Derivates())
				{
					AddDropViewCommandsRecursive(derivate,  dropViewCommands);
				}

				if (ViewCreationAllowed(mClass))
				{
					string viewName = ViewNameManager.CreateName(mClass);
					string tableName= TableNameManager.CreateName(mClass);
					dropViewCommands.AddRange(SqlProvider.BuildDropViewCommands(mClass, viewName, tableName));
				}
			}
		}


		/// <summary>
		/// This runs in the opposite order to the drop: a class's view is created before those of
		/// its derivates, because each derived view refers to its parent's view. Every class that
		/// gets a view is recorded in compiledMetaClasses.
		/// </summary>
		private void AddCreateViewCommandsRecursive(MetaClass mClass, List<DbCommand> createViewCommands, CYVIVEXClassList<MetaClass> compiledMetaClasses)
		{
			if (createViewCommands != null)
			{
				if (ViewCreationAllowed(mClass))
				{
					string viewName = ViewNameManager.CreateName(mClass);
					string tableName = TableNameManager.CreateName(mClass);

					// View columns are built without the ID and meta id columns.
					var columnCols = CreateColumnDescriptors(mClass, false, false);

					string view_ldName = null;
					Guid? inheritanceUID = null;
					if (mClass.Inheritance != null)
					{
						view_ldName = ViewNameManager.CreateName(mClass.Inheritance);
						inheritanceUID = mClass.Inheritance.UID;
					}

					createViewCommands.AddRange(SqlProvider.BuildViewCommands(mClass, viewName, tableName, view_ldName,
						mClass.UID, inheritanceUID, columnCols.ToArray()));

					compiledMetaClasses.Add(mClass);
				}
	  
				foreach (MetaClass derivate in mClass.Derivates())
				{
					AddCreateViewCommandsRecursive(derivate, createViewCommands, compiledMetaClasses);
				}
			}
		}


		/// <summary>
		/// A null class gives an empty list. The ID column is marked as primary key. The meta id
		/// column is added only when requested and the class has a MetaClass.
		/// </summary>
		private List<DBColumnDescriptor> CreateColumnDescriptors(MetaClass mClass, bool addIDColumn, bool addMetaIDColumn)
		{
			List<DBColumnDescriptor> columnList=new List<DBColumnDescriptor>();

			if (mClass != null)
			{
				if(addIDColumn)
				{
					DBColumnDescriptor idCol = new DBColumnDescriptor(ColumnNameManager.IDName, mClass.UID, DbType.Guid);
					idCol.SetIndexType(DBIndexType.primaryKey);
					idCol.IsPrimary = true;
					columnList.Add(idCol);
				}

				if(addMetaIDColumn && mClass.MetaClass != null)
				{
					// to speed up base class creation, instances are coded with their meta class
					DBColumnDescriptor metaIDCol = new DBColumnDescriptor(ColumnNameManager.MetaIDName, mClass.MetaClass.UID, DbType.Guid);
					metaIDCol.IsPrimary=true;
					columnList.Add(metaIDCol);
				}

				foreach(MetaProperty mProp in mClass.AllMetaProperties)
				{
					IBasePropertyDescriptor[] basePropDescrs;

					if (mProp is SystemMetaProperty)
					{
						// special handling is necessary for system meta properties 
						// based on their properties being dependent on their meta classes
						basePropDescrs=((SystemMetaProperty)mProp).BasePropertyDescriptors(mClass);
					}
					else
					{
						basePropDescrs=mProp.BasePropertyDescriptors();
					}

					for (int i = 0; i < basePropDescrs.Length; i++)
					{
						DBColumnDescriptor colDesc = PropertyToColumnDescriptorConverter.ConvertToColumnDescriptor(basePropDescrs[i]);
						// IsPrimary marks columns of properties declared on this class itself.
						// Example: when B inherits property p from A, p appears in
						// B.AllMetaProperties but not in B.MetaProperties, so its columns get
						// IsPrimary false.
						colDesc.IsPrimary = mClass.MetaProperties.Contains(mProp);

						if(basePropDescrs[i].IndexType != PropertyIndexTypes.None)
						{
							colDesc.SetIndexType(basePropDescrs[i].IndexType);
						}

						columnList.Add(colDesc);
					}
				}
			}

			return columnList;
		}
		#endregion


		#region CYVIVEXKernel implementation

		#region Meta class handling

		/// <summary>
		/// Same as the overload below, with the list of compiled classes discarded.
		/// </summary>
		public virtual bool UpdateViewStructures(MetaClass mClass)
		{
			CYVIVEXClassList<MetaClass> dummy;
			return UpdateViewStructures(mClass, out dummy);
		}
			
		/// <summary>
		/// All drop commands come before all create commands and run in one ExecuteDBCommands call.
		/// On an exception it logs, sets compiledMetaClasses to null and returns false.
		/// </summary>
		public virtual bool UpdateViewStructures(MetaClass mClass, out CYVIVEXClassList<MetaClass> compiledMetaClasses)
		{
			compiledMetaClasses = new CYVIVEXClassList<MetaClass>();

			try
			{
				List<DbCommand> allCommands = new List<DbCommand>();

				List<DbCommand> dropViewCommands = new List<DbCommand>();
				List<DbCommand> createViewCommands = new List<DbCommand>();

				AddDropViewCommandsRecursive(mClass, dropViewCommands);
        
				allCommands.AddRange(dropViewCommands);

				// Views are only created again, if the meta class is not deleted
				if (!mClass.IsDeleted)
				{
					// Deleted meta classes only get their views dropped.
					AddCreateViewCommandsRecursive(mClass, createViewCommands, compiledMetaClasses);
          
					allCommands.AddRange(createViewCommands);
				}

				// The result count is ignored; success here only means no exception was thrown.
				SqlProvider.ExecuteDBCommands(allCommands.ToArray());

				return true;
			}
			catch (Exception ex)
			{
				CYVIVEXKernel.LogException(1110, this, ex);
			}

			compiledMetaClasses = null;
			return false;
		}
		

		/// <summary>
		/// A null class or empty name returns false. Otherwise it returns true even when dropping
		/// failed, because the exception is only logged.
		/// </summary>
		public virtual bool DeleteOldViewStructures(MetaClass mClass, string oldName)
		{
			if (mClass != null && !String.IsNullOrEmpty(oldName))
			{
				string currentName = mClass.Name;
				try
				{
					List<DbCommand> dropViewCommands = new List<DbCommand>();
					// The class is renamed for a moment so the name managers produce the old view
					// and table names.
					mClass.Name = oldName;

					if (ViewCreationAllowed(mClass))
					{
						string viewName = ViewNameManager.CreateName(mClass);
						string tableName = TableNameManager.CreateName(mClass);
						dropViewCommands.AddRange(SqlProvider.BuildDropViewCommands(mClass, viewName, tableName));
					}

					SqlProvider.ExecuteDBCommands(dropViewCommands.ToArray());
 				}
				catch (Exception ex)
				{
					CYVIVEXKernel.LogException(1123, this, ex);
				}
				// The current name is restored after the try/catch, so it comes back whether the
				// drop succeeded or failed.
				mClass.Name = currentName;
				return true;
			}

			return false;
		}


		/// <summary>
		/// Returns false for classes already in live mode and on any exception. Otherwise the
		/// result is whether the class could be saved after being marked as released.
		/// </summary>
		public virtual bool ReleaseMetaClass(MetaClass mClass)
		{
			try
			{
				if (!mClass.ReleasedToLiveMode)
				{
					List<DbCommand> sqlCommands = new List<DbCommand>();

					string metaViewName= ViewNameManager.CreateName(mClass, false);
					string metaTableName = TableNameManager.CreateName(mClass, false);
					string liveDataTableName = TableNameManager.CreateName(mClass, true);

					string metaAttributeViewName = null;

					if (mClass.Inheritance != null)
					{
						metaAttributeViewName = ViewNameManager.CreateName(mClass.Inheritance);
					}

					// The ID column is always included; the meta id column is included only for
					// root classes, matching insert, where only the master class stores the meta
					// id.
					var columns = CreateColumnDescriptors(mClass, true, mClass.Inheritance == null);

					sqlCommands.AddRange(SqlProvider.BuildReleaseDataCommands(mClass, metaViewName, liveDataTableName, 
                                                             																metaTableName, metaAttributeViewName, columns.ToArray()));

					// update the sql queries
					SqlProvider.ExecuteDBCommands(sqlCommands.ToArray());
					// The flag is set only after the commands ran without an exception, so a
					// failed release leaves the class marked as not released.
					mClass.SetReleasedToLiveMode(true);

					mClass.ShallowSave();
					return mClass.IsSaved();
				}
			}
			catch (Exception ex)
			{
				CYVIVEXKernel.LogException(1111, this, ex);
			}
			
			return false;
		}

		/// <summary>
		/// This function moves a meta class released to live mode back out of the live mode
		/// </summary>
		public virtual bool SandboxMetaClass(MetaClass mClass)
		{
			// Returns false unless the database meets V202_PartialLiveMode and the class is
			// released to live mode, and also on any exception.
			try
			{
				if(Environment.CheckMinimumVersionRequirement(CYVIVEXDatabaseVersions.V202_PartialLiveMode) && mClass.ReleasedToLiveMode)
				{
					// this is only possible for live mode meta classes that are in the partial live mode
					// and for instances designed meta classes that can be converted from instancesdesign to livedata mode
					List<DbCommand> sqlCommands = new List<DbCommand>();

					string metaViewName= ViewNameManager.CreateName(mClass, true);
					string liveTableName = TableNameManager.CreateName(mClass, true);
					string instanceTableName = TableNameManager.CreateName(mClass, false);

					var columns = CreateColumnDescriptors(mClass, false, false);

					sqlCommands.AddRange(SqlProvider.BuildSandboxingDataCommands(mClass, metaViewName, instanceTableName, liveTableName, 
						columns.ToArray()));

					foreach (DbCommand cmd in sqlCommands)
					{
						// 600 seconds.
						cmd.CommandTimeout = 600; // set command timeout to 10 minutes to avoid timeouts when doing sandboxing
					}

					// update the sql queries
					SqlProvider.ExecuteDBCommands(sqlCommands.ToArray());
					mClass.SetReleasedToLiveMode(false);
					mClass.ShallowSave();
					return mClass.IsSaved();
				}
			}
			catch (Exception ex)
			{
				CYVIVEXKernel.LogException(1120, this, ex);
			}

			return false;
		}

		/// <summary>
		/// Handles the necessary database updates for adding new languages to the system
		/// </summary>
		public virtual bool AddLanguagesToSystem(CYVIVEXClassList<Language> newLanguages)
		{
			// Null newLanguages returns true without doing anything. A class's views are rebuilt
			// only after all column commands have succeeded. A failing view update sets false, but
			// the loop still continues through the remaining classes.
			bool ok = true;
			if (newLanguages != null)
			{
				List<DbCommand> sqlCommands = new List<DbCommand>();
				MetaClass sysPropMClass = Environment.GetSystemMetaClass(SystemObjects.systemProperty);
				List<MetaClass> metaClassesToUpdate = new List<MetaClass>();
				if (sysPropMClass != null)
				{
					Relationship relMetaClass = Environment.GetSystemRelation(SystemObjects.relationPropertyToClass);
					if (relMetaClass != null)
					{
						// run through all meta properties
						foreach (RelationalObject relObj in sysPropMClass.Instances())
						{
							// Only multi-language properties get new columns per language.
							if (relObj is MetaProperty && ((MetaProperty)relObj).MultiLanguage)
							{
								MetaProperty metaProp = (MetaProperty)relObj;
								IBasePropertyDescriptor[] basePropDescs = metaProp.BasePropertyDescriptors();
								List<DBColumnDescriptor> columnList = new List<DBColumnDescriptor>();

								// get the column descriptions of the new language property info
								foreach (IBasePropertyDescriptor desc in basePropDescs)
								{
									foreach (Language newLanguage in newLanguages)
									{
										// A descriptor belongs to a new language when its Index
										// equals that language's OrderID. Example: a new language
										// with OrderID 3 picks only the descriptors with Index 3.
										if (desc.Index == newLanguage.OrderID)
										{
											columnList.Add(PropertyToColumnDescriptorConverter.ConvertToColumnDescriptor(desc));
										}
									}
								}
								// now find all system named meta classes with the current meta prop as attribute
								foreach (RelationalObject relMClass in metaProp.RelatesFrom(relMetaClass))
								{
									// Only live-mode classes other than the ATTRIBUTE_OLD_UID
									// class get columns. A class is listed once per multi-language
									// property, so its views may be updated several times.
									if (relMClass is MetaClass && relMClass.UID != new Guid(ATTRIBUTE_OLD_UID))
									{
										if (((MetaClass)relMClass).ReleasedToLiveMode)
										{
											// adding new columns to live data table
											string liveDataTableName = TableNameManager.CreateName(((MetaClass)relMClass), true);
											sqlCommands.AddRange(SqlProvider.BuildMaintainColumns((MetaClass)relMClass,liveDataTableName,
											                                               columnList.ToArray()));
											// this meta class must have its views updated afterwards
											metaClassesToUpdate.Add(((MetaClass)relMClass));
										}
									}
								}
							}
						}
					}
				}
				// update database structures
				try
				{
					// A failure here is logged and skips all view updates.
					SqlProvider.ExecuteDBCommands(sqlCommands.ToArray());
				}
				catch (Exception ex)
				{
					ok = false;
					CYVIVEXKernel.LogException(1105, this, ex);
				}
				// update all views, do this afterwards because of possible dependencies!
				if (ok)
				{
					foreach (MetaClass updateClass in metaClassesToUpdate)
					{
						if (!UpdateViewStructures(updateClass))
						{
							ok = false;
							// don't throw any exception, continue to update views of other meta classes
						}
					}
				}
			}
			return ok;
		}

		/// <summary>
		/// This functions provides call back support for database specific maintenance operations.
		/// </summary>
		/// <remarks>  
		/// This function must be enhanced, if other maintenance operations are implemented.
		/// </remarks> 
		/// <param name="type">Enumeration type to select the action to be performed.</param>
		/// <returns> True, if the function returns with success, otherwise false.</returns>
		public virtual bool ExecuteDatabaseMaintenance(DatabaseMaintenanceType type)
		{
			// Each case hands its work to the maintenance manager and returns its result.
			// dbmDeleteLiveModeClasses returns true at once. dbmNotValid and any value not listed
			// return false.
			switch (type)
			{
				case DatabaseMaintenanceType.dbmNotValid:
					break;

				case DatabaseMaintenanceType.dbmLanguageFix:
					return DBMaintenanceManager.ExecuteLanguageFix();

				case DatabaseMaintenanceType.dbmDeleteLiveModeClasses:
					return true;

				case DatabaseMaintenanceType.dbmCleanupDatabase:
					return DBMaintenanceManager.PerformDatabaseCleanup();

				case DatabaseMaintenanceType.dbmTransferContentProperties:
					return DBMaintenanceManager.TransferContentPropertiesToAttributes();

				case DatabaseMaintenanceType.dbmTransferProxyProperties:
					return DBMaintenanceManager.TransferProxyPropertiesToAttributes();

				case DatabaseMaintenanceType.dbmRemoveDeletedRecords:
					return DBMaintenanceManager.RemoveDeletedRecords();
            
				case DatabaseMaintenanceType.dbmRecreateDBIndices:
					return DBMaintenanceManager.RecreateDBIndices();
			}

			return false;
		}
		#endregion

		/// <summary>
		/// Created on first use through the overridable CreateMaintenanceManagerInstance and then
		/// reused.
		/// </summary>
		protected virtual IDbMaintenanceManager_V262 DBMaintenanceManager
		{
			get
			{
				if (m_DBMaintenanceManager==null)
				{
					m_DBMaintenanceManager=CreateMaintenanceManagerInstance();
				}

				return m_DBMaintenanceManager;
			}
		}
        
		/// <summary>
		/// The default manager receives this factory.
		/// </summary>
		protected virtual IDbMaintenanceManager_V262 CreateMaintenanceManagerInstance()
		{
			return new DBMaintenanceManager(this);
		}



		/// <summary>
		/// Overridable so a derived factory can supply its own converter; the property below caches
		/// the first instance.
		/// </summary>
		protected virtual IPropertyToColumnDescriptorConverter CreateNewPropDescriptorConverter()
		{
			return new PropertyToColumnDescriptorConverter(this);
		}
		protected IPropertyToColumnDescriptorConverter PropertyToColumnDescriptorConverter
		{
			get
			{
				if (m_propConverter == null)
				{
					m_propConverter = CreateNewPropDescriptorConverter();
				}

				return m_propConverter;
			}
		}

		protected virtual IPropertyToColumnDescriptorConverter CreateNewQueryPropDescrConverter()
		{
			return new QueryPropertyToColumnDescriptorConverter(this);
		}
		protected IPropertyToColumnDescriptorConverter QueryPropertyToColumnDescriptorConverter
		{
			get
			{
				if (m_queryPropConverter == null)
				{
					m_queryPropConverter = CreateNewQueryPropDescrConverter();
				}

				return m_queryPropConverter;
			}
		}

		/// <summary>
		/// One property can yield several descriptors, for example one for each index slot, and all
		/// of them are flattened into a single list.
		/// </summary>
		protected virtual List<IBasePropertyDescriptor> ColumnDescriptors(IEnumerable<BaseProperty> properties)
		{
			List<IBasePropertyDescriptor> result = new List<IBasePropertyDescriptor>();
			foreach (BaseProperty baseProp in properties)
			{
				result.AddRange(baseProp.BasePropertyDescriptors());
			}
			return result;
		}

		/// <summary>
		/// Each failed precondition raises an assertion and returns null.
		/// </summary>
		private CYVIVEXPropertyList<BaseProperty> PropertiesByMetaClass(BaseClass dataObject, MetaClass mClass, 
			bool onlyUnsavedProperties, bool forceAllProperties)
		{
			if (dataObject == null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1129, this);
				return null;
			}
			
			if (mClass==null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1130, this);
				return null;
			}
			
			CYVIVEXPropertyList<BaseProperty> result = new CYVIVEXPropertyList<BaseProperty>();

			CYVIVEXClassList<MetaProperty> metaPropertyList = null;
			// Each level of an inheritance chain stores only its own properties. Root classes, or
			// a forced call, take every property. Example: for B inheriting A, the B level gets
			// B's own properties and the A level, as root, gets all of A's.
			if (forceAllProperties || mClass.Inheritance == null)
			{ //select all properies
				metaPropertyList = mClass.AllMetaProperties;
			}
			else
			{ //select only uniqe.
				metaPropertyList = mClass.MetaProperties;
			}


			foreach (MetaProperty metaProp in metaPropertyList)
			{
				BaseProperty objProp = null;

				if (dataObject.TryGetProperty(metaProp.Name, out objProp))
				{
					// With onlyUnsavedProperties, saved properties are skipped, except signature
					// properties, which are always included. Meta properties the object does not
					// have are skipped.
					bool setProp = !onlyUnsavedProperties || !objProp.IsSaved();

					// Force saving of security signatures to support a possible change
					// of the security card and the gpu aid.
					setProp |= objProp.IsSignature;

					if (setProp)
					{
						result.Add(objProp);
					}
				}
			}

			return result;
		}

	
		/// <summary>
		/// Each failed precondition raises an assertion and returns null. An exception inside the
		/// loop is logged, and the commands collected so far are still returned.
		/// </summary>
		protected virtual DbCommand[] BuildInsertCommandStatements(BaseClass dataObject)
		{
			if (dataObject == null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1127, this);
				return null;
			}

			if (dataObject.MetaClass == null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1128, this);
				return null;
			}
			
			List<DbCommand> commands = new List<DbCommand>();
			try
			{
				// Walks from the object's own class to the root, building one table insert for
				// each level.
				for (MetaClass mClass = dataObject.MetaClass; mClass != null; mClass = mClass.Inheritance)
				{
					var props= PropertiesByMetaClass(dataObject, mClass, true, false);
					var colDescriptors = ColumnDescriptors(props);

					// meta id ist only required for the master class
					Guid? metaID = null;
					// Only the root level receives the meta id, so a base-class read can learn the
					// concrete class from the root table.
					if(mClass.Inheritance == null)
					{
						metaID = dataObject.MetaClass.UID;
					} 

					var columnCols = PropertyToColumnDescriptorConverter.ConvertToColumnDescriptors(colDescriptors);
					commands.AddRange(SqlProvider.BuildInsertCommands(mClass, TableNameManager.CreateName(mClass, true),
						dataObject.UID, metaID, columnCols.ToArray()));

					// From database version V2_2_1 on, only columns carrying a ChangeLogTS value
					// are logged.
					if(Environment.CheckMinimumVersionRequirement(CYVIVEXDatabaseVersions.V2_2_1))
					{
						// log all changed values
						List<DBColumnDescriptor> changeLogCols = new List<DBColumnDescriptor>();
						foreach(var col in columnCols)
						{
							if (col.ChangeLogTS.HasValue)
							{
								changeLogCols.Add(col);
							}
						}
						if (changeLogCols.Count > 0)
						{
							// A fixed fallback session id, replaced by the current session's id
							// when one exists.
							Guid sessionUID = new Guid("422caaf6-5ea6-4d1c-823a-139f94c8cde7");
							if (Environment.CurrentSession() != null)
								sessionUID = Environment.CurrentSession().UID;
							commands.AddRange(SqlProvider.BuildLogValueChangeCommands(dataObject.UID,dataObject.Version,
								sessionUID,DateTime.Now, changeLogCols.ToArray()));
						}
					}
				}
			} 
			catch (Exception ex)
			{
				CYVIVEXKernel.LogException(1103, this, ex);
			}

			// insert commands in correct order
			commands.Reverse();
			// Example for C inheriting B inheriting A, with log commands on C and A: collected [C
			// insert, C log, B insert, A insert, A log], returned [A log, A insert, B insert, C
			// log, C insert].
			return commands.ToArray();
		}


		/// <summary>
		/// This method builds the delete statements for the dataobject, which are its update statements
		/// </summary>
		/// <param name="dataObject">dataObject BaseClass</param>
		/// <returns>the update statements of all class levels</returns>
		protected virtual DbCommand[] BuildDeleteRecordStatements(BaseClass dataObject)
		{
			// A delete is stored through the same per-level update commands, so it writes whatever
			// unsaved changes the object carries.
			return BuildUpdateRecordStatements (dataObject);
		}

		/// <summary>
		/// Each failed precondition raises an assertion and returns null. An exception is logged,
		/// and the commands built so far are returned reversed, as in BuildInsertCommandStatements.
		/// </summary>
		protected virtual DbCommand[] BuildUpdateRecordStatements(BaseClass dataObject)
		{
			if (dataObject == null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1133, this);
				return null;
			}
			if (dataObject.MetaClass==null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1134, this);
				return null;
			}

			List<DbCommand> commands = new List<DbCommand>();

			// Fallback session id, used when the object has no UpdateSession.
			Guid sessionUID=new Guid("422caaf6-5ea6-4d1c-823a-139f94c8cde7");

			try
			{
				for (MetaClass mClass=dataObject.MetaClass; mClass != null; mClass=mClass.Inheritance)
				{

					if (dataObject.UpdateSession!=null)
					{
						sessionUID=dataObject.UpdateSession.UID;
					}

					CYVIVEXPropertyList<BaseProperty> props = PropertiesByMetaClass (dataObject,
						mClass, true, false);

					var columnCols = PropertyToColumnDescriptorConverter.ConvertToColumnDescriptors(ColumnDescriptors (props));

					commands.AddRange(SqlProvider.BuildUpdateCommands(mClass, TableNameManager.CreateName (mClass, true), 
						dataObject.UID, columnCols.ToArray ()));

					if(Environment.CheckMinimumVersionRequirement(CYVIVEXDatabaseVersions.V2_2_1))
					{
						// Unlike insert, update logs every updated column, not only those with a
						// ChangeLogTS value.
						commands.AddRange(SqlProvider.BuildLogValueChangeCommands(dataObject.UID, dataObject.Version, 
							sessionUID, DateTime.Now, columnCols.ToArray()));
					}
				}				

			}
			catch (Exception exp)
			{
				CYVIVEXKernel.LogException(1103, this, exp);
			}

			commands.Reverse ( );
			return commands.ToArray();
		}


		/// <summary>
		/// The classic generation writes without comparing versions, so it reports no record as
		/// conflicting.
		/// </summary>
		public virtual bool UpdateRecords(IUpdateRecordItem[] records, out CYVIVEXClassList<BaseClass> conflictedItems)
		{
			// The conflict list is always empty.
			conflictedItems = new CYVIVEXClassList<BaseClass>();
			return UpdateRecords(records);
		}

		/// <summary>
		/// Null records raise an assertion. Items with a null DataObject are skipped. All commands
		/// run in a single ExecuteDBCommands call, and the result is true only when it reports more
		/// than zero.
		/// </summary>
		public virtual bool UpdateRecords(IUpdateRecordItem[] records)
		{
			if (records == null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1127, this);
				return false;
			}

			try
			{
				List<DbCommand> commands=new List<DbCommand>();

				foreach (IUpdateRecordItem item in records)
				{
          if (item.DataObject != null)
					{
						// A Select or Batch item anywhere in the array returns false before any
						// command is executed.
						switch (item.DatabaseActionType)
						{
							case StatementType.Select:
							case StatementType.Batch:
								return false;
							case StatementType.Delete:
								commands.AddRange(BuildDeleteRecordStatements(item.DataObject));
								break;
							case StatementType.Insert:
								commands.AddRange(BuildInsertCommandStatements(item.DataObject));
								break;
							case StatementType.Update:
								commands.AddRange(BuildUpdateRecordStatements(item.DataObject));
								break;
						}
					}
				}

				if (commands.Count > 0)
				{
					// With no commands collected, for example an empty array, the method returns
					// false.
					return SqlProvider.ExecuteDBCommands(commands.ToArray()) > 0;
				}
			} 
			catch (Exception ex)
			{
				CYVIVEXKernel.LogException(1104, this, ex);
			}
			return false;
		}

		/// <summary>
		/// Each failed precondition raises an assertion and returns false. The object is reloaded
		/// from its meta class's view, filtered by the current delete level and its id. When no row
		/// is found, it returns false and the unsaved values are not set again.
		/// </summary>
		public virtual bool ReloadRecord(BaseClass dataObject, bool preserveChanges = false)
		{
			if (dataObject == null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1120, this);
				return false;
			}

			if (dataObject.MetaClass==null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1121, this);
				return false;
			}

			bool ok=false;
			// The id column is named here with the literal "ID" instead of
			// ColumnNameManager.IDName.
			var cols = new DBColumnDescriptor[]
				{
					GetDeleteInfoColumnDescriptor(),
					new DBColumnDescriptor("ID", dataObject.UID, DbType.Guid)
				};

			// With preserveChanges the unsaved values are taken before the reload and set again on the
			// reloaded object, as ConvertToValidContent carries them over.
			var unsavedValues = new List<KeyValuePair<string, object>>();
			if (preserveChanges)
			{
				foreach (BaseProperty property in dataObject.Properties.UnsavedProperties())
					unsavedValues.Add(new KeyValuePair<string, object>(property.Name, property.GetValue()));
			}

			SQLStatement select=SQLStatement.CreateSelectStatement(ViewNameManager.CreateName(dataObject.MetaClass),
				null, SQLStatement.CreateWherePart(cols), null);	

			DbCommand command=SqlProvider.BuildSelectCommand(select, cols);
	      
			using (IDataReader reader=SqlProvider.ExecuteReader(command))
			{
				// InitializeDataObject fills the object with a freshly created property list from
				// the row.
				if (reader.Read())
					ok=InitializeDataObject(dataObject, dataObject.MetaClass, reader);

				reader.Close();
			}

			// The saved values are set again only after a successful reload; TrySetValue is called
			// once per captured property.
			if (ok)
			{
				foreach (KeyValuePair<string, object> unsaved in unsavedValues)
					dataObject.TrySetValue(unsaved.Key, unsaved.Value);
			}
			
			return ok;
		}

		/// <summary>
		/// Null metaClass or an empty id raises an assertion and returns null.
		/// </summary>
		public virtual BaseClass GetBaseObject(MetaClass metaClass, Guid id)
		{
			if (metaClass == null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1110, this);
				return null;
			}
			
			if (id == Guid.Empty)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1119, this);
				return null;
			}

			// A pooled object is returned directly unless it is outdated and its record may be
			// updated. In that case it is read again, which refreshes it through
			// ExecReaderAndCreateObjects.
			BaseClass obj = null;
			bool outOfDate = false;

			// if the data object is already initialized, it does not need to be read again
			if (TryGetItemFromPool(id, out obj, out outOfDate))
			{
				// Do not prolong the validity of outdated items
				if (!outOfDate || !obj.RecordUpdateAllowed)
				{
					return obj;
				}
			}

			// The result is used only when exactly one object comes back; no rows, or a deleted or
			// foreign-tenant record, give null.
			CYVIVEXClassList<BaseClass> list= ReadRecords(metaClass, new Guid[] { id });

			if (list != null && list.Count == 1)
				return list[0];

			return null;
		}


		/// <summary>
		/// Null metaClass or ids raises an assertion and returns null.
		/// </summary>
		public virtual CYVIVEXClassList<BaseClass> GetBaseObjects(MetaClass metaClass, Guid[] ids)
		{
			if (metaClass == null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1110, this);
				return null;
			}
			
			if (ids == null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1119, this);
				return null;
			}

			CYVIVEXClassList<BaseClass> retList = new CYVIVEXClassList<BaseClass>();
			// Ids that cannot be served from the pool are collected and read in one ReadRecords
			// call. The result lists pooled objects first, so it does not follow the order of ids,
			// and ids without a readable record are simply missing.
			List<Guid> newIDs = new List<Guid>();

			// separate already read objects
			foreach(Guid id in ids)
			{
				bool found = false;
				BaseClass obj= null;
				bool outOfDate = false;

				// check if item has been already read
				if (TryGetItemFromPool(id, out obj, out outOfDate ))
				{
					// Do not prolong the validity of outdated items
					if (!outOfDate || !obj.RecordUpdateAllowed)
					{
						retList.Add(obj);
						found = true;				
					}
				}

				if (!found)
				{
					newIDs.Add(id);
				}
			}

			if (newIDs.Count > 0)
			{
				CYVIVEXClassList<BaseClass> factObjects = ReadRecords(metaClass, newIDs.ToArray());
				if(factObjects != null)
				{
					retList.AddRange(factObjects);
				}
			}

			return retList;
		}


		/// <summary>
		/// Null metaClass raises an assertion and returns null. Otherwise all records of the class
		/// with that name are read and converted to content objects.
		/// </summary>
		public virtual CYVIVEXClassList<ContentClass> GetContentObjects(MetaClass metaClass, string name)
		{
			if (metaClass == null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1154, this);
				return null;
			}
			return ReadRecords(metaClass, null, name).ConvertToContents();
		}

		/// <summary>
		/// Queries the database to create objects for selected ids.
		/// </summary>
		/// <param name="uids">The array of selected object ids containing their database ids.</param>
		/// <param name="name">The object name.</param>
		/// <returns>CYVIVEX class list including base class objects.</returns>
		protected virtual CYVIVEXClassList<BaseClass> ReadRecords(MetaClass metaClass, Guid[] uids = null, string name = null)
		{
			// the in struct can only handle a limited number of elements, so the ids are read in slices
			if (uids != null && uids.Length > 0)
			{
				// Example: 1200 ids give slices of 500, 500 and 200, hence three queries, whose
				// results are merged with AddRangeUnique. Null or empty uids read every record of
				// the class without an id filter.
				CYVIVEXClassList<BaseClass> list = new CYVIVEXClassList<BaseClass>();
				foreach (string[] objectIDs in SplitArray(ToStringArray(uids), MAX_WHERE_IN_SET_LENGTH))
				{
					list.AddRangeUnique(InternalReadRecords( metaClass, objectIDs, name));
				}
				return list;

			}
			else
			{
				return InternalReadRecords(metaClass, null, name);
			}
		}



		/// <summary>
		/// Reads the records of the meta class, optionally restricted to ids and name
		/// </summary>
		/// <param name="uids">The array of uids must not be greater than 500!!</param>
		private CYVIVEXClassList<BaseClass> InternalReadRecords(MetaClass metaClass, string[] uids = null, string name = null)
		{
			// Null metaClass raises an assertion and returns null.
			if (metaClass==null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 1155, this);
				return null;
			}

			// Every read filters on the current delete level. When GetDeleteInfoColumnDescriptor
			// returns null, the array holds a null entry.
			DBColumnDescriptor[] cols =
				{
					GetDeleteInfoColumnDescriptor()
				};

			SQLStatement[] wherePartList = null;

			// uids must hold at most MAX_WHERE_IN_SET_LENGTH entries, which ReadRecords ensures by
			// slicing.
			if (uids!= null && uids.Length > 0)
			{
				SqlSet set=new SqlSet();
				set.InitWithStringArray(uids);
				wherePartList = new SQLStatement[] { new SQLInStruct(ColumnNameManager.IDName, set) };
			}

			// The name filter is an extra equality column on ColumnNameManager.NameName.
			if (name != null)
			{
				List<DBColumnDescriptor> colList = new List<DBColumnDescriptor>(cols);
				colList.Add(new DBColumnDescriptor(ColumnNameManager.NameName, name, DbType.String));
				cols = colList.ToArray();
			}

			SQLStatement select=SQLStatement.CreateSelectStatement(ViewNameManager.CreateName(metaClass),
				null, SQLStatement.CreateWherePart(cols, wherePartList), null);	

			DbCommand command=SqlProvider.BuildSelectCommand(select, cols);

			return ExecReaderAndCreateObjects(metaClass, command);
		}

		/// <summary>
		/// A null array gives no slices. sliceLength must be greater than zero, because a size of
		/// zero would never advance offset.
		/// </summary>
		protected static IEnumerable<T[]> SplitArray<T>(T[] array, int sliceLength)
		{
			List<T[]> retVal = new List<T[]>();

			int offset = 0;

			if (array != null)
			{
				while (offset < array.Length)
				{
					T[] arraySlice = null;

					int sliceSize;

					// Full slices are taken while more than sliceLength elements remain, and the
					// rest forms the last slice. Example: 7 elements with sliceLength 3 give
					// slices of 3, 3 and 1.
					if (array.Length - offset > sliceLength)
					{
						sliceSize = sliceLength;
					}
					else
					{
						sliceSize = array.Length - offset;
					}

					arraySlice = new T[sliceSize];

					Array.Copy(array, offset, arraySlice, 0, sliceSize);

					retVal.Add(arraySlice);

					offset += sliceSize;
				}
			}

			return retVal.ToArray();
		}


		/// <summary>
		/// Uses each item's ID string.
		/// </summary>
		protected static string[] ToStringArray(IEnumerable<BaseClass> items)
		{
			List<string> strArray = new List<string>();
			foreach (BaseClass item in items)
			{
				strArray.Add(item.ID);
			}
			return strArray.ToArray();
		}

		/// <summary>
		/// Guid.ToString() gives the hyphenated 36-character form used in the IN set.
		/// </summary>
		protected static string[] ToStringArray(IEnumerable<Guid> items)
		{
			List<string> strArray = new List<string>();
			foreach (Guid uid in items)
			{
				strArray.Add(uid.ToString());
			}
			return strArray.ToArray();
		}
		#endregion
	}
}
