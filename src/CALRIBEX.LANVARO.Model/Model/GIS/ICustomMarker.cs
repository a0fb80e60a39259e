/*
 * Declares one method through which an object supplies its marker URL.
 */
namespace CALRIBEX.LANVARO.Model.GIS
{
    public interface ICustomMarker
    {
        #region Methods

        string GetMarkerUrl();

        #endregion
    }
}
