/*
 * Wraps one SqlCommand, possibly several statements joined by newlines, whose parameters are
 * addressed by property assignment keys instead of by position. The constructor or AddCommand
 * collects SQL text and column descriptors; Initialize then builds the command and its parameters
 * in a fixed order and records, per key, the parameter positions each one fills. ExecuteNonQuery
 * and ExecuteReader bind the caller's connection, copy values through that mapping and prepare the
 * command on first use. The command, mapping and prepared flag are shared state guarded by locking
 * the instance, and Initialize must run before either execute method.
 */
using CYVIVEX.Data.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using CYVIVEX.Data.DynamicLiveMode.Analysis.DTO;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Data.DynamicLiveMode.ModelAdaption;
using CYVIVEX.Data.SQLServer;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.DynamicLiveMode.DAO
{
    public class PreparedStatementAdapter
    {
        /// <summary>
        /// Applied as CommandTimeout to the command built in Initialize.
        /// </summary>
        public const int COMMAND_TIMEOUT_SECONDS = 180; // 3 minutes

        // Max parameter size is either being inferred from the property type or the column window size
        // so we need to set this to the single column maximum for unicode types
        private const int MAX_PARAMETER_SIZE = 1024*1024*1024;

        private readonly DynamicLiveModeProvider _dlmProvider;
        /// <summary>
        /// Keyed by property id; this dictionary's iteration order decides the positions of the
        /// column parameters after the implicit ones.
        /// </summary>
        private Dictionary<Guid, PropertyColumnDetails> _columnDescriptors;
        /// <summary>
        /// Maps each key to every parameter position it feeds; a list is needed because the same
        /// property name and index can appear in several combined statements and must receive one
        /// value in all of them.
        /// </summary>
        private Dictionary<PropertyAssignmentKey, List<int>> _indexMapping;
        private string _sqlStr;
        private List<PropertyColumnDetails> _namedColumns;
        private SqlCommand _preparedStmt;
        private readonly bool _prepare;
        private bool _isPrepared;
        /// <summary>
        /// These three flags decide which implicit leading parameters Initialize creates; being
        /// readonly, they are fixed once the constructor finishes.
        /// </summary>
        private readonly bool _implicitelyRequiresIdColumn = true;
        private readonly bool _implicitelyRequiresMetaIdColumn = true;
        private readonly bool _implicitelyRequiresArchiveStatusColumn = false;

        /// <summary>
        /// Takes a complete SQL text; passing prepare false keeps AssignParamsAndPrepareIfNecessary
        /// from calling SqlCommand.Prepare.
        /// </summary>
        public PreparedStatementAdapter(DynamicLiveModeProvider dlmProvider,
            string sqlStr,
            Dictionary<Guid, PropertyColumnDetails> columnDescriptors,
            bool implicitelyRequiresIdColumn = true,
            bool implicitelyRequiresMetaIdColumn = true,
            bool implicitelyRequiresArchiveStatusColumn = false,
            List<PropertyColumnDetails> uniquelyNamedColumns = null,
            bool prepare = true)
        {
            _dlmProvider = dlmProvider;
            _columnDescriptors = columnDescriptors;
            _sqlStr = sqlStr;
            _implicitelyRequiresArchiveStatusColumn = implicitelyRequiresArchiveStatusColumn;
            _implicitelyRequiresIdColumn = implicitelyRequiresIdColumn;
            _implicitelyRequiresMetaIdColumn = implicitelyRequiresMetaIdColumn;
            _namedColumns = uniquelyNamedColumns;
            _prepare = prepare;
        }

        /// <summary>
        /// Starts with empty SQL and descriptors to be built up with AddCommand; _prepare keeps its
        /// default false here, so commands built this way are never prepared.
        /// </summary>
        public PreparedStatementAdapter(DynamicLiveModeProvider dlmProvider,
            bool implicitelyRequiresIdColumn = true,
            bool implicitelyRequiresMetaIdColumn = true,
            bool implicitelyRequiresArchiveStatusColumn = false,
            List<PropertyColumnDetails> uniquelyNamedColumns = null)
        {
            _dlmProvider = dlmProvider;
            _columnDescriptors = new Dictionary<Guid, PropertyColumnDetails>();
            _sqlStr = string.Empty;
            _implicitelyRequiresArchiveStatusColumn = implicitelyRequiresArchiveStatusColumn;
            _implicitelyRequiresIdColumn = implicitelyRequiresIdColumn;
            _implicitelyRequiresMetaIdColumn = implicitelyRequiresMetaIdColumn;
            _namedColumns = uniquelyNamedColumns;
        }

        /// <summary>
        /// Must be called before Initialize, since later text and descriptors are not in the built
        /// command. A property id already present makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public void AddCommand(string sqlStr, Dictionary<Guid, PropertyColumnDetails> columnDescriptors)
        {
            if (!string.IsNullOrEmpty(_sqlStr))
            {
                _sqlStr += "\n";
            }
            _sqlStr += sqlStr;
            foreach (var columnDescriptor in columnDescriptors.Keys)
            {
                _columnDescriptors.Add(columnDescriptor, columnDescriptors[columnDescriptor]);
            }
        }

        public void Initialize()
        {
            // Takes the same instance lock as the execute methods, so rebuilding cannot interleave
            // with an execution.
            lock (this)
            {
                // Each call replaces the command and the mapping built by an earlier call.
                _preparedStmt = new SqlCommand(_sqlStr);
                _preparedStmt.CommandTimeout = COMMAND_TIMEOUT_SECONDS;
                _indexMapping = new Dictionary<PropertyAssignmentKey, List<int>>();
                // pos is the index of the next parameter and the value stored in the mapping; with
                // all three implicit flags on, ARCHIVESTATUS gets 0, ID 1, METAID 2 and the first
                // descriptor column 3.
                var pos = 0;

                if (_implicitelyRequiresArchiveStatusColumn)
                {
                    // Implicit parameters are keyed by name with Index -1, and callers must supply
                    // values under exactly that key.
                    _indexMapping.Add(new PropertyAssignmentKey
                    {
                        PropertyName = "ARCHIVESTATUS",
                        Index = -1
                    }, new List<int>(new[] {pos}));
                    var archiveStatusColParam = new SqlParameter
                    {
                        ParameterName = "ARCHIVESTATUS",
                        DbType = DbType.Int32
                    };
                    _preparedStmt.Parameters.Add(archiveStatusColParam);
                    pos++;
                }

                if (_implicitelyRequiresIdColumn)
                {
                    _indexMapping.Add(new PropertyAssignmentKey
                    {
                        PropertyName = "ID",
                        Index = -1
                    }, new List<int>(new[] {pos}));
                    var idParam = new SqlParameter
                    {
                        ParameterName = "ID",
                        DbType = DbType.Guid
                    };
                    _preparedStmt.Parameters.Add(idParam);
                    pos++;
                }

                if (_implicitelyRequiresMetaIdColumn)
                {
                    _indexMapping.Add(new PropertyAssignmentKey
                    {
                        PropertyName = "METAID",
                        Index = -1
                    }, new List<int>(new[] {pos}));
                    var metaIdCol = new SqlParameter
                    {
                        ParameterName = "METAID",
                        DbType = DbType.Guid
                    };
                    _preparedStmt.Parameters.Add(metaIdCol);
                    pos++;
                }

                if (_columnDescriptors != null)
                {
                    // Add the columns
                    foreach (var colPropId in _columnDescriptors.Keys)
                    {
                        var propFromDef = _columnDescriptors[colPropId];
                        PropertyTypes propType = propFromDef.PropertyType;
                        // The DbType comes from the adaption manager, and DbType.Object is handled
                        // as a user-defined type.
                        var dbtype = _dlmProvider.DatabaseAdaptionManager.ConvertToDBType(propType);
                        var param = new SqlParameter
                        {
                            ParameterName = TableManipulator.ConvertToColumnName(colPropId),
                        };
                        if (dbtype == DbType.Object)
                        {
                            param.SqlDbType = SqlDbType.Udt;
                            param.UdtTypeName = SQLStatement.ConvertToColumnTypeString(dbtype);
                        }
                        else
                        {
                            param.DbType = dbtype;
                        }
                        // Variable-length types get an explicit Size, the column width when
                        // positive and otherwise MAX_PARAMETER_SIZE, because SqlCommand.Prepare
                        // requires a non-zero size on every variable-length parameter.
                        if ((DbType.String == dbtype) ||
                            (DbType.Xml == dbtype) ||
                            (DbType.Binary == dbtype) ||
                            (DbType.Object == dbtype))
                        {
                            if (propFromDef.ColumnWidth > 0)
                                param.Size = propFromDef.ColumnWidth;
                            else
                                param.Size = MAX_PARAMETER_SIZE;
                        }
                        _preparedStmt.Parameters.Add(param);
                        // The key uses property name and index, not the id, so descriptors with
                        // different ids but the same name and index merge into one key and receive
                        // the same value.
                        var key = new PropertyAssignmentKey
                        {
                            PropertyName = propFromDef.PropertyName,
                            Index = propFromDef.Index
                        };

                        List<int> indexes;
                        if (_indexMapping.ContainsKey(key))
                        {
                            indexes = _indexMapping[key];
                        }
                        else
                        {
                            indexes = new List<int>();
                            _indexMapping.Add(key, indexes);
                        }

                        indexes.Add(pos); // Add will append to the back of the list, so the first param is added first, second added second, etc.
                        pos++;
                    }
                }

                // Add any parameters that are tagged with a name.
                if (_namedColumns != null)
                {
                    foreach (PropertyColumnDetails column in _namedColumns)
                    {
                        PropertyTypes propType = column.PropertyType;
                        var dbtype = _dlmProvider.DatabaseAdaptionManager.ConvertToDBType(propType);
                        var param = new SqlParameter
                        {
                            ParameterName = column.PropertyName
                        };

                        if (dbtype == DbType.Object)
                        {
                            param.SqlDbType = SqlDbType.Udt;
                            param.UdtTypeName = SQLStatement.ConvertToColumnTypeString(dbtype);
                        }
                        else
                        {
                            param.DbType = dbtype;
                        }

                        // Unlike descriptor columns, named columns without a width fall back to
                        // MAX_PARAMETER_SIZE only for Timestamp properties and to 8000 for every
                        // other variable-length type.
                        if ((DbType.String == dbtype) ||
                            (DbType.Xml == dbtype) ||
                            (DbType.Binary == dbtype) ||
                            (DbType.Object == dbtype))
                        {
                            if (column.ColumnWidth > 0)
                            {
                                param.Size = column.ColumnWidth;
                            }
                            else if (propType == PropertyTypes.Timestamp)
                            {
                                param.Size = MAX_PARAMETER_SIZE;
                            }
                            else
                            {
                                param.Size = 8000;
                            }
                        }

                        _preparedStmt.Parameters.Add(param);
                        // Add throws if a named column's key is already mapped, unlike the
                        // descriptor loop above, which appends to the existing list.
                        _indexMapping.Add(new PropertyAssignmentKey
                        {
                            PropertyName = column.PropertyName,
                            Index = column.Index
                        }, new List<int>(new[] { pos }));
                        pos++;
                    }
                }
            }
        }

        /// <summary>
        /// Every key passed must exist in the mapping or the indexer throws KeyNotFoundException.
        /// Values are converted with the database time zone, or with UTC when forceUTC is set.
        /// </summary>
        protected void AssignParamsAndPrepareIfNecessary(Dictionary<PropertyAssignmentKey, object> parametersByPropertyName, bool forceUTC = false)
        {
            var timeZone = forceUTC ? TimeZoneInfo.Utc : _dlmProvider.Environment.CYVIVEXDataFactory().DatabaseTimeZone;

            var key = new PropertyAssignmentKey
            {
                PropertyName = "ARCHIVESTATUS",
                Index = -1
            };
            // for archivestatus=-1, if it's not set explicitly then we can assume it's 0, which is the common case
            if (_implicitelyRequiresArchiveStatusColumn && (!parametersByPropertyName.ContainsKey(key)))
            {
                // Position of the archive status parameter, which is 0 whenever that flag is on,
                // because it is added first.
                int param = Enumerable.First(_indexMapping[key]);
                _preparedStmt.Parameters[param].Value = 0;
            }

            // Parameters are reused across executions, so any key not supplied now keeps the value
            // set on an earlier call.
            foreach (var key2 in parametersByPropertyName.Keys)
            {
                var val = parametersByPropertyName[key2];
                var vals = _indexMapping[key2];

                foreach (var valKey in vals)
                {
                    // Every position mapped to the key receives the same converted value.
                    _preparedStmt.Parameters[valKey].Value = DBUtils.EnsureValidDatabaseValue(val, timeZone);
                }
            }

            // Prepare runs once per adapter, on the first execution, against the connection bound
            // just before.
            if (_prepare && !_isPrepared)
            {
                _preparedStmt.Prepare();
                _isPrepared = true;
            }
        }

        public int ExecuteNonQuery(Dictionary<PropertyAssignmentKey, object> parametersByPropertyName, SqlConnection connection, bool forceUTC = false)
        {
            lock (this)
            {
                // The command is rebound to the caller's connection on each execution, and that
                // connection must be open.
                _preparedStmt.Connection = connection;
                AssignParamsAndPrepareIfNecessary(parametersByPropertyName, forceUTC);
                return _preparedStmt.ExecuteNonQuery();
            }
        }

        public SqlDataReader ExecuteReader(Dictionary<PropertyAssignmentKey, object> parametersByPropertyName, SqlConnection connection, bool forceUTC = false)
        {
	        lock (this)
	        {
				SqlDataReader reader = null;
				_preparedStmt.Connection = connection;
				AssignParamsAndPrepareIfNecessary(parametersByPropertyName, forceUTC);
				try
				{
					// On failure the exception is logged and null is returned rather than thrown,
					// so callers must check for null; on success the caller receives the open
					// reader and is responsible for disposing it.
					reader = _preparedStmt.ExecuteReader();
				}
				catch (Exception ex)
				{
					CYVIVEXKernel.LogException(LogSeverity.ERROR, this, ex);
				}
				return reader;
			}
        }
    }
}
