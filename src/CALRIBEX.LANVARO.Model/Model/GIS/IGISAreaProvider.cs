/*
 * Lets a GIS object expose an area as a sequence of boundary coordinates.
 */
#region Using Directives

using System.Collections.Generic;

#endregion

namespace CALRIBEX.LANVARO.Model.GIS
{
    public interface IGISAreaProvider: IGISObject
    {
        #region Methods
        
        IEnumerable<Coordinate> GetBounds();

        #endregion
    }
}
