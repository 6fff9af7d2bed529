// Stand-in for Mono.Android's Android.Widget: the widgets keep what they are given (text, checked
// state, adapter, image and video) and draw nothing.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public interface IListAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        public event EventHandler DataSetChanged;

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public void NotifyDataSetChanged()
        {
            DataSetChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ArrayAdapter : BaseAdapter
    {
        protected readonly System.Collections.IList objects;

        public ArrayAdapter(Context context, int textViewResourceId, System.Collections.IList objects)
        {
            Context = context;
            this.objects = objects;
        }

        public Context Context { get; }

        public override int Count { get { return objects.Count; } }

        public override Java.Lang.Object GetItem(int position)
        {
            return objects[position] as Java.Lang.Object ?? objects[position]?.ToString();
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// The textViewResourceId is ignored: the row is a bare TextView showing the item's
        /// ToString, where Android inflates that resource.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView as TextView ?? new TextView(Context);
            view.Text = objects[position]?.ToString();
            return view;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int textViewResourceId, T[] objects) : base(context, textViewResourceId, objects)
        {
        }

        public new T GetItem(int position)
        {
            return (T)objects[position];
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;

        protected AdapterView(Context context) : base(context)
        {
        }

        /// <summary>The position of the row shown at x, y, or InvalidPosition.</summary>
        public int PointToPosition(int x, int y)
        {
            // Checks only the children added so far and returns the child's index. Android adds
            // the first visible position and skips rows that are not visible, and this stub makes
            // no rows from the adapter.
            for (int i = 0; i < ChildCount; i++)
            {
                View child = GetChildAt(i);
                if (x >= child.GetX() && x < child.GetX() + child.Width && y >= child.GetY() && y < child.GetY() + child.Height)
                {
                    return i;
                }
            }
            return InvalidPosition;
        }

        public interface IOnItemLongClickListener
        {
            bool OnItemLongClick(AdapterView parent, View view, int position, long id);
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemLongClickEventArgs : ItemClickEventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) : base(parent, view, position, id)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context)
        {
        }

        public ListView(Context context, IAttributeSet attrs) : base(context)
        {
        }

        public IListAdapter Adapter { get; set; }

        public IOnItemLongClickListener OnItemLongClickListener { get; set; }

        /// <summary>
        /// This stub never raises this event and never calls OnItemLongClickListener.
        /// </summary>
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; }

        public bool AllCaps { get; private set; }

        public void SetAllCaps(bool allCaps)
        {
            AllCaps = allCaps;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class CompoundButton : Button
    {
        bool isChecked;
        IOnCheckedChangeListener listener;

        public CompoundButton(Context context) : base(context)
        {
        }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked != value)
                {
                    isChecked = value;
                    listener?.OnCheckedChanged(this, value);
                }
            }
        }

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener)
        {
            this.listener = listener;
        }

        public interface IOnCheckedChangeListener
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }
    }

    public class ImageButton : View
    {
        public ImageButton(Context context) : base(context)
        {
        }

        public int ImageResource { get; private set; }

        public void SetImageResource(int resId)
        {
            ImageResource = resId;
        }
    }

    public class DatePicker : View
    {
        public DatePicker(Context context) : base(context)
        {
        }
    }

    public class VideoView : View
    {
        public VideoView(Context context) : base(context)
        {
        }

        public Android.Net.Uri VideoUri { get; private set; }
        public bool IsPlaying { get; private set; }

        public void SetVideoURI(Android.Net.Uri uri)
        {
            VideoUri = uri;
        }

        /// <summary>
        /// Here, playing only means that a URI was set and nothing is decoded or shown, while
        /// Android plays once the video is prepared.
        /// </summary>
        public void Start()
        {
            IsPlaying = VideoUri != null;
        }
    }
}
