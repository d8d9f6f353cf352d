/*
 * Reads, queries, writes, soft-deletes, hard-deletes and archives the instances of one meta class,
 * whose rows are spread over the tables of its inheritance chain. Most operations first resolve
 * that chain through GetChain, which reads each parent id once and fetches the parent DAOs from
 * the provider. BuildFromPart then joins the chain's tables to the root alias t0 and lists their
 * columns, which the query, delete and version methods look up by property name and index. Values
 * go into the one SqlCommand of each statement through AddParameter, so sub-queries and IN lists
 * share its parameter numbering. The parent id, the column map and the prepared MERGE are cached
 * per DAO under one lock, and Invalidate drops all three together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.DynamicLiveMode.ModelAdaption;
using CYVIVEX.Data.SQLServer;
using CYVIVEX.Data.Utility;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.DynamicLiveMode.DAO
{
    /// <summary>
    /// Data access for the instances of one meta class. Its table TBL_&lt;id&gt; holds ID, METAID
    /// (the instance's own meta class), ARCHIVESTATUS and the columns of the properties the meta
    /// class declares itself; inherited properties live in the tables of the parent classes, which
    /// are joined by ID (root first). Every statement runs on the connection passed in, with its
    /// values as parameters.
    /// </summary>
    internal class BaseClassDAO : IBaseClassDAO
    {
        /// <summary>
        /// Uses the same timeout as the prepared statements, so the ad hoc commands built here and
        /// the cached MERGE time out alike.
        /// </summary>
        public const int COMMAND_TIMEOUT_SECONDS = PreparedStatementAdapter.COMMAND_TIMEOUT_SECONDS;

        /// <summary>Ids per IN list, as in the data factory.</summary>
        protected const int MAX_WHERE_IN_SET_LENGTH = 500;

        /// <summary>ARCHIVESTATUS of a live row; an archived row (another inheritance) has 1.</summary>
        protected const int LIVE = 0;
        /// <summary>
        /// Set and cleared only through SetArchiveStatus; every read and soft delete keeps to rows
        /// whose ARCHIVESTATUS equals LIVE.
        /// </summary>
        protected const int ARCHIVED = 1;

        /// <summary>
        /// Guards _columns, _parentLoaded, _parentId and _mergePreparation, so one DAO shared by
        /// several threads loads each of them only once.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Null means not loaded yet; GetColumns fills it on first use and Invalidate sets it back
        /// to null.
        /// </summary>
        private Dictionary<Guid, PropertyColumnDetails> _columns;
        /// <summary>
        /// Kept apart from _parentId because a null parent is a valid cached answer (a root class),
        /// so null alone could not tell loaded from not loaded.
        /// </summary>
        private bool _parentLoaded;
        private Guid? _parentId;
        /// <summary>
        /// The MERGE of this table, built and initialized once from the column map in MergeOwnRow;
        /// it is reused for every instance saved until Invalidate.
        /// </summary>
        private PreparedStatementAdapter _mergePreparation;

        public BaseClassDAO(DynamicLiveModeProvider dlmProvider, Guid metaClassId)
        {
            // The provider is needed for almost everything (model DAOs, parent DAOs, the
            // environment), so a null one is refused at construction.
            DLMProvider = dlmProvider ?? throw new ArgumentNullException(nameof(dlmProvider));
            MetaClassID = metaClassId;
        }

        /// <summary>
        /// With the parent and the columns known already, so no read is needed for them.
        /// </summary>
        public BaseClassDAO(DynamicLiveModeProvider dlmProvider, Guid metaClassId, Guid? parentId,
            Dictionary<Guid, PropertyColumnDetails> columnDefinitions)
            : this(dlmProvider, metaClassId)
        {
            // The parent counts as loaded even when parentId is null, so a root class passed in
            // this way never triggers a read of its entity definition.
            _parentId = parentId;
            _parentLoaded = true;
            // The map may still be null here, in which case GetColumns reads the columns on first
            // use as with the other constructor.
            _columns = columnDefinitions;
        }

        protected DynamicLiveModeProvider DLMProvider { get; private set; }

        public Guid MetaClassID { get; private set; }

        /// <summary>
        /// Derived from the meta class id on each access, so this DAO and PreparedStatementAdapter
        /// name the same table without storing it.
        /// </summary>
        protected string TableName => TableManipulator.ConvertToTableName(MetaClassID);

        /// <summary>
        /// Read from the data factory on each access; used to turn read times into UTC and to
        /// convert parameter values before they are sent.
        /// </summary>
        protected TimeZoneInfo DatabaseTimeZone => DLMProvider.Environment.CYVIVEXDataFactory().DatabaseTimeZone;

        #region model

        /// <summary>
        /// Returns only what is cached, without reading: null for a root class and also for a DAO
        /// whose parent has not been loaded yet.
        /// </summary>
        public Guid? CachedParentMetaClassID => _parentId;

        public Guid? GetParentMetaClassID(SqlConnection connection)
        {
            lock (_lock)
            {
                if (!_parentLoaded)
                {
                    // A missing entity definition gives a null tuple, so the class is then treated
                    // and cached as a root with no parent.
                    EntityDefinitionTuple tuple = DLMProvider.EntityDefinitionDAO.GetEntityDefinition(MetaClassID, connection);
                    _parentId = tuple?.InheritanceParentId;
                    _parentLoaded = true;
                }
                return _parentId;
            }
        }

        /// <summary>
        /// The columns of this meta class's own table, keyed by column id; deleted assignments are
        /// left out.
        /// </summary>
        public Dictionary<Guid, PropertyColumnDetails> GetColumns(SqlConnection connection)
        {
            lock (_lock)
            {
                if (_columns == null)
                {
                    var columns = new Dictionary<Guid, PropertyColumnDetails>();
                    // One column per assignment, keyed by the assignment's own column id; a
                    // property assigned at several indexes therefore gives several columns.
                    foreach (Entity2PropertyAssignmentTuple assignment in DLMProvider.Entity2PropertyAssignmentDAO.GetEntity2PropertyAssignmentsByEntity(MetaClassID, connection))
                    {
                        PropertyDefinitionTuple definition = DLMProvider.PropertyDefinitionDAO.GetPropertyDefinition(assignment.PropertyDefinitionId, connection);
                        // An assignment whose property definition cannot be read gets no column,
                        // so its values are neither read nor written.
                        if (definition != null)
                        {
                            columns[assignment.ColumnId] = new PropertyColumnDetails(definition.PropertyDefinitionName,
                                (PropertyTypes)definition.DataType, definition.ColumnWidth, assignment.Index);
                        }
                    }
                    _columns = columns;
                }
                return _columns;
            }
        }

        /// <summary>
        /// Clears the three caches together, so the next call rereads the parent and the columns
        /// and builds a new MERGE from them.
        /// </summary>
        public void Invalidate()
        {
            lock (_lock)
            {
                _columns = null;
                _parentLoaded = false;
                _parentId = null;
                _mergePreparation = null;
            }
        }

        /// <summary>
        /// The DAOs from the root meta class down to this one.
        /// </summary>
        protected List<BaseClassDAO> GetChain(SqlConnection connection)
        {
            // Starts with this class and inserts each parent at the front, so the list ends up
            // root first: for C derived from B derived from A it is A, B, C.
            var chain = new List<BaseClassDAO> { this };
            var visited = new HashSet<Guid> { MetaClassID };
            Guid? parentId = GetParentMetaClassID(connection);
            // visited.Add returns false for an id already seen, so a parent cycle in the model
            // ends the walk instead of looping forever.
            while (parentId.HasValue && visited.Add(parentId.Value))
            {
                // The provider hands out the parent's DAO, so each parent's cached parent id and
                // columns are reused across chains.
                var parent = (BaseClassDAO)DLMProvider.GetBaseClassDAO(parentId.Value);
                chain.Insert(0, parent);
                parentId = parent.GetParentMetaClassID(connection);
            }
            return chain;
        }

        /// <summary>
        /// One column of a joined select: where it is (table alias and column name) and which
        /// property value it holds.
        /// </summary>
        protected class JoinedColumn
        {
            public string Alias;
            public string ColumnName;
            public PropertyColumnDetails Details;

            public string QualifiedName => Alias + "." + ColumnName;
        }

        /// <summary>
        /// The FROM part joining the tables of the chain (t0 the root) by ID and the columns of all
        /// of them.
        /// </summary>
        protected string BuildFromPart(List<BaseClassDAO> chain, SqlConnection connection, out List<JoinedColumn> columns, out List<string> liveConditions)
        {
            var from = new StringBuilder();
            columns = new List<JoinedColumn>();
            liveConditions = new List<string>();
            for (int i = 0; i < chain.Count; i++)
            {
                // The root gets alias t0, and every other table is joined straight to t0 by ID
                // rather than to its neighbour; a chain of three gives t0, then t1 ON t1.ID =
                // t0.ID, then t2 ON t2.ID = t0.ID.
                string alias = "t" + i;
                if (i == 0)
                    from.AppendFormat("{0} {1}", chain[i].TableName, alias);
                else
                    from.AppendFormat(" INNER JOIN {0} {1} ON {1}.{2} = t0.{2}", chain[i].TableName, alias, Constants.ID_COLUMN_NAME);
                // One ARCHIVESTATUS condition per joined table, so an instance counts as live only
                // when its row in every table of the chain is live.
                liveConditions.Add(string.Format("{0}.{1} = {2}", alias, Constants.ARCHIVE_STATUS_COLUMN_NAME, LIVE));
                foreach (KeyValuePair<Guid, PropertyColumnDetails> column in chain[i].GetColumns(connection))
                {
                    // Columns of all tables go into one list, each keeping its alias, so later
                    // lookups by property name and index return the qualified name, e.g. t1 plus
                    // the column name.
                    columns.Add(new JoinedColumn { Alias = alias, ColumnName = TableManipulator.ConvertToColumnName(column.Key), Details = column.Value });
                }
            }
            return from.ToString();
        }

        protected static JoinedColumn FindColumn(List<JoinedColumn> columns, string propertyName, int index)
        {
            // Takes the first match in chain order, root first; an index of -1 finds the scalar
            // column of a property.
            return columns.FirstOrDefault(c => c.Details.PropertyName == propertyName && c.Details.Index == index);
        }

        #endregion

        #region reading

        public DBPropertyReadings Select(Guid id, SqlConnection connection, bool onlyDirect = false)
        {
            return SelectSingle(id, null, onlyDirect, connection);
        }

        public DBPropertyReadings Select(Guid id, IEnumerable<string> propertyNames, SqlConnection connection)
        {
            // A null name list becomes an empty set, which selects no property columns at all,
            // only ID and METAID; the overload above passes null to select every column.
            return SelectSingle(id, new HashSet<string>(propertyNames ?? Enumerable.Empty<string>()), false, connection);
        }

        /// <summary>
        /// With onlyDirect only an instance whose own meta class is this one is read. Empty
        /// readings when there is no such live instance.
        /// </summary>
        protected DBPropertyReadings SelectSingle(Guid id, HashSet<string> propertyNames, bool onlyDirect, SqlConnection connection)
        {
            var command = new SqlCommand { Connection = connection, CommandTimeout = COMMAND_TIMEOUT_SECONDS };
            List<JoinedColumn> columns;
            List<string> liveConditions;
            string from = BuildFromPart(GetChain(connection), connection, out columns, out liveConditions);
            // The id is bound as a parameter on the same command that ExecuteSelect later runs, so
            // its name @p0 matches the finished statement.
            var conditions = new List<string> { "t0." + Constants.ID_COLUMN_NAME + " = " + AddParameter(command, id, DbType.Guid) };
            if (onlyDirect)
                conditions.Add("t0." + Constants.META_ID_COLUMN_NAME + " = " + AddParameter(command, MetaClassID, DbType.Guid));

            // With null names every column is taken; otherwise only the property columns whose
            // name is in the set.
            Dictionary<Guid, DBPropertyReadings> result = ExecuteSelect(command, from, columns, liveConditions, conditions,
                c => propertyNames == null || propertyNames.Contains(c.Details.PropertyName), null, null);
            DBPropertyReadings readings;
            // Readings come back keyed by id, so a missing key means the instance is absent,
            // archived, or (with onlyDirect) of another meta class.
            return result.TryGetValue(id, out readings) ? readings : new DBPropertyReadings();
        }

        public Guid? SelectMetaID(Guid id, SqlConnection connection)
        {
            // Reads only this class's own table, without joining the chain; an archived row counts
            // as missing.
            var command = new SqlCommand(string.Format("SELECT {0} FROM {1} WHERE {2} = @id AND {3} = {4}",
                Constants.META_ID_COLUMN_NAME, TableName, Constants.ID_COLUMN_NAME, Constants.ARCHIVE_STATUS_COLUMN_NAME, LIVE), connection)
            { CommandTimeout = COMMAND_TIMEOUT_SECONDS };
            command.Parameters.Add(new SqlParameter("@id", SqlDbType.UniqueIdentifier) { Value = id });
            object result = command.ExecuteScalar();
            // ExecuteScalar gives null when there is no row and DBNull when METAID is null; both
            // cases return null.
            return result == null || result is DBNull ? null : (Guid)result;
        }

        /// <summary>
        /// Null ids read every live instance.
        /// </summary>
        public Dictionary<Guid, DBPropertyReadings> Select(IEnumerable<Guid> ids, SqlConnection connection)
        {
            var command = new SqlCommand { Connection = connection, CommandTimeout = COMMAND_TIMEOUT_SECONDS };
            List<JoinedColumn> columns;
            List<string> liveConditions;
            string from = BuildFromPart(GetChain(connection), connection, out columns, out liveConditions);
            var conditions = new List<string>();
            if (ids != null)
            {
                // Ids are made distinct before they become parameters; an empty list gives the
                // condition 1 = 0 and so an empty result.
                conditions.Add(InCondition("t0." + Constants.ID_COLUMN_NAME, ids.Distinct().Cast<object>(), DbType.Guid, command, false));
            }
            // The filter c => true selects every column of the chain.
            return ExecuteSelect(command, from, columns, liveConditions, conditions, c => true, null, null);
        }

        public Dictionary<Guid, DBPropertyReadings> PerformQuery(Query query, SqlConnection connection)
        {
            if (query == null) throw new ArgumentNullException(nameof(query));
            var command = new SqlCommand { Connection = connection, CommandTimeout = COMMAND_TIMEOUT_SECONDS };
            List<JoinedColumn> columns;
            List<string> liveConditions;
            string from = BuildFromPart(GetChain(connection), connection, out columns, out liveConditions);

            var conditions = BuildQueryConditions(query, columns, command, connection);
            // Ignored properties are left out of the selected columns only; they can still be
            // searched on or ordered by.
            var ignored = new HashSet<string>(query.IgnoredProperties ?? new List<string>());
            var orderBy = new List<string>();
            foreach (QueryOrderBy order in query.OrderBy ?? new List<QueryOrderBy>())
            {
                // Index -1: only scalar columns can be ordered by; an unknown name or a property
                // held only at value indexes throws.
                JoinedColumn column = FindColumn(columns, order.PropertyName, -1);
                if (column == null)
                    throw new ArgumentException("Cannot order by " + order.PropertyName + ": it is not a property of the query's class.");
                orderBy.Add(column.QualifiedName + (order.Asc ? " ASC" : " DESC"));
            }
            // The limit becomes a TOP parameter, and without an ORDER BY the rows that TOP keeps
            // are whatever the database returns first.
            return ExecuteSelect(command, from, columns, liveConditions, conditions, c => !ignored.Contains(c.Details.PropertyName), orderBy, query.Limit);
        }

        public int CountQueryResults(Query query, SqlConnection connection)
        {
            if (query == null) throw new ArgumentNullException(nameof(query));
            var command = new SqlCommand { Connection = connection, CommandTimeout = COMMAND_TIMEOUT_SECONDS };
            List<JoinedColumn> columns;
            List<string> liveConditions;
            string from = BuildFromPart(GetChain(connection), connection, out columns, out liveConditions);
            // Builds the same search and delete level conditions as PerformQuery, so the count
            // matches its unlimited result.
            var conditions = BuildQueryConditions(query, columns, command, connection);
            conditions.AddRange(liveConditions);
            command.CommandText = "SELECT COUNT(*) FROM " + from + " WHERE " + string.Join(" AND ", conditions);
            return Convert.ToInt32(command.ExecuteScalar());
        }

        /// <summary>
        /// Runs a select over the chain with the given conditions (joined by AND, with the live
        /// rows condition), the selected columns, order and row limit, and turns each row into the
        /// readings of one instance, keyed by ID.
        /// </summary>
        protected Dictionary<Guid, DBPropertyReadings> ExecuteSelect(SqlCommand command, string from, List<JoinedColumn> columns, List<string> liveConditions,
            List<string> conditions, Func<JoinedColumn, bool> selectColumn, List<string> orderBy, int? limit)
        {
            // Materialized once, so the column order in the SELECT and the reader offsets used
            // below are the same list.
            List<JoinedColumn> selected = columns.Where(selectColumn).ToList();

            var sql = new StringBuilder("SELECT ");
            if (limit.HasValue)
                sql.Append("TOP (" + AddParameter(command, limit.Value, DbType.Int32) + ") ");
            sql.AppendFormat("t0.{0}, t0.{1}", Constants.ID_COLUMN_NAME, Constants.META_ID_COLUMN_NAME);
            foreach (JoinedColumn column in selected)
                sql.Append(", " + column.QualifiedName);
            // The query conditions come before the live conditions; all are joined by AND, and
            // every caller passes at least the live ones, so WHERE is never empty.
            sql.Append(" FROM " + from + " WHERE " + string.Join(" AND ", conditions.Concat(liveConditions)));
            if (orderBy != null && orderBy.Count > 0)
                sql.Append(" ORDER BY " + string.Join(", ", orderBy));
            command.CommandText = sql.ToString();

            var result = new Dictionary<Guid, DBPropertyReadings>();
            TimeZoneInfo timeZone = DatabaseTimeZone;
            using (SqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var readings = new DBPropertyReadings();
                    // Columns 0 and 1 are always ID and METAID, so the selected property columns
                    // start at reader offset 2.
                    Guid id = reader.GetGuid(0);
                    readings.Add(CreateReading(Constants.ID_COLUMN_NAME, -1, reader.GetValue(0), timeZone));
                    readings.Add(CreateReading(Constants.META_ID_COLUMN_NAME, -1, reader.GetValue(1), timeZone));
                    for (int i = 0; i < selected.Count; i++)
                    {
                        readings.Add(CreateReading(selected[i].Details.PropertyName, selected[i].Details.Index, reader.GetValue(i + 2), timeZone));
                    }
                    // A second row with the same id replaces the first; with the joins by ID each
                    // instance normally has one row.
                    result[id] = readings;
                }
            }
            return result;
        }

        /// <summary>
        /// DB nulls are marked as such; times come back from the database time zone as UTC.
        /// </summary>
        protected static DBPropertyInfo CreateReading(string name, int index, object value, TimeZoneInfo timeZone)
        {
            var info = new DBPropertyInfo(name) { Index = index };
            // Both null and DBNull become a reading flagged IsDBNull with a null value, so callers
            // can tell a stored null from an absent reading.
            if (value == null || value is DBNull)
            {
                info.IsDBNull = true;
                info.Value = null;
            }
            else
            {
                info.IsDBNull = false;
                // Only DateTime values are converted; every other type is passed through as the
                // reader returned it.
                info.Value = value is DateTime ? TimeZoneFix.ConvertFromSQLDateTimeToUTC((DateTime)value, timeZone) : value;
            }
            return info;
        }

        #endregion

        #region query conditions

        /// <summary>
        /// The search criteria of the query as one condition (each criterion after the first joined
        /// by its own logical operator) followed by the delete level condition.
        /// </summary>
        protected List<string> BuildQueryConditions(Query query, List<JoinedColumn> columns, SqlCommand command, SqlConnection connection)
        {
            var conditions = new List<string>();
            var search = new StringBuilder();
            // Criteria are chained left to right with each one's own operator and no inner
            // parentheses, so SQL's usual AND-before-OR precedence applies across them; the first
            // criterion's operator is never used.
            foreach (IQueryPropertyDescriptor descriptor in query.PropertySearchDescritors())
            {
                string condition = BuildCondition(descriptor, columns, command, connection);
                if (search.Length > 0)
                    search.Append(" " + descriptor.LogicalOperator + " ");
                search.Append(condition);
            }
            if (search.Length > 0)
                conditions.Add("(" + search + ")");

            JoinedColumn deleteColumn = FindColumn(columns, Constants.DELSTATUS_PROPERTY_NAME, -1);
            // A class without a DELSTATUS column gets no delete level filter at all; with one,
            // only instances at the current delete level match.
            if (deleteColumn != null)
                conditions.Add(deleteColumn.QualifiedName + " = " + AddParameter(command, CurrentDeleteLevel, DbType.Int32));
            return conditions;
        }

        protected virtual int CurrentDeleteLevel
        {
            // Falls back to NotDeletedInfo when the factory is not a DLMDataFactory or has no
            // level, so queries then see only instances not deleted.
            get { return (DLMProvider.Environment.CYVIVEXDataFactory() as DLMDataFactory)?.CurrentDeleteLevel ?? BaseClass.NotDeletedInfo; }
        }

        /// <summary>
        /// One criterion as SQL: a column compared with a parameter, with another column
        /// (logical criterion) or with the values of a sub-query (single join); IN takes a list.
        /// </summary>
        protected string BuildCondition(IQueryPropertyDescriptor descriptor, List<JoinedColumn> columns, SqlCommand command, SqlConnection connection)
        {
            // Resolved first for every kind of criterion, so an unknown property throws before any
            // parameter is added for it.
            string column = ResolveColumn(descriptor, columns, out PropertyTypes columnType);
            QuerySearchItemOperator op = descriptor.SearchOperator;

            if (descriptor is ISingleJoinQueryPropertyDescriptor singleJoin)
            {
                var joinDao = (BaseClassDAO)DLMProvider.GetBaseClassDAO(singleJoin.SingleJoin.FilterClass.UID);
                // The sub-query is built by the join class's DAO but adds its parameters to this
                // command, so the @pN numbering stays unique across the whole statement.
                string subQuery = joinDao.BuildSubQuery(singleJoin.SingleJoin, singleJoin.CompareProperty, command, connection);
                // Only IsNotIn and NotEqual negate the join; every other operator, including a
                // comparison such as GreaterThan, becomes IN.
                string subOperator = op == QuerySearchItemOperator.IsNotIn || op == QuerySearchItemOperator.NotEqual ? "NOT IN" : "IN";
                return string.Format("{0} {1} ({2})", column, subOperator, subQuery);
            }

            if (descriptor is ILogicalQueryPropertyDescriptor logical)
            {
                string compareColumn = ResolveColumn(logical.CompareProperty, columns, out _);
                // Compares two columns of the same joined row; the compare property's column type
                // is not needed because no value is bound.
                return string.Format("{0} {1} {2}", column, ComparisonOperator(op), compareColumn);
            }

            object value = descriptor.Value;
            switch (op)
            {
                case QuerySearchItemOperator.IsNull:
                    return column + " IS NULL";
                case QuerySearchItemOperator.IsNotNull:
                    return column + " IS NOT NULL";
                case QuerySearchItemOperator.IsIn:
                case QuerySearchItemOperator.IsNotIn:
                    // A string is IEnumerable too, so it is wrapped as one value rather than split
                    // into characters; any other scalar is wrapped the same way.
                    IEnumerable values = value is string || !(value is IEnumerable) ? new[] { value } : (IEnumerable)value;
                    return InCondition(column, values.Cast<object>(), DBColumnDescriptorType(columnType), command, op == QuerySearchItemOperator.IsNotIn);
                case QuerySearchItemOperator.Like:
                    // A trailing % makes LIKE a prefix match: "Ab" becomes "Ab%"; a null value
                    // becomes "%", which matches every non-null value.
                    return column + " LIKE " + AddParameter(command, (value?.ToString() ?? string.Empty) + "%", DbType.String);
            }

            // A parameter holding null would never compare equal in SQL, so Equals and NotEqual
            // with null become IS NULL and IS NOT NULL; other operators still bind the null.
            if (value == null)
            {
                if (op == QuerySearchItemOperator.Equals) return column + " IS NULL";
                if (op == QuerySearchItemOperator.NotEqual) return column + " IS NOT NULL";
            }
            return string.Format("{0} {1} {2}", column, ComparisonOperator(op), AddParameter(command, value, DBColumnDescriptorType(columnType)));
        }

        /// <summary>
        /// SELECT of the compare property over this meta class's chain, restricted by the query's
        /// own criteria; used as the value list of a single join.
        /// </summary>
        protected string BuildSubQuery(Query query, IPropertyDescriptor compareProperty, SqlCommand command, SqlConnection connection)
        {
            List<JoinedColumn> columns;
            List<string> liveConditions;
            string from = BuildFromPart(GetChain(connection), connection, out columns, out liveConditions);
            string selectColumn = ResolveColumn(compareProperty, columns, out _);
            List<string> conditions = BuildQueryConditions(query, columns, command, connection);
            conditions.AddRange(liveConditions);
            return "SELECT " + selectColumn + " FROM " + from + " WHERE " + string.Join(" AND ", conditions);
        }

        protected static string ResolveColumn(IPropertyDescriptor descriptor, List<JoinedColumn> columns, out PropertyTypes columnType)
        {
            // ID and METAID are found on the root alias t0 only when the descriptor flags them as
            // id columns; otherwise their names are looked up as property columns.
            if (descriptor.IDColumn && (descriptor.Name == Constants.ID_COLUMN_NAME || descriptor.Name == Constants.META_ID_COLUMN_NAME))
            {
                columnType = PropertyTypes.Guid;
                return "t0." + descriptor.Name;
            }
            JoinedColumn column = FindColumn(columns, descriptor.Name, descriptor.Index);
            // The message shows name and index, e.g. Name[2], because a property existing only as
            // a scalar is not found at another index.
            if (column == null)
                throw new ArgumentException(string.Format("Cannot search on {0}[{1}]: it is not a property of the query's class.", descriptor.Name, descriptor.Index));
            columnType = column.Details.PropertyType;
            return column.QualifiedName;
        }

        protected static string ComparisonOperator(QuerySearchItemOperator op)
        {
            switch (op)
            {
                case QuerySearchItemOperator.Equals: return "=";
                case QuerySearchItemOperator.NotEqual: return "<>";
                case QuerySearchItemOperator.GreaterThan: return ">";
                case QuerySearchItemOperator.LowerThan: return "<";
                case QuerySearchItemOperator.GreaterAndEqualThan: return ">=";
                case QuerySearchItemOperator.LowerAndEqualThan: return "<=";
                // IsNull, IsIn, Like and the others are handled before this is called for plain
                // values; reaching here with them from a logical criterion throws.
                default: throw new NotSupportedException("The search operator " + op + " cannot compare two values.");
            }
        }

        /// <summary>
        /// column IN (@p0, @p1, ...); an empty list matches nothing (NOT IN: everything).
        /// </summary>
        protected string InCondition(string column, IEnumerable<object> values, DbType type, SqlCommand command, bool negate)
        {
            // Every value gets its own parameter even when values repeat; for the one-item list
            // from a scalar this gives column IN (@pN).
            var parameters = values.Select(v => AddParameter(command, v, type)).ToList();
            if (parameters.Count == 0)
                return negate ? "1 = 1" : "1 = 0";
            return string.Format("{0} {1} ({2})", column, negate ? "NOT IN" : "IN", string.Join(", ", parameters));
        }

        protected static DbType DBColumnDescriptorType(PropertyTypes propertyType)
        {
            return DBColumnDescriptor.TranslateToDataBaseType(propertyType);
        }

        /// <summary>
        /// Adds a parameter @pN for the value (made valid for the database first) and returns its
        /// name.
        /// </summary>
        protected string AddParameter(SqlCommand command, object value, DbType type)
        {
            // Names follow the command's parameter count: the first is @p0, the next @p1, so
            // parameters added by sub-queries and IN lists never reuse a name.
            string name = "@p" + command.Parameters.Count;
            object dbValue = DBUtils.EnsureValidDatabaseValue(value, DatabaseTimeZone);
            var parameter = new SqlParameter(name, dbValue);
            // DBNull and DbType.Object leave the type to SqlParameter's own inference from the
            // value.
            if (!(dbValue is DBNull) && type != DbType.Object)
                parameter.DbType = type;
            command.Parameters.Add(parameter);
            return name;
        }

        #endregion

        #region writing

        public bool Insert(BaseClass bc, SqlConnection connection)
        {
            return Save(bc, connection);
        }

        public bool Update(BaseClass bc, SqlConnection connection)
        {
            return Save(bc, connection);
        }

        /// <summary>
        /// Writes the instance's row into every table of the chain, root first; a row that exists
        /// is updated, a missing one inserted.
        /// </summary>
        protected bool Save(BaseClass bc, SqlConnection connection)
        {
            if (bc == null) throw new ArgumentNullException(nameof(bc));
            bool result = true;
            foreach (BaseClassDAO dao in GetChain(connection))
            {
                // &= evaluates the merge on every table even after one has failed, so each table
                // gets its write; the result is true only when every merge affected a row.
                result &= dao.MergeOwnRow(bc, connection) > 0;
            }
            return result;
        }

        /// <summary>
        /// Saves every instance one by one; returns how many were written.
        /// </summary>
        public int BulkSave(CYVIVEXClassList<BaseClass> instances, SqlConnection connection)
        {
            int count = 0;
            foreach (BaseClass bc in instances)
            {
                // Each Save merges every table of the chain for that instance; instances are not
                // batched into one statement.
                if (Save(bc, connection))
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Runs the merge of this table for the instance with all its column values.
        /// </summary>
        protected internal int MergeOwnRow(BaseClass bc, SqlConnection connection)
        {
            PreparedStatementAdapter preparation;
            Dictionary<Guid, PropertyColumnDetails> columns = GetColumns(connection);
            // GetColumns is called before this lock is taken and takes the same lock itself, so
            // the column map is ready when the MERGE is built.
            lock (_lock)
            {
                if (_mergePreparation == null)
                {
                    // The adapter gets the same column map as the statement; Invalidate drops it
                    // together with the columns so the two stay in step.
                    var adapter = new PreparedStatementAdapter(DLMProvider, BuildMergeStatement(connection), columns, true, true, true);
                    adapter.Initialize();
                    _mergePreparation = adapter;
                }
                preparation = _mergePreparation;
            }

            var values = new Dictionary<PropertyAssignmentKey, object>
            {
                { new PropertyAssignmentKey { PropertyName = Constants.ID_COLUMN_NAME, Index = -1 }, bc.UID },
                { new PropertyAssignmentKey { PropertyName = Constants.META_ID_COLUMN_NAME, Index = -1 }, bc.MetaClass.UID },
                { new PropertyAssignmentKey { PropertyName = Constants.ARCHIVE_STATUS_COLUMN_NAME, Index = -1 }, LIVE }
            };
            foreach (PropertyColumnDetails column in columns.Values)
            {
                var key = new PropertyAssignmentKey { PropertyName = column.PropertyName, Index = column.Index };
                // A property the instance lacks is written as null, so the MERGE clears that
                // column of an existing row.
                values[key] = GetDatabaseValue(bc, column);
            }
            // Returns the rows the MERGE affected, 1 for one row matched or inserted; Save reads 0
            // as failure.
            return preparation.ExecuteNonQuery(values, connection);
        }

        /// <summary>
        /// The value the instance holds for the column (a geography converted to the SQL type);
        /// null when it has no such property.
        /// </summary>
        protected static object GetDatabaseValue(BaseClass bc, PropertyColumnDetails column)
        {
            BaseProperty property;
            if (!bc.TryGetProperty(column.PropertyName, out property))
                return null;
            // A negative index selects the scalar database value; an index of 0 or more selects
            // that element of a multi-valued property.
            object value = column.Index < 0 ? property.GetDatabaseValue() : property.GetDatabaseValue(column.Index);
            if (value is Kernel.Geography.Geography geography)
                return GeographyConverter.ConvertToDBGeography(geography);
            return value;
        }

        /// <summary>
        /// MERGE of one row of this table by ID: an existing row gets METAID, ARCHIVESTATUS and
        /// every column set from the parameters, a missing one is inserted with them.
        /// </summary>
        internal virtual string BuildMergeStatement(SqlConnection connection)
        {
            Dictionary<Guid, PropertyColumnDetails> cols = GetColumns(connection);
            var source = new StringBuilder();
            var insertColumns = new StringBuilder();
            foreach (Guid columnId in cols.Keys)
            {
                string columnName = TableManipulator.ConvertToColumnName(columnId);
                // Each parameter carries its column's name, e.g. @COL_x AS COL_x, which is how the
                // prepared statement's values are bound to their columns.
                source.AppendFormat(", @{0} AS {0}", columnName);
                insertColumns.Append(", " + columnName);
            }
            // HOLDLOCK keeps the key range locked from the match to the insert, so two saves of a
            // new id cannot both take the WHEN NOT MATCHED branch; with no property columns the
            // parts {4} to {7} are empty.
            return string.Format(
                "MERGE {0} WITH (HOLDLOCK) AS tgt USING (SELECT @{1} AS {1}, @{2} AS {2}, @{3} AS {3}{4}) AS src ON tgt.{1} = src.{1} " +
                "WHEN MATCHED THEN UPDATE SET {2} = src.{2}, {3} = src.{3}{5} " +
                "WHEN NOT MATCHED THEN INSERT ({1}, {2}, {3}{6}) VALUES (@{1}, @{2}, @{3}{7});\n",
                TableName, Constants.ID_COLUMN_NAME, Constants.META_ID_COLUMN_NAME, Constants.ARCHIVE_STATUS_COLUMN_NAME,
                source, AssembleSetAssignments(cols), insertColumns, AssembleValueStrings(cols));
        }

        /// <summary>
        /// ", @COL_x, @COL_y ..." in the order of the columns.
        /// </summary>
        protected virtual string AssembleValueStrings(Dictionary<Guid, PropertyColumnDetails> cols)
        {
            var result = new StringBuilder();
            foreach (Guid columnId in cols.Keys)
            {
                // Iterates the same unchanged dictionary as the column list in
                // BuildMergeStatement, so values and columns line up one to one.
                result.Append(", @" + TableManipulator.ConvertToColumnName(columnId));
            }
            return result.ToString();
        }

        /// <summary>
        /// ", COL_x = src.COL_x ..." in the order of the columns.
        /// </summary>
        protected virtual string AssembleSetAssignments(Dictionary<Guid, PropertyColumnDetails> cols)
        {
            var result = new StringBuilder();
            foreach (Guid columnId in cols.Keys)
            {
                string columnName = TableManipulator.ConvertToColumnName(columnId);
                result.AppendFormat(", {0} = src.{0}", columnName);
            }
            return result.ToString();
        }

        #endregion

        #region deleting and archiving

        public bool MarkAsDeleted(BaseClass bc, SqlConnection connection)
        {
            if (bc == null) throw new ArgumentNullException(nameof(bc));
            // True as soon as at least one live row was marked.
            return MarkAsDeleted(new List<Guid> { bc.UID }, connection) > 0;
        }

        public int MarkAsDeleted(List<Guid> uids, SqlConnection connection)
        {
            if (uids == null || uids.Count == 0)
                return 0;
            // Matches on the root table's ID column, so every instance of this class or a derived
            // one with one of the ids is marked.
            return UpdateDeleteStatus(new[] { Constants.ID_COLUMN_NAME }, uids, connection);
        }

        public int MarkDependingInstancesAsDeleted(List<string> dependencyProperties, List<Guid> dependencyIds, SqlConnection connection)
        {
            // Without properties or ids there is nothing to match, and no statement is sent.
            if (dependencyProperties == null || dependencyProperties.Count == 0 || dependencyIds == null || dependencyIds.Count == 0)
                return 0;
            return UpdateDeleteStatus(dependencyProperties, dependencyIds, connection);
        }

        /// <summary>
        /// Sets DELSTATUS to Deleted and UTS to now on the live instances of this meta class one of
        /// whose given columns (ID or properties) holds one of the ids.
        /// </summary>
        protected int UpdateDeleteStatus(IEnumerable<string> matchColumns, List<Guid> ids, SqlConnection connection)
        {
            var command = new SqlCommand { Connection = connection, CommandTimeout = COMMAND_TIMEOUT_SECONDS };
            List<JoinedColumn> columns;
            List<string> liveConditions;
            string from = BuildFromPart(GetChain(connection), connection, out columns, out liveConditions);

            JoinedColumn deleteColumn = FindColumn(columns, Constants.DELSTATUS_PROPERTY_NAME, -1);
            if (deleteColumn == null)
                throw new InvalidOperationException("The meta class " + MetaClassID + " has no " + Constants.DELSTATUS_PROPERTY_NAME + " column.");

            var matches = new List<string>();
            foreach (string property in matchColumns)
            {
                // ID is taken from t0; any other name must be a scalar property column of the
                // chain, or an ArgumentException is thrown.
                string column = property == Constants.ID_COLUMN_NAME ? "t0." + Constants.ID_COLUMN_NAME : FindColumn(columns, property, -1)?.QualifiedName;
                if (column == null)
                    throw new ArgumentException("The meta class " + MetaClassID + " has no column " + property + ".");
                // The conditions are joined by OR below, so a row is marked when any of the given
                // columns holds any of the ids.
                matches.Add(InCondition(column, ids.Cast<object>(), DbType.Guid, command, false));
            }

            // The SET clause names the column without its alias, since UPDATE with an alias and
            // FROM updates only the table behind that alias.
            var set = new List<string> { deleteColumn.ColumnName + " = " + AddParameter(command, (int)DeleteStatus.Deleted, DbType.Int32) };
            JoinedColumn updateTimeColumn = FindColumn(columns, Constants.UTS_PROPERTY_NAME, -1);
            // UTS is set only when it lies in the same table as DELSTATUS, because this statement
            // can update just one of the joined tables.
            if (updateTimeColumn != null && updateTimeColumn.Alias == deleteColumn.Alias)
                set.Add(updateTimeColumn.ColumnName + " = " + AddParameter(command, DateTime.UtcNow, DbType.DateTime));

            command.CommandText = string.Format("UPDATE {0} SET {1} FROM {2} WHERE ({3}) AND {4}",
                deleteColumn.Alias, string.Join(", ", set), from, string.Join(" OR ", matches), string.Join(" AND ", liveConditions));
            // Returns the number of rows marked in the DELSTATUS table.
            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// The live instances whose DELSTATUS is not NotDeleted and, with a date, whose UTS lies
        /// before it.
        /// </summary>
        public List<Guid> GetInstancesMarkedAsDeletedBefore(DateTime? maxDate, SqlConnection connection)
        {
            var command = new SqlCommand { Connection = connection, CommandTimeout = COMMAND_TIMEOUT_SECONDS };
            List<JoinedColumn> columns;
            List<string> liveConditions;
            string from = BuildFromPart(GetChain(connection), connection, out columns, out liveConditions);
            JoinedColumn deleteColumn = FindColumn(columns, Constants.DELSTATUS_PROPERTY_NAME, -1);
            if (deleteColumn == null)
                return new List<Guid>();

            var conditions = new List<string>(liveConditions)
            {
                deleteColumn.QualifiedName + " <> " + AddParameter(command, BaseClass.NotDeletedInfo, DbType.Int32)
            };
            if (maxDate.HasValue)
            {
                JoinedColumn updateTimeColumn = FindColumn(columns, Constants.UTS_PROPERTY_NAME, -1);
                // With a date but no UTS column, the date is dropped and every instance marked as
                // deleted is returned.
                if (updateTimeColumn != null)
                    conditions.Add(updateTimeColumn.QualifiedName + " < " + AddParameter(command, maxDate.Value, DbType.DateTime));
            }
            command.CommandText = string.Format("SELECT t0.{0} FROM {1} WHERE {2}", Constants.ID_COLUMN_NAME, from, string.Join(" AND ", conditions));
            return ReadIds(command);
        }

        /// <summary>
        /// Deletes the rows of the instances from the tables of the chain and of every meta class
        /// derived from this one.
        /// </summary>
        public int HardDelete(List<Guid> uids, SqlConnection connection)
        {
            if (uids == null || uids.Count == 0)
                return 0;
            // The root-to-this tables plus every derived table, so no table keeps a part of a
            // removed instance.
            var tables = GetChain(connection).Select(dao => dao.TableName).ToList();
            tables.AddRange(GetDerivedEntityIds(MetaClassID, connection).Select(TableManipulator.ConvertToTableName));

            int deleted = 0;
            foreach (string table in tables.Distinct())
            {
                // A new command per table, so its IN list parameters start again at @p0.
                var command = new SqlCommand { Connection = connection, CommandTimeout = COMMAND_TIMEOUT_SECONDS };
                command.CommandText = string.Format("DELETE FROM {0} WHERE {1}", table,
                    InCondition(Constants.ID_COLUMN_NAME, uids.Cast<object>(), DbType.Guid, command, false));
                int rows = command.ExecuteNonQuery();
                // The count returned is the number of rows removed from this class's own table;
                // the other tables' counts are not added.
                if (table == TableName)
                    deleted = rows;
            }
            return deleted;
        }

        /// <summary>
        /// Deletes every instance of this meta class, or only those marked as deleted.
        /// </summary>
        public int HardDelete(SqlConnection connection, bool onlyMarkedAsDeleted = true)
        {
            List<Guid> ids;
            if (onlyMarkedAsDeleted)
            {
                ids = GetInstancesMarkedAsDeletedBefore(null, connection);
            }
            else
            {
                // Reads this class's own table without an ARCHIVESTATUS filter, so archived rows
                // are deleted as well.
                var command = new SqlCommand(string.Format("SELECT {0} FROM {1}", Constants.ID_COLUMN_NAME, TableName), connection)
                { CommandTimeout = COMMAND_TIMEOUT_SECONDS };
                ids = ReadIds(command);
            }
            int deleted = 0;
            // Deletes in batches of at most 500 ids per IN list: 1200 ids give batches of 500, 500
            // and 200.
            for (int i = 0; i < ids.Count; i += MAX_WHERE_IN_SET_LENGTH)
            {
                deleted += HardDelete(ids.GetRange(i, Math.Min(MAX_WHERE_IN_SET_LENGTH, ids.Count - i)), connection);
            }
            return deleted;
        }

        /// <summary>
        /// The ids of all entity definitions below the given one, depth first.
        /// </summary>
        protected List<Guid> GetDerivedEntityIds(Guid entityDefinitionId, SqlConnection connection)
        {
            var result = new List<Guid>();
            // Depth first: each child is added, then everything below it, before the next child is
            // visited.
            foreach (EntityDefinitionTuple child in DLMProvider.EntityDefinitionDAO.GetEntityDefinitionsByInheritance(entityDefinitionId, connection))
            {
                if (!result.Contains(child.EntityDefinitionId))
                {
                    result.Add(child.EntityDefinitionId);
                    // Ids already collected are skipped, so a class reached over two paths appears
                    // once.
                    result.AddRange(GetDerivedEntityIds(child.EntityDefinitionId, connection).Where(id => !result.Contains(id)));
                }
            }
            return result;
        }

        public bool ArchiveTuplesByMetaId(Guid metaClassId, SqlConnection connection)
        {
            // Matches METAID, so the instances whose own meta class is metaClassId are archived in
            // this table; the result is true however many rows change.
            SetArchiveStatus(Constants.META_ID_COLUMN_NAME, metaClassId, ARCHIVED, connection);
            return true;
        }

        public bool ArchiveTupleById(Guid id, SqlConnection connection)
        {
            SetArchiveStatus(Constants.ID_COLUMN_NAME, id, ARCHIVED, connection);
            return true;
        }

        public bool ReactivateTuplesByMetaId(Guid metaClassId, SqlConnection connection)
        {
            SetArchiveStatus(Constants.META_ID_COLUMN_NAME, metaClassId, LIVE, connection);
            return true;
        }

        protected int SetArchiveStatus(string keyColumn, Guid key, int status, SqlConnection connection)
        {
            // Changes only this class's own table, not the other tables of the chain.
            var command = new SqlCommand(string.Format("UPDATE {0} SET {1} = @status WHERE {2} = @key", TableName, Constants.ARCHIVE_STATUS_COLUMN_NAME, keyColumn), connection)
            { CommandTimeout = COMMAND_TIMEOUT_SECONDS };
            command.Parameters.Add(new SqlParameter("@status", SqlDbType.Int) { Value = status });
            command.Parameters.Add(new SqlParameter("@key", SqlDbType.UniqueIdentifier) { Value = key });
            return command.ExecuteNonQuery();
        }

        #endregion

        #region versions

        /// <summary>
        /// The given instances whose stored VERSION is higher than the version they were loaded
        /// with, i.e. that someone else saved meanwhile.
        /// </summary>
        public List<Guid> SelectOutversionedInstances(CYVIVEXClassList<BaseClass> instances, SqlConnection connection)
        {
            if (instances == null || instances.Count == 0)
                return new List<Guid>();
            var command = new SqlCommand { Connection = connection, CommandTimeout = COMMAND_TIMEOUT_SECONDS };
            List<JoinedColumn> columns;
            List<string> liveConditions;
            string from = BuildFromPart(GetChain(connection), connection, out columns, out liveConditions);
            JoinedColumn versionColumn = FindColumn(columns, Constants.VERSION_PROPERTY_NAME, -1);
            if (versionColumn == null)
                return new List<Guid>();

            // Each instance adds two parameters, its id and the version it was loaded with, e.g.
            // (t0.ID = @p0 AND version > @p1), and the terms are joined by OR.
            var versionConditions = instances.Select(bc => string.Format("(t0.{0} = {1} AND {2} > {3})", Constants.ID_COLUMN_NAME,
                AddParameter(command, bc.UID, DbType.Guid), versionColumn.QualifiedName, AddParameter(command, bc.OriginVersion, DbType.Int32))).ToList();
            command.CommandText = string.Format("SELECT t0.{0} FROM {1} WHERE ({2}) AND {3}", Constants.ID_COLUMN_NAME, from,
                string.Join(" OR ", versionConditions), string.Join(" AND ", liveConditions));
            return ReadIds(command);
        }

        protected static List<Guid> ReadIds(SqlCommand command)
        {
            var result = new List<Guid>();
            using (SqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // The first column must be a non-null Guid; every caller here selects an ID
                    // column as column 0.
                    result.Add(reader.GetGuid(0));
                }
            }
            return result;
        }

        #endregion
    }
}
