/*
 * Resolves a lambda such as x => x.Name to the PropertyInfo of the member it reads on T.
 */
#region Namespaces

using System;
using System.Linq.Expressions;
using System.Reflection;

#endregion

namespace RalviNix.SchematicTools.Helpers
{
    public class PropertyHelper<T>
    {
        public PropertyInfo GetPropertyInfo<TValue>(Expression<Func<T, TValue>> selector)
        {
            Expression body = selector;
            if (body is LambdaExpression)
            {
                body = ((LambdaExpression)body).Body;
            }

            // Only a direct member access is accepted, and any other lambda body throws
            // InvalidOperationException.
            if (body.NodeType == ExpressionType.MemberAccess)
            {
                return (PropertyInfo)((MemberExpression)body).Member;
            }

            throw new InvalidOperationException();
        }
    }
}
