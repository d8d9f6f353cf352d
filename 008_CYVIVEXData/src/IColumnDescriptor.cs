/*
 * Describes one column for building a command: its value, parameter name, operator, index type and
 * auto-increase flag.
 */
namespace CYVIVEX.Data
{
    public interface IColumnDescriptor
    {
        object ColumnValue { get; }

        string ParameterName { get; }

        string SandBoxPropertyFunctionName();

        string Operator { get; set; }

        DBIndexType IndexType { get; }

        bool AutoIncreaseValue { get; }
    }
}
