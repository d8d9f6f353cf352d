using System;
using System.Data;
using CYVIVEX.Kernel;
using CYVIVEX.Data.Utility;

namespace CYVIVEX.Data.SQLServer
{
    /// <summary>
    /// Describes one column together with its value, its type and how it compares. It renders as a
    /// SQL condition, a parameter, a column type or an index type.
    /// </summary>
    public class DBColumnDescriptor : IColumnDescriptor
    {
        /// <summary>
        /// Strings longer than this get no index; see IndexType.
        /// </summary>
        public const int MAX_STRINGLEN_FOR_INDEX = 2000;
        public const int MAX_STRINGLEN = 4000;

        #region setup
        /// <param name="name">columns name</param>
        /// <param name="value">value for this column. Supports only DBNull, int, Guid, bool, DateTime, string</param>
        /// <param name="dbType">underlying dbType.</param>
        public DBColumnDescriptor(string name, object value, DbType dbType, TimeZoneInfo timeZoneInfo = null)
        {
            this.DatabaseTimeZoneInfo = timeZoneInfo;
            ColumnName = name;
            DataBaseType = dbType;
            ColumnValue = value;
            Alias = "";
        }

        /// <param name="name">columns name</param>
        /// <param name="value">value for this column. Supports only DBNull, int, Guid, bool, DateTime, string</param>
        /// <param name="propertyType">propertyType</param>
        public DBColumnDescriptor(string name, object value, PropertyTypes propertyType, TimeZoneInfo timeZoneInfo = null)
        {
            this.DatabaseTimeZoneInfo = timeZoneInfo;
            ColumnName = name;
            // The property type is translated first, because the ColumnValue setter below depends
            // on DataBaseType.
            DataBaseType = TranslateToDataBaseType(propertyType);
            ColumnValue = value;
            Alias = "";
        }

        protected string m_operator = "=";

        /// <summary>
        /// interval between 0 and int.MaxValue
        /// </summary>
        protected static int TOKEN;

        /// <summary>
        /// generates the next continues token and starts with 0 again if int.maxValue is reached.
        /// </summary>
        public static int NextToken()
        {
            // Wraps to 0 instead of overflowing. For example, at int.MaxValue the next call
            // returns 0 and leaves the counter at 1.
            if (DBColumnDescriptor.TOKEN == Int32.MaxValue) DBColumnDescriptor.TOKEN = 0;
            return DBColumnDescriptor.TOKEN++;
        }

        #endregion

        protected object m_colValue = null;

        //---------------------------------------------
        #region value

        /// <summary>
        /// the columns value
        /// </summary>
        public virtual object ColumnValue
        {
            get
            {
                //Hack: SQL cannot compare "0" (01.01.0001 00:00:00) to DateTime therefore index is not used correctly.
                if (this.DataBaseType == DbType.DateTime && !(m_colValue is DBNull) && (Convert.ToDateTime(m_colValue).Equals(new DateTime(0))))
                {
                    return null;
                }

                // For LIKE, a trailing % makes this a prefix match. For example, "abc" is sent as
                // "abc%".
                if (DataBaseType == DbType.String && LikeOperator)
                {
                    string str = m_colValue?.ToString();
                    str += "%";
                    return str;
                }

                return m_colValue;
            }
            set
            {
                m_colValue = value;
                if (value != null)
                {
                    // Only non-default DateTimes are converted from UTC to the database time zone.
                    // The default value is stored as it is.
                    if (this.DataBaseType == DbType.DateTime && value is DateTime && !value.Equals(new DateTime(0)))
                    {
                        m_colValue = TimeZoneFix.ConvertFromUTCToSQLDateTime((DateTime)value, this.DatabaseTimeZoneInfo);
                    }

                    else if (DataBaseType == DbType.Guid && value.Equals(Guid.Empty))
                    {
                        m_colValue = null;
                    }
                    else if (DataBaseType == DbType.Double)
                    {
                        // Infinity and NaN cannot be stored in a SQL FLOAT, so they are stored as
                        // null.
                        if (value.Equals(double.NegativeInfinity) || value.Equals(double.PositiveInfinity) || value.Equals(double.NaN))
                        {
                            m_colValue = null;
                        }
                    }
                }
            }
        }
        #endregion

        //---------------------------------------------
        #region parameter
        public virtual bool SupportsParameter
        {
            get
            {
                return true;
            }
        }

        int parameterNameToken = -1;

        /// <summary>
        /// The token is drawn lazily and kept, so every reading of ParameterName returns the same
        /// name for this instance.
        /// </summary>
        protected virtual int ParamterToken
        {
            get
            {
                if (parameterNameToken < 0)
                {
                    parameterNameToken = DBColumnDescriptor.NextToken();
                }
                return parameterNameToken;
            }
        }

        public virtual string ParameterName
        {
            get
            {
                // For example, column "NAME" with token 7 gives "@NAME_7". The token keeps the
                // same column used twice in one statement from colliding.
                return string.Format("@{0}_{1}", ColumnName, ParamterToken);
            }
        }
        #endregion

        //---------------------------------------------
        #region binding

        public static DbType TranslateToDataBaseType(PropertyTypes propertyType)
        {
            var res = DbType.String;
            switch (propertyType)
            {
                case PropertyTypes.pBoolean:
                    res = DbType.Boolean;
                    break;
                case PropertyTypes.pInteger:
                // A selective value is its item's number (a lookup column converts to a number).
                case PropertyTypes.Selective:
                    res = DbType.Int32;
                    break;
                case PropertyTypes.pDouble:
                case PropertyTypes.pMultiDouble:
                    res = DbType.Double;
                    break;
                case PropertyTypes.pString:
                    res = DbType.String;
                    break;
                case PropertyTypes.pGuid:
                case PropertyTypes.Reference:
                    res = DbType.Guid;
                    break;
                case PropertyTypes.pDateTime:
                    res = DbType.DateTime;
                    break;
                // Multi-value integer, Guid and string properties are stored as strings.
                case PropertyTypes.pMultiInteger:
                case PropertyTypes.pMultiGuid:
                case PropertyTypes.pMultiString:
                    res = DbType.String;
                    break;
                case PropertyTypes.pXml:
                    res = DbType.Xml;
                    // Blobs map to Object, which ColumnTypeText and SandBoxPropertyFunctionName
                    // render as GEOGRAPHY.
                    break;
                case PropertyTypes.pBlob:
                    res = DbType.Object;
                    break;
                case PropertyTypes.pHTML:
                    res = DbType.Xml;
                    break;
                case PropertyTypes.pLongInteger:
                    res = DbType.Int64;
                    break;
            }
            return res;
        }


        /// <summary>
        /// function supporting sand box property access.
        /// 
        /// This function will break SQL standard since it is not deterministic
        /// </summary>
        public virtual string SandBoxPropertyFunctionName()
        {
            DbType type = this.DataBaseType;

            var name = "dbo.GetProperty";
            switch (type)
            {
                case DbType.Boolean:
                    return name + "BIT";
                case DbType.Date:
                case DbType.DateTime:
                    return name + "DATETIME";
                case DbType.Double:
                    return name + "DOUBLE";
                case DbType.Guid:
                    return name + "GUID";
                case DbType.Int16:
                case DbType.Int32:
                case DbType.Int64:
                    return name + "INT";
                case DbType.String:
                    return name + "STR";
                case DbType.Xml:
                    return name + "XML";
                case DbType.Object:
                    return name + "GEOGRAPHY";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Getting the corresponding SQL-Server type for this column
        /// </summary>
        public virtual string ColumnTypeText()
        {
            DbType type = this.DataBaseType;
            switch (type)
            {
                case DbType.Boolean:
                    return "BIT";
                case DbType.Date:
                case DbType.DateTime:
                    return "DATETIME";
                case DbType.Double:
                    return "FLOAT";
                case DbType.Guid:
                    return "UNIQUEIDENTIFIER";
                case DbType.Int16:
                case DbType.Int32:
                case DbType.Int64:
                    // Int64 gets BIGINT, so 64-bit values fit; the smaller integers get int.
                    return type == DbType.Int64 ? "BIGINT" : "int";
                case DbType.String:
                    // A MaxStringLength of 0 or less gives NVARCHAR(MAX).
                    if (this.MaxStringLength > 0)
                    {
                        return "NVARCHAR(" + this.MaxStringLength.ToString() + ")";
                    }
                    return "NVARCHAR(MAX)";
                case DbType.Xml:
                    return "xml";
                case DbType.Object:
                    return "GEOGRAPHY";
                default:
                    return "";
            }
        }
        #endregion

        #region comparison operation

        //---------------------------------------------
        #region operator

        public virtual string Operator
        {
            get
            {
                // A null value turns "=" into IS NULL and "!=" or "<>" into IS NOT NULL. Any other
                // operator is kept, and LIKE can still override it below.
                if (this.ColumnValue == null)
                {
                    if (m_operator == "=") return "IS NULL";
                    if (m_operator == "!=" || m_operator == "<>") return "IS NOT NULL";
                }

                if (LikeOperator) return "LIKE";

                return this.m_operator;
            }
            set
            {
                this.m_operator = value;
            }
        }
        #endregion
        //---------------------------------------------
        #region indexType

        DBIndexType m_indexType;

        public virtual void SetIndexType(DBIndexType type)
        {
            this.m_indexType = type;
        }

        public virtual void SetIndexType(PropertyIndexTypes type)
        {
            switch (type)
            {
                case PropertyIndexTypes.noIndex:
                    SetIndexType(DBIndexType.noIndex);
                    break;
                case PropertyIndexTypes.unique:
                    SetIndexType(DBIndexType.uniqueValues);
                    break;
                case PropertyIndexTypes.notUnique:
                    SetIndexType(DBIndexType.notUniqueValues);
                    break;
                default:
                    break;
            }
        }

        public virtual DBIndexType IndexType
        {
            get
            {
                // If no index type was set, Guid columns get a non-unique index and every other
                // type gets none.
                if (this.m_indexType == DBIndexType.unkown)
                {
                    if (DataBaseType == DbType.Guid)
                    {
                        return DBIndexType.notUniqueValues;
                    }
                    return DBIndexType.noIndex;
                }
                // Long strings never get an index, whatever type was set. For example, length 4000
                // is over the limit of 2000.
                if (this.DataBaseType == DbType.String && this.MaxStringLength > DBColumnDescriptor.MAX_STRINGLEN_FOR_INDEX)
                {
                    return DBIndexType.noIndex;
                }
                return this.m_indexType;
            }
        }
        #endregion
        //---------------------------------------------
        #endregion
        #region auto increment

        public bool AutoIncreaseValue { get; set; }

        #endregion

        #region changed value
        public object PreviousValue { get; set; }
        public bool LogChangedValue { get; set; }
        internal DateTime? ChangeLogTS { get; set; }
        internal DateTime? ValidationTS { get; set; }
        internal Guid? ValidationLogin { get; set; }
        #endregion

        #region common

        /// <summary>
        /// simple string version of the column name
        /// for update and queries
        /// </summary>
        public virtual string ColumnName { get; set; }

        /// <summary>
        /// basic dbType
        /// </summary>
        public virtual DbType DataBaseType { get; set; }

        /// <summary>
        /// SQL condition text for this column descriptor
        /// </summary>
        public override string ToString()
        {
            if (ColumnValue == null)
            {
                // A null value has no parameter, so the result is only the column and IS NULL or
                // IS NOT NULL.
                return string.Format("{0} {1}", ColumnName, this.Operator).TrimEnd();
            }
            else
            {
                return string.Format("{0} {1} {2}", ColumnName, this.Operator, this.ParameterName).TrimEnd();
            }
        }

        /// <summary>
        /// Alias used for a SQL Query.
        /// </summary>
        public virtual string Alias { get; set; }

        /// <summary>
        /// using the like operator
        /// </summary>
        public virtual bool LikeOperator { get; set; }

        /// <summary>
        /// flag that indicates whether this column is the 
        /// primary key or not.
        /// </summary>
        internal virtual bool IsPrimary { get; set; }

        /// <summary>
        /// max length of the string.
        /// default is 0, indicating the maximum possible length
        /// </summary>
        public virtual int MaxStringLength { get; set; }

        private TimeZoneInfo DatabaseTimeZoneInfo { get; set; }
        #endregion
    }
    #region support classes
    /// <summary>
    /// Column descriptor that requests the maximum value of a given column. With all 
    /// conditions applied except none for this column.
    /// </summary>
    public class MaxValueColumnDescriptor : DBColumnDescriptor
    {
        /// <summary>
        /// id of the entity that represents the type of which max should be calculated.
        /// </summary>
        Guid ID { get; set; }
        /// <summary>
        /// table name holding the information.
        /// </summary>
        string TableName { get; set; }

        /// <summary>
        /// Constructor of the MaxValueColumnDescriptor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="id"></param>
        /// <param name="tableName"></param>
        /// <param name="dbType"></param>
        public MaxValueColumnDescriptor(string name, Guid id, string tableName, DbType dbType, TimeZoneInfo timeZoneInfo) : base(name, null, dbType, timeZoneInfo)
        {
            ID = id;
            TableName = tableName;
        }

        /// <summary>
        /// Statement that goes to the where clause
        /// 
        /// where npn_mp_position = (select isnull(max(npn_mp_position),0)+1 from NPN_Propertylink where id = 'someguid')
        /// where :npn_mp_position is bound to 8
        /// </summary>
        public override string ToString()
        {
            // The subquery is inlined in place of a parameter. It returns the current maximum plus
            // one, or 1 when no rows match.
            return string.Format("{0} {1} {2}", ColumnName, this.m_operator, this.ParameterName);
        }

        public override string ParameterName
        {
            get
            {
                // The table name and id are put into the text directly; no parameter is bound.
                return string.Format("(select isnull(max({0}),0)+1 from {1} where id = '{2}')", ColumnName, TableName, ID);
            }
        }

        public override bool SupportsParameter
        {
            get
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Used for Sub selects (nested queries). Works like LogicalColumnDescriptor but 
    /// it allows for a compare foncition to a nested query.
    /// 
    /// ""where npn_mp_pname in  (select ... from ... where ...)"
    /// where npn_mp_pname is bound to "npn_mp_pname" and compare_property_name bound to (select ... from ... where ...)
    /// </summary>
    public class SingleJoinColumnDescriptor : LogicalColumnDescriptor
    {
        /// <summary>
        /// dbtype: 
        /// pUser       Guid
        /// pString     string
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="compareColumnName"></param>
        /// <param name="type"></param>
        public SingleJoinColumnDescriptor(string columnName, string compareColumnName, PropertyTypes type, TimeZoneInfo info) : base(columnName, compareColumnName, type, info)
        {
        }

        /// <summary>
        /// query that gets nested inside
        /// </summary>
        public virtual Query Query { get; set; }

        public override string ToString()
        {
            // Rendering needs the nested statement, so use ToString(SQLStatement) instead.
            throw new NotSupportedException();
        }

        internal virtual string ToString(SQLStatement subStatement)
        {
            return string.Format("{0} {1} ({2})", ColumnName, this.Operator, subStatement.ToString()).TrimEnd();
        }
    }

    /// <summary>
    /// Used for comparision of two properties. The left hand operandm usually is a user defined value.
    /// The right hand operand a system defined value.
    /// 
    /// where  ("npn_mp_propertyValueLVarch" = '' or "npn_mp_propertyValueLVarch" like '')
    /// where :npn_mp_propertyValueLVarch is bound to "npn_mp_propertyValueLVarch" and :npn_dv_propertyValueLVarch bound to ''    ///
    /// </summary>
    public class LogicalColumnDescriptor : DBColumnDescriptor
    {
        /// <summary>
        /// dbtype: 
        /// pUser       Guid
        /// pString     string
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="compareColumnName"></param>
        /// <param name="type"></param>
        public LogicalColumnDescriptor(string columnName, string compareColumnName, PropertyTypes type, TimeZoneInfo timeZoneInfo) : base(columnName, null, type, timeZoneInfo)
        {
            ComparePropertyName = compareColumnName;
        }

        /// <summary>
        /// indicates to use the comparison column.
        /// </summary>
        public string ComparePropertyName { get; set; }

        /// <summary>
        /// The base null handling is skipped: the other operand is a column, so the value is always
        /// null.
        /// </summary>
        public override string Operator
        {
            get
            {
                if (LikeOperator) return "LIKE";
                return this.m_operator;
            }
            set
            {
                base.Operator = value;
            }
        }

        public override string ToString()
        {
            if (!string.IsNullOrEmpty(ComparePropertyName))
            {
                // Compares against another column name, not against a parameter.
                return string.Format("{0} {1} {2}", ColumnName, this.Operator, ComparePropertyName).TrimEnd();
            }
            else
            {
                return string.Format("{0} {1}", ColumnName, this.Operator).TrimEnd();
            }
        }
    }

    /// <summary>
    /// used for geography data. Requires different SQL representation 
    /// because of a namespace language conflic.
    /// 
    /// "where npn_ge_geographydata = geography::STPointFromText('POINT(7.2911738 43.73751513)',4326)"
    /// where :npn_ge_geographydata bound to geography::STPointFromText('POINT(7.2911738 43.73751513)',4326)    ///
    /// </summary>
    public class GeographyColumnDescriptor : DBColumnDescriptor
    {
        public Kernel.Geography.Geography Geography { get; set; }

        /// <param name="name"></param>
        /// <param name="geography"></param>
        /// <param name="timeZoneInfo"></param>
        public GeographyColumnDescriptor(string name, Kernel.Geography.Geography geography, TimeZoneInfo timeZoneInfo) : base(name, geography, DbType.Object, timeZoneInfo)
        {
            this.Geography = geography;
        }

        /// <summary>
        /// The geography is inlined as SQL text through ParameterName, so no parameter is bound.
        /// </summary>
        public override bool SupportsParameter
        {
            get
            {
                return false;
            }
        }

        public override string ParameterName
        {
            get
            {
                return GeographySqlString();
            }
        }

        private string GeographySqlString()
        {
            if (this.Geography == null)
            {
                // A null geography is written as a SQL NULL literal.
                return "NULL";
            }
            return GeographyConverter.ConvertToSQLString(this.Geography);
        }
    }
    #endregion

}
