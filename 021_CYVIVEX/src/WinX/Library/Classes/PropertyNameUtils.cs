using System;
using System.Linq.Expressions;

namespace CYVIVEX.WinX.Library.Classes
{
    /// <summary>
    /// Names of properties taken from lambda expressions, so a renamed property stays matched.
    /// </summary>
    public static class PropertyNameUtils
    {
        public static string PropertyName<T>(Expression<Func<T, object>> expression)
        {
            var memberExpression = expression.Body as MemberExpression;
            if (memberExpression == null)
            {
                // A value-type member arrives wrapped in a Convert node.
                memberExpression = ((UnaryExpression)expression.Body).Operand as MemberExpression;
            }

            return memberExpression.Member.Name;
        }
    }
}
