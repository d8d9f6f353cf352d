/*
 * Small SQL fragment nodes that each turn themselves into text through ToString, so a tree of them
 * becomes statement text when the root is rendered. SQLGrouping joins its children with single
 * spaces, and SQLLogicalGrouping also puts a non-empty result in parentheses. The leaf nodes cover
 * constants, AND/OR operators, IN lists, nested single-join conditions, SET assignments, select
 * columns and ORDER BY items. Nodes built on a DBColumnDescriptor take the column name, alias and
 * parameter name from it. SqlSet instead writes its values straight into the text as a literal
 * list.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace CYVIVEX.Data.SQLServer
{
    /// <summary>
    /// Renders Name exactly as given, with no quoting, so it suits keywords, table names and other
    /// fixed text.
    /// </summary>
    internal class SQLConstant : SQLStatement
    {
        public string Name { get; set; }

        public SQLConstant()
        {
        }

        public SQLConstant(string name)
        {
            this.Name = name;
        }

        public override string ToString()
        {
            return Name;
        }

    }

    internal class SQLGrouping : SQLStatement
    {
        /// <summary>
        /// Children keep the order they were added in. Items returns a new array, so changing that
        /// array does not change the grouping.
        /// </summary>
        protected List<SQLStatement> m_items = new List<SQLStatement>();
        public SQLGrouping()
        {
        }

        public SQLGrouping(SQLStatement[] items)
        {
            m_items.AddRange(items);
        }

        public virtual SQLStatement[] Items { get { return m_items.ToArray(); } }

        public virtual void AddItem(SQLStatement item)
        {
            m_items.Add(item);
        }

        /// <summary>
        /// Only a single space goes between items, so operators have to be their own items. For
        /// example, "a", "AND", "b" renders as "a AND b", and an empty grouping renders as "".
        /// </summary>
        public override string ToString()
        {
            string text = "";
            if (m_items.Count > 0)
            {
                text = m_items[0].ToString();
                for (int iLoop = 1; iLoop < m_items.Count; iLoop++)
                {
                    text += " " + m_items[iLoop].ToString();
                }
            }
            return text;
        }
    }

    internal class SQLLogicalGrouping : SQLGrouping
    {
        public SQLLogicalGrouping()
        {
        }

        public SQLLogicalGrouping(SQLStatement[] items) : base(items)
        {
        }

        /// <summary>
        /// An empty grouping gives "" and not "()", so an empty condition group leaves no text in
        /// the statement.
        /// </summary>
        public override string ToString()
        {
            string result = base.ToString();
            if (result.Length > 0) return string.Format("({0})", result);
            return "";
        }
    }

    internal class SQLInStruct : SQLStatement
    {
        public string ColumnName { get; set; }
        public SQLStatement Set { get; set; }

        public SQLInStruct()
        {
        }

        /// <summary>
        /// Only the column name is copied. Renaming the descriptor later does not change this IN
        /// clause.
        /// </summary>
        public SQLInStruct(DBColumnDescriptor column, SQLStatement set)
        {
            this.ColumnName = column.ColumnName;
            this.Set = set;
        }

        public SQLInStruct(string columnName, SQLStatement set)
        {
            this.ColumnName = columnName;
            this.Set = set;
        }

        /// <summary>
        /// Set is put inside parentheses, for example "Id IN (1,2)". Set must be assigned before
        /// this is called.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} IN ({1})", this.ColumnName, this.Set.ToString());
        }
    }

    internal class SQLSingleJoinStruct : SQLStruct
    {

        public SQLStatement SubStatement { get; set; }

        public SQLSingleJoinStruct()
        {
        }

        public SQLSingleJoinStruct(SingleJoinColumnDescriptor singleJoin, SQLStatement subStatement) : base(singleJoin)
        {
            this.SubStatement = subStatement;
        }

        /// <summary>
        /// Returns null when Column is empty or holds some other descriptor type.
        /// </summary>
        public SingleJoinColumnDescriptor SingleJoin
        {
            get
            {
                if (Column != null && Column is SingleJoinColumnDescriptor)
                {
                    return (SingleJoinColumnDescriptor)Column;
                }
                return null;
            }
        }

        /// <summary>
        /// Uses the descriptor's ToString(SQLStatement) overload, because its parameterless
        /// ToString throws NotSupportedException. Without a single-join column the result is "".
        /// </summary>
        public override string ToString()
        {
            var descriptor = this.SingleJoin;

            if(descriptor != null)
            {
                return descriptor.ToString(SubStatement);
            }
            return "";
        }
    }

    internal class SqlSet : SQLStatement
    {
        public string Set { get; set; }

        public SqlSet()
        {
        }

        public SqlSet(string set)
        {
            this.Set = set;
        }

        /// <summary>
        /// Each value is put in single quotes, with any quote inside it doubled. For example, ["a",
        /// "O'Neil"] gives 'a','O''Neil'. A null element gives '', and an empty array gives "".
        /// </summary>
        public virtual void InitWithStringArray(string[] values)
        {
            string setText = "";
            if (values.Length > 0)
            {
                setText = string.Format("'{0}'", values[0]?.Replace("'", "''"));
                for (int iLoop = 1; iLoop < values.Length; iLoop++)
                {
                    setText += string.Format(",'{0}'", values[iLoop]?.Replace("'", "''"));
                }
            }
            this.Set = setText;
        }

        /// <summary>
        /// Values are joined with commas and not quoted, using each element's ToString. For
        /// example, [1, 2] gives "1,2". Every element must be non-null.
        /// </summary>
        public virtual void InitWithArray(object[] values)
        {
            string setText = "";
            if (values.Length > 0)
            {
                setText = string.Format("{0}", values[0].ToString());
                for (int iLoop = 1; iLoop < values.Length; iLoop++)
                {
                    setText += string.Format(",{0}", values[iLoop].ToString());
                }
            }
            this.Set = setText;
        }

        /// <summary>
        /// Same comma joining as the object overload. For example, [3, 5, 8] gives "3,5,8".
        /// </summary>
        public virtual void InitWithArray(int[] values)
        {
            string setText = "";
            if (values.Length > 0)
            {
                setText = string.Format("{0}", values[0].ToString());
                for (int iLoop = 1; iLoop < values.Length; iLoop++)
                {
                    setText += string.Format(",{0}", values[iLoop].ToString());
                }
            }
            this.Set = setText;
        }

        public override string ToString()
        {
            return Set;
        }
    }

    internal class SQLOperator : SQLStatement
    {

        /// <summary>
        /// AND is used when no operator is given.
        /// </summary>
        protected string m_operator = "AND";
        public SQLOperator()
        {
        }

        public SQLOperator(string sOperator)
        {
            this.Operator = sOperator;
        }

        public virtual string Operator { get { return m_operator; } set { m_operator = value; } }

        public override string ToString()
        {
            return this.Operator;
        }
    }

    internal class SQLSelectStruct : SQLStatement
    {
        public DBColumnDescriptor Column { get; set; }

        public SQLSelectStruct()
        {
        }

        public SQLSelectStruct(DBColumnDescriptor column)
        {
            this.Column = column;
        }

        /// <summary>
        /// The descriptor only carries the name. Its value is null and its type is String.
        /// </summary>
        public SQLSelectStruct(string columnName)
        {
            DBColumnDescriptor column = new DBColumnDescriptor(columnName, null, DbType.String);
            this.Column = column;
        }

        /// <summary>
        /// When the alias is set, the output is "name AS alias". A null or empty alias gives just
        /// the column name.
        /// </summary>
        public override string ToString()
        {
            string columnText = Column.ColumnName;
            if (Column.Alias != null && Column.Alias.Length > 0)
            {
                columnText = string.Format("{0} AS {1}", columnText, Column.Alias);
            }
            return columnText;
        }
    }

    internal class SQLSetValueStruct : SQLStruct
    {
        public SQLSetValueStruct()
        {
        }

        public SQLSetValueStruct(DBColumnDescriptor column)
        {
            this.Column = column;
        }

        /// <summary>
        /// An auto-increment column becomes "col = col + 1", which has no parameter. Any other
        /// column is assigned its parameter name. That name gets its numeric token the first time
        /// it is read, so it stays the same for a given descriptor. With no Column the result is
        /// "".
        /// </summary>
        public override string ToString()
        {
            if (Column != null)
            {
                if (Column.AutoIncreaseValue)
                {
                    return string.Format("{0} = {0} + 1", this.Column.ColumnName);
                }
                return string.Format("{0} = {1}", this.Column.ColumnName, this.Column.ParameterName);
            }
            return "";
        }
    }

    internal class SQOrderByStruct : SQLStatement
    {
        public string ColumnName { get; set; }
        public bool SortAscending { get; set; }

        public SQOrderByStruct()
        {
        }

        public SQOrderByStruct(DBColumnDescriptor column, bool ascending)
        {
            this.ColumnName = column.ColumnName;
            this.SortAscending = ascending;
        }

        public SQOrderByStruct(string column, bool ascending)
        {
            this.ColumnName = column;
            this.SortAscending = ascending;
        }

        /// <summary>
        /// For example, ("Name", false) renders as "Name DESC".
        /// </summary>
        public override string ToString()
        {
            string column = this.ColumnName;
            if (SortAscending) return column + " ASC";
            return column + " DESC";
        }
    }
}
