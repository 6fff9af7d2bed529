/*
 * Draws a list of described points on the map view and reports the bounds that the view returns
 * for them.
 */
using RenraTec.GIS;
using RenraTec.Images;
using RenraTec.Models;
using System.Collections.Generic;

namespace BelroVan
{
    public class Generic_Map_Layer_CRGIS_Point : IGeneric_Map_Layer
    {
        protected ICRDataContext dataContext;

        public Generic_Map_Layer_CRGIS_Point(ICRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        /// <summary>
        /// With a null data context the view is not touched and the bounds stay empty. Otherwise
        /// the view's AddPoints decides the bounds.
        /// </summary>
        public Generic_Map_LoadLayer_Result Display(List<CRGIS_Point> points, ICRMapView cRMapView)
        {
            Generic_Map_LoadLayer_Result result = new Generic_Map_LoadLayer_Result();
            if (dataContext != null)
            {
                CRLatLonBounds pointsBounds = cRMapView.AddPoints(points);
                result.Bounds.AddBounds(pointsBounds);

            }
            return result;
        }
    }
}
