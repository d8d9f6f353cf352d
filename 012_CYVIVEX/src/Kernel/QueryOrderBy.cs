/*
 * One sort entry: a property name paired with an ascending flag.
 */
namespace CYVIVEX.Kernel
{
    public class QueryOrderBy
    {
        public string PropertyName { get; set; }

        public bool Asc { get; set; }
    }
}
