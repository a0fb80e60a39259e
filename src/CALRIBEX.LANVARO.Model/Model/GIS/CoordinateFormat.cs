/*
 * Names the two units in which a coordinate's values can be expressed.
 */
namespace CALRIBEX.LANVARO.Model.GIS
{
    public enum CoordinateFormat
    {
        Degree,
        Radiant
    }
}
