/*
 * Lets a GIS object expose its points of interest as a sequence of markers.
 */
#region Using Directives

using System.Collections.Generic;

#endregion

namespace CALRIBEX.LANVARO.Model.GIS
{
    public interface IGISPOISProvider: IGISObject
    {
        #region Methods
        
        IEnumerable<Marker> GetPOIS();

        #endregion
    }
}
