/*
 * Lets a query scope resolve filter properties by name and choose which properties take their
 * value from the query instance.
 */
using CYVIVEX.Kernel;


namespace CYVIVEX.Content.ACM
{
    interface ICustomQueryScope
    {
        MetaProperty GetFilterClassMetaPropertyCustom(string name);

        bool TakePropertyValueFromQueryInstanceCustom(IQuery query, MetaProperty mp);
    }
}
