/*
 * Declares a GIS object whose location can be read and set, is marked as persisted state, and can
 * also be returned as text.
 */
#region Using Directives

using CALRIBEX.LANVARO.Model.Attribute;

#endregion

namespace CALRIBEX.LANVARO.Model.GIS
{
    [ModelContextImport]
    public interface IGISCoordinateProvider : IGISObject
    {
        #region Properties

        [PersistedState]
        Coordinate Location { get; set; }

        #endregion

        #region Methods

        string GetGISLocationString();

        #endregion
    }
}
