/*
 * Returns the member name from a lambda such as x => x.Name.
 */
using System;
using System.Linq.Expressions;

namespace CYVIVEX.Library.Classes
{
    public static class PropertyNameUtils
    {
        public static string PropertyName<T>(Expression<Func<T, object>> expression)
        {
            // this bit handles value-type members
            var memberExpression = expression.Body as MemberExpression;
            if (memberExpression == null)
            {
                // Value-type members come wrapped in a conversion node; any other body shape makes
                // this cast throw.
                memberExpression = ((UnaryExpression) expression.Body).Operand as MemberExpression;
            }

            return memberExpression.Member.Name;
        }
    }
}
