/*
 * Has no members; the GIS provider interfaces extend it so they share a common base type.
 */
namespace CALRIBEX.LANVARO.Model.GIS
{
    public interface IGISObject
    {
    }
}
