using System;
using System.Linq.Expressions;

namespace PrivoDex.Core.Mediators
{
    // Names a bound property from a lambda, so PropertyChanged checks survive renames.
    public static class BindingProxy
    {
        public static string GetPropertyName<T>(Expression<Func<T, object>> property)
        {
            var body = property.Body;

            // A value-typed property arrives boxed in a conversion.
            if (body is UnaryExpression unary && body.NodeType == ExpressionType.Convert)
            {
                body = unary.Operand;
            }

            if (body is MemberExpression member)
            {
                return member.Member.Name;
            }

            throw new ArgumentException("The expression must name a property.", nameof(property));
        }
    }
}
