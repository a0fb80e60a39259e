/*
 * Extends the area provider so that its boundary coordinates can be replaced as well as read.
 */
#region Using Directives

using System.Collections.Generic;

#endregion

namespace CALRIBEX.LANVARO.Model.GIS
{
    public interface IGISUpdatableAreaProvider: IGISAreaProvider, IGISObject
    {
        #region Methods
        
        void SetBounds(IEnumerable<Coordinate> values);

        #endregion
    }
}
