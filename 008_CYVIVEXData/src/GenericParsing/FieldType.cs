/*
 * Parser enums: the field layout, delimited or fixed width, and the parser's run state.
 */
namespace GenericParsing
{
    public enum FieldType
    {
        Delimited = 0, 
        FixedWidth = 1
    }

    public enum ParserState
    {
        NoDataSource = 0, 
        Ready = 1, 
        Parsing = 2, 
        Finished = 3
    }
}
