/*
 * Adapts the SQL database schema to changed meta classes and meta properties. Initialize wires the
 * collaborators, registers one executor per adaption step type and creates the system tables.
 * Initialize must run first, because DataProvider, the planner and the other collaborators stay
 * null until then. AdaptDatabase runs the pipeline inside a transaction: it collects every
 * affected class and property, converts them into entity and property definitions, compares them
 * with what the database stores, asks the planner for ordered steps, and hands each step to its
 * executor. Entity ids queued through InvalidateBaseClassDAO are flushed from the provider's cache
 * after each successful adaption.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Data.SqlClient;
using System.Transactions;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using Microsoft.SqlServer.Types;
using CYVIVEX.Data.DynamicLiveMode.Analysis;
using CYVIVEX.Data.DynamicLiveMode.Analysis.DTO;
using CYVIVEX.Data.DynamicLiveMode.DAO;
using CYVIVEX.Data.DynamicLiveMode.ModelAdaption.Executors;
using CYVIVEX.Data.DynamicLiveMode.Planning;
using CYVIVEX.Data.DynamicLiveMode.Planning.DTO;
using CYVIVEX.Data.SQLServer;
using CYVIVEX.Interface;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.DynamicLiveMode.ModelAdaption
{
  public class DatabaseAdaptionManager
  {
    #region fields

    private CYVIVEXEnvironment _environment;
    /// <summary>
    /// Maps each adaption step type to the executor that handles it; Dictionary.Add throws on a
    /// duplicate key, so no two registered executors may report the same step type.
    /// </summary>
    private Dictionary<Type, AdaptionExecutor> _adaptionExecutors = new Dictionary<Type, AdaptionExecutor>();
    /// <summary>
    /// Entity definition ids whose temporary data is invalidated once the next AdaptDatabase call
    /// returns; AddEntityIdToInvalidate keeps the list free of duplicates.
    /// </summary>
    private List<Guid> m_entitiesToInvalidate = new List<Guid>();

    #endregion // fields

    #region ctor

    /// <summary>
    /// Only stores its arguments; every other collaborator is built later in Initialize.
    /// </summary>
    public DatabaseAdaptionManager(CYVIVEXEnvironment environment, DynamicLiveModeProvider dlmProvider)
    {
      this.DynamicLiveModeProvider = dlmProvider;
      _environment = environment;
    }

    #endregion // ctor

    #region properties

    public SQLDataProvider DataProvider { get; protected set; }

    public DynamicLiveModeProvider DynamicLiveModeProvider { get; protected set; }

    public DatabaseAdaptionPlanner AdaptionPlanner { get; protected set; }

    public DifferenceAnalyst DifferenceAnalyst { get; protected set; }

    public ModelProvider ModelProvider { get; protected set; }

    public ITableManipulator TableManipulator { get; protected set; }
    
    /// <summary>
    /// These DAO properties read through to the provider on each access rather than caching their
    /// own reference.
    /// </summary>
    public IEntityDefinitionDAO EntityDefinitionDAO { get { return DynamicLiveModeProvider.EntityDefinitionDAO; } }

    public IEntity2PropertyAssignmentDAO Entity2PropertyAssignmentDAO { get { return DynamicLiveModeProvider.Entity2PropertyAssignmentDAO; } }

    public IPropertyDefinitionDAO PropertyDefinitionDAO { get { return DynamicLiveModeProvider.PropertyDefinitionDAO; } }

    public IChangeLogDAO ChangeLogDAO { get { return DynamicLiveModeProvider.ChangeLogDAO; } }

    #endregion // properties

    #region methods

    public void Initialize()
    {
      // The as-cast yields null when the factory's provider is not a SQLDataProvider.
      DataProvider = _environment.CYVIVEXDataFactory().DataProvider as SQLDataProvider;
      TableManipulator = new TableManipulator(_environment);
      DifferenceAnalyst = new DifferenceAnalyst();
      ModelProvider = new ModelProvider(this);
      AdaptionPlanner = new DatabaseAdaptionPlanner(DynamicLiveModeProvider);
      // Each type is instantiated with this manager and stored under the step type it reports, so
      // lookup later goes by step type and not by this array's order.
      new Type[] { 
        typeof(AddPropertyDefinitionExecutor), 
        typeof(ModifyPropertyDefinitionExecutor), 
        typeof(ModifyPropertyAssignmentExecutor), 
        typeof(ModifyColumnExecutor),

        typeof(AddEntityDefinitionExecutor), 
        typeof(AddPropertyAssignmentExecutor), 
        typeof(DeactivateEntityDefinitionExecutor), 
        typeof(DeactivatePropertyDefinitionExecutor), 
        typeof(DeactivatePropertyAssignmentExecutor),
        typeof(ModifyEntityDefinitionExecutor), 
        typeof(CreateIndexExecutor), 
        typeof(DropIndexExecutor),

        typeof(DropViewExecutor),
        typeof(CreateViewExecutor),
        typeof(UpdateViewExecutor),

        typeof(CreateSqlTypeExecutor)
      }
      .ForEach(RegisterExecutor);
      // Runs last because it needs both DataProvider and TableManipulator assigned above.
      CreateSystemTablesIfNecessary();
    }

    protected void RegisterExecutor(Type executorType)
    {
      // The executor type needs a public constructor taking one argument that accepts this
      // manager; a type that is not an AdaptionExecutor gives null here, and the next line then
      // throws.
      var executor = Activator.CreateInstance(executorType, new object[] { this }) as AdaptionExecutor;
      _adaptionExecutors.Add(executor.GetProcessibleStepType(), executor);
    }

    /// <summary>
    /// Returns false after logging when creation fails, instead of throwing like AdaptDatabase
    /// does.
    /// </summary>
    protected bool CreateSystemTablesIfNecessary()
    {
      Guid connId = Guid.NewGuid();
      SqlConnection connection = DataProvider.GetConnection(connId);
      // Required joins an ambient transaction if one exists, and a TimeSpan.Zero timeout means the
      // scope never times out.
      TransactionScope transactionScope = new TransactionScope(
        TransactionScopeOption.Required,
        TimeSpan.Zero);
      try
      {
        // The connection was obtained before the scope existed, so it has to be enlisted in the
        // ambient transaction explicitly.
        connection.EnlistTransaction(System.Transactions.Transaction.Current);
        TableManipulator.CreateSystemTablesIfNecessary(connection);
        transactionScope.Complete();
        return true;
      }
      catch (Exception ex)
      {
        CYVIVEXKernel.LogException(-1, this, ex);
        System.Transactions.Transaction.Current.Rollback(ex);        
      }
      finally
      {
        // Disposing without Complete having run ends the scope without committing; the connection
        // is released only afterwards.
        transactionScope.Dispose();        
        DataProvider.ReleaseConnection(connId);
      }
      return false;
    }

    /// <summary>
    /// Nothing is invalidated here; the id is only queued until InvalidateCache runs at the end of
    /// AdaptDatabase.
    /// </summary>
    public void InvalidateBaseClassDAO(Guid entityDefinitionId)
    {
      AddEntityIdToInvalidate(entityDefinitionId);
    }

    public void RemoveBaseClassDAO(Guid entityDefinitionId)
    {
      DynamicLiveModeProvider.RemoveBaseClassDAO(entityDefinitionId);
    }

    /// <summary>
    /// Adapts the Database-Model so it supports all the given metadefinitions
    /// </summary>
    /// <param name="changedMetaDefinitions">a enumerable of changed metadefinitions such as metaclasses and metaproperties</param>
    /// <param name="connection">an optional open sqlconnection to be used</param>
    public bool AdaptDatabase(IEnumerable<BaseClass> changedMetaDefinitions, SqlConnection connection = null)
    {
      bool result = false;
      if (connection == null)
      {
        Guid connId = Guid.NewGuid();
        SqlConnection con = DataProvider.GetConnection(connId);
        using (TransactionScope transactionScope = new TransactionScope(
          TransactionScopeOption.Required,
          TimeSpan.Zero))
        {
          try
          {
            con.EnlistTransaction(System.Transactions.Transaction.Current);
            InternalAdaptDatabase(changedMetaDefinitions, con);
            transactionScope.Complete();
            result = true;
          }
          catch (Exception ex)
          {
            System.Transactions.Transaction.Current.Rollback(ex);
            CYVIVEXKernel.LogException(-1, this, ex);
            throw ex;
          }
          finally
          {
            // Runs inside the using block, so the connection goes back to the provider before the
            // scope is disposed.
            DataProvider.ReleaseConnection(connId);
          }
        }        
      }
      else
      {
        InternalAdaptDatabase(changedMetaDefinitions, connection);
        result = true;
      }
      // Reached only when no exception escaped, so after a failure the queued ids remain for the
      // next call.
      InvalidateCache();
      return result;
    }

    public void AddEntityIdToInvalidate(Guid id)
    {
      if (!m_entitiesToInvalidate.Contains(id))
      {
        m_entitiesToInvalidate.Add(id);
      }
    }

    protected void InvalidateCache()
    {
      // If an invalidation throws, Clear is never reached and the whole list is retried next time.
      foreach (Guid id in m_entitiesToInvalidate)
      {
        DynamicLiveModeProvider.InvalidateTemporaryDataForMetaClass(id);
      }
      m_entitiesToInvalidate.Clear();
    }

    /// <summary>
    /// Builds the closure of definitions to adapt: the given classes (except system objects), the
    /// class owners of relation data, saved classes using the given properties, all properties of
    /// those classes, virtual proxy properties, and saved proxies. The steps that reach beyond the
    /// input are skipped while the environment is initializing. Union removes duplicates by default
    /// equality, so two distinct objects with the same UID make ToDictionary throw.
    /// </summary>
    protected void ExtractMetaClassesAndMetaProperties(IEnumerable<BaseClass> metaDefinitions, out Dictionary<Guid, MetaClass> metaClasses, out Dictionary<Guid, MetaProperty> metaProperties)
    {
      IEnumerable<MetaClass> classes = metaDefinitions.Where(bc => bc is MetaClass && ((MetaClass)bc).ClassType != MetaClassTypes.SystemObject).Cast<MetaClass>();
      IEnumerable<MetaProperty> properties = metaDefinitions.Where(bc => bc is MetaProperty).Cast<MetaProperty>();
      classes = classes.Union(
        metaDefinitions.Where(
          bc => bc is RelationData && ((RelationData)bc).Owner is MetaClass
        )
        .Select(bc =>
        (
          (RelationData)bc).Owner as MetaClass
        )
      );

      if (!DynamicLiveModeProvider.Environment.IsInitializing())
      {
        classes = classes.Union(properties.SelectMany(mp => mp.UsedByMetaClasses(true)).Where(mc => mc.IsSaved()));
      }

      // The classes sequence is captured here, so proxies added to classes further down contribute
      // no properties of their own.
      properties = properties.Union(classes.SelectMany(mc => mc.MetaProperties));
      IEnumerable<MetaProxyProperty> metaProxyProperties = properties.Where(mp => mp is MetaProxyProperty).Cast<MetaProxyProperty>();
      properties = properties.Union(
          metaProxyProperties.SelectMany(mpxp => mpxp.CreateVirtualProxyMetaProperties(false))
        );

      if (!DynamicLiveModeProvider.Environment.IsInitializing())
      {
        classes = classes.Union(
          metaProxyProperties.SelectMany(mpxp => {
            var relation = mpxp.Environment?.GetSystemRelation(SystemObjects.MetaProxyPropertyToProxyTargetCLass);
            return mpxp.RelatesFrom(relation).OfType<MetaProxy>().Where(mpx => mpx.IsSaved());
          }));
      }


      metaProperties = properties.ToDictionary(mp => mp.UID, mp => mp);
      metaClasses = classes.ToDictionary(mc => mc.UID, mc => mc);
    }


    protected void InternalAdaptDatabase(IEnumerable<BaseClass> metaDefinitions, SqlConnection connection = null)
    {
      Dictionary<Guid, MetaClass> metaClasses = null;
      Dictionary<Guid, MetaProperty> metaProperties = null;
      ExtractMetaClassesAndMetaProperties(metaDefinitions, out metaClasses, out metaProperties);

      // The UIDs of every collected class and property are passed on, so stored definitions are
      // loaded for exactly the set the analyst compares against.
      var changedMetaDefinitions = ConvertToDifferentiables(metaClasses.Values, metaProperties.Values);
      var existingEntityIds = new List<Guid>(metaClasses.Keys);
      var existingPropertyIds = new List<Guid>(metaProperties.Keys);
      var existingDefinitions = ModelProvider.GetEntityAndPropertyDefinitions(existingEntityIds, existingPropertyIds, connection);


      // 2. Analysiere Differenzen
      DifferenceAnalysisResult analysis = DifferenceAnalyst.GetDifferences(changedMetaDefinitions, existingDefinitions);

      // 3. Plane jeden Anpassungsschritt und prüfe dagegen den Realbestand/Verfügbarkeit. Anschließend entwickle die richtige execution order für die AOs. Behalte eine globale Liste bei, um doppelte Execution zu vermeiden.
      DatabaseAdaptionPlan plan = AdaptionPlanner.GetAdaptionPlan(analysis, connection);

      // 4. Führe die Anpassung durch       
      Execute(plan, connection);   
    }
    /// <summary>
    /// Converts a list of BaseClass objects to a list of idifferentiable objects
    /// </summary>
    /// <param name="changedMetaClasses"></param>
    /// <param name="changedMetaProperties"></param>
    protected IEnumerable<IDifferentiable> ConvertToDifferentiables(IEnumerable<MetaClass> changedMetaClasses, IEnumerable<MetaProperty> changedMetaProperties)
    {
      // HashSet drops entries that compare equal as IDifferentiable.
      ICollection<IDifferentiable> result = new HashSet<IDifferentiable>();
      // Shared cache so that each property definition is built once, whether reached directly or
      // through a class.
      Dictionary<Guid, PropertyDefinition> propertyDefinitions = new Dictionary<Guid, PropertyDefinition>();

      // METAPROPERTIES
      foreach (var metaProperty in changedMetaProperties)
      {
        // The return value is ignored; this call only fills the cache.
        GetPropertyDefinition(ref propertyDefinitions, metaProperty);
      }

      // METACLASSES
      foreach (var metaClass in changedMetaClasses)
      {
        var entity = new EntityDefinition(metaClass.UID, metaClass.Name);
        entity.IsDeleted = metaClass.IsDeleted;
        entity.AddProperty(Constants.NAME_METAPROPERTY_UID, "NAME", metaClass.Name);
        // A class without Inheritance records null here.
        entity.AddProperty(Constants.INHERITANCE_METAPROPERTY_UID, "INHERIT", metaClass.Inheritance?.UID);

        // handle referenced properties
        foreach (MetaProperty metaProperty in metaClass.MetaProperties)
        {
          // Null when the meta property is marked IgnoreForDatabaseAdaption.
          var propertyDefinition = GetPropertyDefinition(ref propertyDefinitions, metaProperty);
          // Collections always use 3 indexes and negative counts are clamped to 0. For example,
          // IndexCount 2 gives loop values -1, 0 and 1, which is three assignments, while a
          // collection gives -1 through 2, which is four.
          var indexCnt = metaProperty.PropertyType == PropertyTypes.Collection ? 3 : metaProperty.IndexCount;
          if (indexCnt < 0) indexCnt = 0;
          var poolIndexType = (metaProperty as SystemMetaProperty).PoolIndexType(metaClass);
          if (poolIndexType != 0)
          {
            var pt = metaProperty.PropertyType;
            var dt = ConvertToDBType(pt);
            // String columns whose length is unbounded (<= 0) or above 450 get no pool index. For
            // example, StringLen 500 resets the type to 0, while 200 keeps it.
            if (dt == DbType.String)
            {
              if (metaProperty.StringLen <= 0 || metaProperty.StringLen > 450)
              {
                poolIndexType = 0;
              }
            }
          }
          // One assignment is made for index -1 and one for each index; all of them carry the same
          // pool index type.
          for (int i = -1; i < indexCnt; i++)
          {
            var p2a = entity.AddPropertyAssignment(propertyDefinition, i);
            p2a.AddProperty(Constants.INDEX_TYPE_METAPROPERTY_UID, "INDEXTYPE", (int)poolIndexType);
          }
        }
        result.Add(entity);


        // 1. Generiere ein Entitydefinitions-Datenobjekt im Format des DB-Abgleichs (2 schichtig < ID / .Properties[PropertyDefinitionId] Insert-Flag|Updateflag + PropertyAssignment[/ 0...1 AssignmentIndex / 0...1 Indextype[Primary,Secondary]> / (Default Value // Datatype?>)])
      }

      // Property definitions are added after the entities, including those reached only through
      // class properties.
      foreach (PropertyDefinition pd in propertyDefinitions.Values)
      {
        result.Add(pd);
      }
      return result;
    }

    /// <summary>
    /// Returns the cached definition when the UID was built before; returns null for a null or
    /// ignored property, because the TryGetValue lookup is then never evaluated.
    /// </summary>
    protected PropertyDefinition GetPropertyDefinition(ref Dictionary<Guid, PropertyDefinition> propertyDefinitions, MetaProperty mp)
    {
      PropertyDefinition propertyDefinition = null;
      if (mp != null && 
          !mp.IgnoreForDatabaseAdaption &&
          !propertyDefinitions.TryGetValue(mp.UID, out propertyDefinition))
      {
        propertyDefinition = new PropertyDefinition(mp.UID, mp.Name);
        propertyDefinition.IsDeleted = mp.IsDeleted;
        propertyDefinition.AddProperty(Constants.NAME_METAPROPERTY_UID, "NAME", mp.Name);
        propertyDefinition.AddProperty(Constants.COLUMN_WIDTH_METAPROPERTY_UID, "STRLEN", mp.StringLen);
        if (mp.PropertyType == PropertyTypes.Collection)
        {
          // The fixed count of 3 matches the assignment loop in ConvertToDifferentiables.
          propertyDefinition.AddProperty(Constants.INDEX_COUNT_METAPROPERTY_UID, "INDEXCOUNT", 3);
        }
        else
        {
          propertyDefinition.AddProperty(Constants.INDEX_COUNT_METAPROPERTY_UID, "INDEXCOUNT", mp.IndexCount);
        }
        propertyDefinition.AddProperty(Constants.COLUMN_TYPE_METAPROPERTY_UID, "TYPE", (int)mp.PropertyType);
        propertyDefinitions.Add(mp.UID, propertyDefinition);
      }
      return propertyDefinition;
    }

    protected void Execute(DatabaseAdaptionPlan plan, SqlConnection connection)
    {
      var steps = plan.AdaptionSteps;
      // Each executor returns the index of the last step it consumed, and the loop then moves one
      // past it. For example, an executor called at index 2 that also handles steps 3 and 4
      // returns 4, so processing resumes at 5.
      for (int stepIndex = 0; stepIndex < steps.Count; stepIndex = ProcessAdaptionStep(steps, stepIndex, connection), stepIndex++) { };
    }

    protected virtual int ProcessAdaptionStep(List<AdaptionStep> steps, int currentIndex, SqlConnection connection)
    {
      // The lookup uses the step's exact runtime type, so a subclass of a registered step type
      // raises KeyNotFoundException.
      return _adaptionExecutors[steps[currentIndex].GetType()].ProcessAdaptionStep(steps, currentIndex, connection);
    }

    public DbType ConvertToDBType(PropertyTypes propertyType)
    {
      return DBColumnDescriptor.TranslateToDataBaseType(propertyType);
    }

    public String ConvertToColumnTypeString(DbType dbType)
    {
      return SQLStatement.ConvertToColumnTypeString(dbType);
    }

    public String ToColumnTypeString(int colTypeEnumValue)
    {
      // Chains the two conversions: the int is cast to PropertyTypes, then mapped to a DbType and
      // finally to its SQL column type string.
      return ConvertToColumnTypeString(ConvertToDBType((PropertyTypes)colTypeEnumValue));
    }

    /// <summary>
    /// When view creation is disabled, nothing happens and false is returned. Otherwise each root
    /// class gets an empty ViewDefinitionDifferences entry, and the planner turns these entries
    /// into view steps that run on the given connection.
    /// </summary>
    public bool CreateViews(IEnumerable<MetaClass> rootMetaClasses, SqlConnection readAccessConnection)
    {
			if (DynamicLiveModeProvider.ViewCreationProvider.Enabled)
      {
        var analysis = new DifferenceAnalysisResult();
        foreach (MetaClass mc in rootMetaClasses)
        {
          var entity = new EntityDefinition(mc.UID, mc.Name);
          var viewDifferences = new ViewDefinitionDifferences();
          analysis.DifferencesBySubject.Add(entity, viewDifferences);
        }

        DatabaseAdaptionPlan plan = AdaptionPlanner.GetAdaptionPlan(analysis, readAccessConnection);

        // 4. Führe die Anpassung durch       
        Execute(plan, readAccessConnection);
      }
      return DynamicLiveModeProvider.ViewCreationProvider.Enabled;
    }

    public bool DropViews(IEnumerable<MetaClass> rootMetaClasses, SqlConnection readAccessConnection)
    {
			if (DynamicLiveModeProvider.ViewCreationProvider.Enabled)
      {
        var analysis = new DifferenceAnalysisResult();                
        foreach (MetaClass mc in rootMetaClasses)
        {
          var entity = new EntityDefinition(mc.UID, mc.Name);
          // Setting IsDeleted and HierarchyUpdate requests removal of the views instead of their
          // creation.
          var viewDifferences = new ViewDefinitionDifferences { IsDeleted = true, HierarchyUpdate = true };
          analysis.DifferencesBySubject.Add(entity, viewDifferences);
        }

        DatabaseAdaptionPlan plan = AdaptionPlanner.GetAdaptionPlan(analysis, readAccessConnection);

        // 4. Führe die Anpassung durch       
        Execute(plan, readAccessConnection);

        return true;
      }
      return false;
    }
    #endregion // methods
  } // class
} // namespace
