// Stand-in for Mono.Android's Android.Views: views keep their position, size, listeners and children;
// nothing is drawn on a screen. A layout that is inflated here is an empty LinearLayout whose views
// are made the first time FindViewById asks for them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public enum WindowFeatures
    {
        NoTitle = 1,
    }

    [Flags]
    public enum SoftInput
    {
        StateHidden = 0x2,
        AdjustResize = 0x10,
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 0x40000000,
        AtMost = int.MinValue,
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
    }

    public enum DragAction
    {
        Started = 1,
        Location = 2,
        Drop = 3,
        Ended = 4,
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEventActions Action { get; set; }
    }

    public class DragEvent : Java.Lang.Object
    {
        public DragAction Action { get; set; }
        public ClipData ClipData { get; set; }
        public float GetX() { return X; }
        public float GetY() { return Y; }
        public float X { get; set; }
        public float Y { get; set; }
    }

    public class View : Java.Lang.Object
    {
        float x, y;
        int left, top, right, bottom, measuredWidth, measuredHeight, minimumHeight;

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }

        public Context Context { get; }
        public int Id { get; set; }
        public ViewGroup Parent { get; internal set; }
        public ViewStates Visibility { get; set; }
        public float TranslationY { get; set; }
        public int PaddingLeft { get; set; }
        public int PaddingRight { get; set; }
        public Drawable Background { get; private set; }
        public Android.Animation.StateListAnimator StateListAnimator { get; set; }
        public int Width { get { return right - left; } }
        public int Height { get { return bottom - top; } }
        protected int SuggestedMinimumWidth { get { return 0; } }

        /// <summary>
        /// This stub never raises these events and ignores the listeners set below, so no touch,
        /// click or drag reaches the app.
        /// </summary>
        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;

        public float GetX() { return x; }
        /// <summary>
        /// Returns the value from Layout or SetY and ignores TranslationY, unlike Android, where
        /// getY is top plus translationY.
        /// </summary>
        public float GetY() { return y; }
        public void SetX(float value) { x = value; }
        public void SetY(float value) { y = value; }

        public void SetBackground(Drawable background) { Background = background; }
        public void SetBackgroundColor(Color color) { Background = new ColorDrawable(color); }
        public void SetMinimumHeight(int minHeight) { minimumHeight = minHeight; }
        public void SetWillNotDraw(bool willNotDraw) { }
        public void SetOnTouchListener(IOnTouchListener l) { }
        public void SetOnDragListener(IOnDragListener l) { }

        public void GetDrawingRect(Rect outRect)
        {
            outRect.Set(0, 0, Width, Height);
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        public void Layout(int l, int t, int r, int b)
        {
            left = l; top = t; right = r; bottom = b;
            x = l; y = t;
            OnLayout(true, l, t, r, b);
        }

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Android's default onMeasure uses getDefaultSize, which takes the spec size for
            // AtMost. This stub takes the smaller of the minimum and the spec size, and its
            // suggested minimum width is always 0.
            SetMeasuredDimension(ResolveSize(SuggestedMinimumWidth, widthMeasureSpec), ResolveSize(minimumHeight, heightMeasureSpec));
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            this.measuredWidth = measuredWidth;
            this.measuredHeight = measuredHeight;
        }

        public virtual void Draw(Canvas canvas)
        {
            OnDraw(canvas);
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        public static int ResolveSize(int size, int measureSpec)
        {
            int specSize = MeasureSpec.GetSize(measureSpec);
            switch (MeasureSpec.GetMode(measureSpec))
            {
                case MeasureSpecMode.Exactly: return specSize;
                case MeasureSpecMode.AtMost: return Math.Min(size, specSize);
                default: return size;
            }
        }

        /// <summary>On a phone the drag shadow follows the finger; here the drag starts and stops at once.</summary>
        public bool StartDrag(ClipData data, DragShadowBuilder shadowBuilder, Java.Lang.Object myLocalState, int flags)
        {
            return true;
        }

        public View FindViewById(int id)
        {
            return FindViewById<View>(id);
        }

        /// <summary>
        /// When no view with this id is found under a ViewGroup, this stub makes a new T with this
        /// view's Context and appends it, where Android returns null. T needs a constructor that
        /// takes a Context. On a plain view a miss still gives null.
        /// </summary>
        public T FindViewById<T>(int id) where T : View
        {
            View found = FindViewTraversal(id);
            if (found == null && this is ViewGroup group)
            {
                found = (View)Activator.CreateInstance(typeof(T), Context);
                found.Id = id;
                group.AddView(found);
            }
            return (T)found;
        }

        internal virtual View FindViewTraversal(int id)
        {
            return Id == id ? this : null;
        }

        public static class MeasureSpec
        {
            const int ModeMask = unchecked((int)0xC0000000);

            public static int MakeMeasureSpec(int size, MeasureSpecMode mode)
            {
                return (size & ~ModeMask) | ((int)mode & ModeMask);
            }

            public static int GetSize(int measureSpec)
            {
                return measureSpec & ~ModeMask;
            }

            public static MeasureSpecMode GetMode(int measureSpec)
            {
                return (MeasureSpecMode)(measureSpec & ModeMask);
            }
        }

        public class DragShadowBuilder : Java.Lang.Object
        {
            public DragShadowBuilder()
            {
            }

            public DragShadowBuilder(View view)
            {
                View = view;
            }

            public View View { get; }

            public virtual void OnProvideShadowMetrics(Point outShadowSize, Point outShadowTouchPoint)
            {
            }

            public virtual void OnDrawShadow(Canvas canvas)
            {
            }
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public interface IOnDragListener
        {
            bool OnDrag(View v, DragEvent e);
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }
    }

    public abstract class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        protected ViewGroup(Context context) : base(context)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs) : base(context)
        {
        }

        public int ChildCount { get { return children.Count; } }

        public View GetChildAt(int index) { return index >= 0 && index < children.Count ? children[index] : null; }

        public void AddView(View child)
        {
            AddView(child, children.Count);
        }

        public void AddView(View child, int index)
        {
            if (child.Parent != null)
            {
                throw new InvalidOperationException("The specified child already has a parent.");
            }
            children.Insert(index, child);
            child.Parent = this;
        }

        public int IndexOfChild(View child) { return children.IndexOf(child); }

        public void RemoveView(View view)
        {
            if (children.Remove(view))
            {
                view.Parent = null;
            }
        }

        public void RemoveViewAt(int index)
        {
            RemoveView(children[index]);
        }

        public void RemoveAllViews()
        {
            foreach (View child in children.ToArray())
            {
                RemoveView(child);
            }
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
            {
                return this;
            }
            foreach (View child in children)
            {
                View found = child.FindViewTraversal(id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;

        LayoutInflater(Context context)
        {
            this.context = context;
        }

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        /// <summary>
        /// The resource's layout is not read: the result is an empty LinearLayout whose Id is the
        /// resource number. With attachToRoot and a root, it is added to root and root is returned,
        /// as on Android.
        /// </summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = new Android.Widget.LinearLayout(context) { Id = resource };
            if (attachToRoot && root != null)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }
    }
}
