/*
 * Lists the travel modes an updatable path provider can report for its route.
 */
#region Using Directives

using CALRIBEX.LANVARO.Model.Attribute;

#endregion

namespace CALRIBEX.LANVARO.Model.GIS
{
    public enum GISPathType
    {
        Driving,
        Bicycling,
        Transit,
        Walking
    }
}
