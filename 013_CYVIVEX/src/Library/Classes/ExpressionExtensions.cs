using System;
using System.Linq.Expressions;
using System.Reflection;

namespace CYVIVEX.Library.Classes
{
    public static class TypeExtensions
    {
        /// <summary>
        /// Walks the class chain upward from the runtime type, so a type that derives from
        /// List&lt;int&gt; matches typeof(List&lt;&gt;). Interfaces are not checked. A null
        /// instance throws when GetType is called.
        /// </summary>
        public static bool IsInstanceOfGenericType(this Object instance, Type genericType)
        {
            var type = instance.GetType().GetTypeInfo();

            while (type != null)
            {
                // genericType must be an open definition, because a closed type never equals
                // GetGenericTypeDefinition().
                if (type.IsGenericType && type.GetGenericTypeDefinition() == genericType)
                    return true;

                type = type.BaseType == null ? null : type.BaseType.GetTypeInfo();
            }
            return false;
        }
    }

    public static class ExpressionExtensions
    {
        /// <summary>
        /// Gets the name of a member exposed as a Linq expression.
        /// <example>
        /// <code>
        /// var memberName = ((Expression&lt;Func&lt;Customer, object&gt;&gt;)(m =&gt; m.Id)).GetMemberName();
        /// </code>
        /// </example>
        /// </summary>
        /// <param name="linqExpression">The linq expression.</param>
        /// <returns>A string with the member name or <see langword="null"/> if the expression can't return a name.</returns>
        /// <exception cref="ArgumentNullException">If <paramref name="linqExpression"/> is <see langword="null"/>.</exception>
        public static string GetMemberName(this Expression<Func<object>> linqExpression)
        {
            if (linqExpression == null)
            {
                throw new ArgumentNullException("linqExpression");
            }
            // A value-type member is wrapped in a Convert node to fit Func<object>, so the member
            // sits in the unary operand.
            UnaryExpression ubody = linqExpression.Body as UnaryExpression;

            MemberExpression body = null;
            if (ubody != null)
            {
                body = ubody.Operand as MemberExpression;
            }
            else
            {
                body = linqExpression.Body as MemberExpression;
            }
            if (body == null)
            {
                throw new ArgumentException("'linqExpression' should be a member expression or a unary expression with a member expression as the operand.");
            }
            return body.Member.Name;
        }
    }
}
