/*
 * Builds an expression tree for the great-circle distance between a coordinate member and two
 * constant arguments, using the spherical law of cosines, so a query method call becomes plain
 * Math calls. GetExpression reads latitude and longitude off the target, multiplies out the cosine
 * formula, rounds the sum, takes its arc cosine and scales the result by the earth radius.
 */
#region Using Directives

using CALRIBEX.LANVARO.Model;
using CALRIBEX.LANVARO.Model.GIS;
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Collections.ObjectModel;

#endregion

namespace CALRIBEX.LANVARO.Linq
{
    public class DistanceMethodTranslator: IQueryMethodTranslator
    {
        public Expression GetExpression(Expression targetObject, ReadOnlyCollection<Expression> arguments)
        {
            // The target must be a member access, because any other node yields null here and
            // Expression.Property then throws.
            MemberExpression fromCoordinatesExpression = targetObject as MemberExpression;

            MemberExpression lat1 = Expression.Property(fromCoordinatesExpression, nameof(Coordinate.Latitude));
            MemberExpression lon1 = Expression.Property(fromCoordinatesExpression, nameof(Coordinate.Longitude));

            ConstantExpression eRadius = Expression.Constant(Coordinate.EARTH_RADIUS, typeof(double));
            ConstantExpression precision = Expression.Constant(15);

            // The arguments are read as latitude, then longitude, and must be double constants,
            // because Math.Cos only accepts a double.
            ConstantExpression lat2 = arguments[0] as ConstantExpression;
            ConstantExpression lon2 = arguments[1] as ConstantExpression;

            MethodInfo cos = ReflectionHelper.GetMethodDefinition(() => Math.Cos(0d));
            MethodInfo sin = ReflectionHelper.GetMethodDefinition(() => Math.Sin(0d));
            MethodInfo acos = ReflectionHelper.GetMethodDefinition(() => Math.Acos(0d));
            MethodInfo round = ReflectionHelper.GetMethodDefinition(() => Math.Round(0d, 0));

            // Parts 1 and 2 together equal cos(lat1)cos(lat2)cos(lon1-lon2); the angles reach Cos
            // and Sin unconverted, and these take radians.
            BinaryExpression formulaPart1 = Expression.Multiply(
                Expression.Multiply(
                    Expression.Multiply(
                        Expression.Call(cos, lat1),
                        Expression.Call(cos, lat2)
                    ),
                    Expression.Call(cos, lon1)
                ),
                Expression.Call(cos, lon2)
            );

            BinaryExpression formulaPart2 = Expression.Multiply(
                Expression.Multiply(
                    Expression.Multiply(
                        Expression.Call(cos, lat1),
                        Expression.Call(sin, lon1)
                    ),
                    Expression.Call(cos, lat2)
                ),
                Expression.Call(sin, lon2)
            );

            BinaryExpression formulaPart3 = Expression.Multiply(Expression.Call(sin, lat1), Expression.Call(sin, lat2));

            // Rounding to 15 digits pulls a sum such as 1.0000000000000002 for identical points
            // back to 1, so Acos returns 0 rather than NaN.
            MethodCallExpression roundFunction = Expression.Call(
                round,
                Expression.Add(
                    Expression.Add(formulaPart1, formulaPart2),
                    formulaPart3
                ),
                precision
            );

            MethodCallExpression distanceformulaPart1 = Expression.Call(acos, roundFunction);
            return Expression.Multiply(eRadius, distanceformulaPart1);
        }
    }
}
