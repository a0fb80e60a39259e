/*
 * Declares read-only and updatable path providers, both of which are also entities. The updatable
 * one can replace its waypoint sequence and reports which travel mode its path uses.
 */
#region Using Directives

using CALRIBEX.LANVARO.Model.Attribute;
using System.Collections.Generic;

#endregion

namespace CALRIBEX.LANVARO.Model.GIS
{
    public interface IGISPathProvider : IGISObject, IEntity
    {
        #region Methods

        IEnumerable<Coordinate> GetPath();

        #endregion
    }

    public interface IGISUpdatablePathProvider : IGISPathProvider, IGISObject, IEntity
    {
        #region Methods

        void SetPath(IEnumerable<Coordinate> waypoints);
        GISPathType GetPathType();

        #endregion
    }
}
