/*
 * Exposes a location through a getter method only, with no setter.
 */
namespace CALRIBEX.LANVARO.Model.GIS
{
    public interface IReadonlyGISCoordinateProvider : IGISObject
    {
        #region Methods
        
        Coordinate GetLocation();

        #endregion
    }
}
