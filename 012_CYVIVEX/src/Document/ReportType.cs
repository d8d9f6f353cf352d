/*
 * Kinds of report documents, with Unknown as the zero default.
 */
namespace CYVIVEX.Document
{
    public enum ReportType
    {
        Unknown,
        Excel,
        Visio,
        ExcelWithMacro,
    }
}
