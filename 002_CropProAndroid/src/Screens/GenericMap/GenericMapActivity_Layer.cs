/*
 * Lists map layers by name in a native Android list. Each GenericMapActivity_Layer holds a name,
 * and the adapter writes it into a row layout, reusing a recycled row when Android offers one.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace CropPro_Android.Screens.GenericMap
{
    public class GenericMapActivity_Layer
    {
        public String LayerName;

        public GenericMapActivity_Layer(String layerName)
        {
            this.LayerName = layerName;

        }
    }

    public class GenericMapActivity_LayersListAdaper : ArrayAdapter<GenericMapActivity_Layer>
    {

        /// <summary>
        /// Resource ID 0 is passed because GetView inflates its own row layout.
        /// </summary>
        public GenericMapActivity_LayersListAdaper(Context context, GenericMapActivity_Layer[] layers) : base(context, 0, layers)
        {

        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            GenericMapActivity_Layer layer = GetItem(position);
            if (convertView == null)
            {
                convertView = LayoutInflater.From(Context).Inflate(Resource.Layout.SimpleListLayoutR, parent, false);
            }

            TextView tvname = (TextView)convertView.FindViewById(Resource.Id.firstLine);
            // A layer named Soil shows as "layer=Soil".
            tvname.Text = "layer=" + layer.LayerName;
            return convertView;


        }
    }
}
