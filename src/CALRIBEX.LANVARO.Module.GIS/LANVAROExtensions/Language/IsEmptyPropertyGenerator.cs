/*
 * Builds a boolean expression that is true when a coordinate is null or has both latitude and
 * longitude equal to zero.
 */
#region Using Directives

using CALRIBEX.LANVARO.Model;
using CALRIBEX.LANVARO.Model.GIS;
using System.Linq.Expressions;

#endregion

namespace CALRIBEX.LANVARO.Linq
{
    public class IsEmptyPropertyGenerator: IQueryPropertyTranslator
    {
        public Expression GetExpression(Expression targetObject)
        {
            MemberExpression lat = Expression.Property(targetObject, nameof(Coordinate.Latitude));
            MemberExpression lon = Expression.Property(targetObject, nameof(Coordinate.Longitude));

            ConstantExpression doubleZero = Expression.Constant(0d, typeof(double));
            ConstantExpression nullConst = Expression.Constant(null);

            BinaryExpression firstConditional = Expression.Equal(lat, doubleZero);
            BinaryExpression secondConditional = Expression.Equal(lon, doubleZero);
            BinaryExpression thirdConditional = Expression.Equal(targetObject, nullConst);
            BinaryExpression firstSubcondition = Expression.AndAlso(firstConditional, secondConditional);

            // The null test comes first so that OrElse short-circuits before the property reads,
            // which would fail on a null coordinate when evaluated in memory.
            return Expression.OrElse(thirdConditional, firstSubcondition);
        }
    }
}
