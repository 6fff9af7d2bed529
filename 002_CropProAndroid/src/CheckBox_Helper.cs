using Android.Runtime;
using Android.OS;
using Android.Content;
using Android.App;
using System.Reflection;
using Android.Widget;
using System.ComponentModel;

namespace CropPro_Android
{   
    public static class CheckBox_Helper
    {
       
        /// <summary>
        /// Removes listeners from the CoundtButton's OnCheckChanged event. Necessary because
        /// CountButton has no SetOnCheckedChangeListener method and if your expecting
        /// SetOnCheckedChanged(null) for all listeners to be removed from the event that
        /// is not what is happening.
        /// </summary>
        public static void ClearCheckedChangedEvent(this CheckBox checkBox) 
        {
            // Looks up the public instance field "CheckedChange" by reflection. If the binding has
            // no such field, nothing is removed.
            FieldInfo f1 = typeof(CompoundButton).GetField("CheckedChange",BindingFlags.Instance | BindingFlags.Public);
            
            if (f1 != null) 
            {
                object obj = f1.GetValue(checkBox);
                // Uses the value of "CheckedChange" as the key into the component's Events list.
                PropertyInfo pi = checkBox.GetType().GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance);
                EventHandlerList list = (EventHandlerList)pi.GetValue(checkBox, null);
                // Removes the whole handler chain stored under that key, not a single handler.
                list.RemoveHandler(obj, list[obj]);
            }
        }
    }
}
