/*
 * Empty argument type sent with DraggableListAdapterChanged; it carries no data and only signals a
 * change.
 */
using Android.Content;
using Android.Runtime;
using Android.OS;

namespace CropPro_Android
{
    public class DraggableListAdapterChangedEventArgs
    {
        public DraggableListAdapterChangedEventArgs()
        {
        }


    }
}
