/*
 * Returns the name of the field or property a lambda reads, such as "count" for () => count; other
 * bodies fail the cast.
 */
using System.Linq.Expressions;

namespace StageExtension
{
    public static class PropertyGet
    {
        public static string GetPropertyName<T>(Expression<System.Func<T>> e)
        {
            var member = (MemberExpression) e.Body;
            return member.Member.Name;
        }
    }
}
