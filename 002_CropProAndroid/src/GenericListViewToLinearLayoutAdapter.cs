/*
 * Mirrors the rows of an IListAdapter into a plain LinearLayout. Setting Adapter clears the layout
 * and adds one child per row, so LinearLayout must be assigned first. RedrawRow, InsertRow and
 * RemoveRow then change single children in place. Row numbers go through ConvertRow, which
 * reverses them when StackFromBottom is true. Each child's click handler reports its current index
 * in the layout through ItemClick or ItemLongClick.
 */
using System;
using Android.Views;
using Android.Widget;

namespace CropPro_Android
{
    public class GenericListViewToLinearLayoutAdapter
    {
        private IListAdapter _Adapter = null;
        private bool stackFromBottom = false;

        public GenericListViewToLinearLayoutAdapter()
        {
            AdapterID = Guid.NewGuid();

        }

        public LinearLayout LinearLayout { get; set; }
        public Guid AdapterID { get; set; }

        public IListAdapter Adapter
        {
            get { return _Adapter; }
            set
            {
                // Each assignment rebuilds every child view, even when the same adapter is set
                // again.
                _Adapter = value;
                AdapterInit();
            }
        }

        public bool StackFromBottom
        {
            get { return stackFromBottom; }
            set
            {
                // Changing this does not reorder existing children; it only changes how later row
                // numbers are converted.
                stackFromBottom = value;
            }
        }

        /// <summary>
        /// Updates the given row by recalling the GetView and replacing the view in place
        /// </summary>
        /// <param name="row">Row.</param>
        public void RedrawRow(int row)
        {
            int convertedRowNumber = ConvertRow(row);
            // Passing null as convertView makes the adapter build a fresh view rather than reuse
            // the one being replaced.
            View view = _Adapter.GetView(convertedRowNumber, null, this.LinearLayout);
            view.Click += (sender, e) => RaiseItemClickEvent(view);
            // Only RedrawRow attaches a long-click handler, so ItemLongClick fires only for rows
            // that have been redrawn.
            view.LongClick += (sender, e) => RaiseItemLongClickEvent(view);
            try
            {
                if (LinearLayout != null)
                {
                    // Removing and then adding at the same index keeps the row's position; with a
                    // null layout the new view is simply discarded.
                    this.LinearLayout.RemoveViewAt(convertedRowNumber);
                    this.LinearLayout.AddView(view, convertedRowNumber);
                }
            }
            catch (ArgumentException)
            {
                Console.WriteLine("Linear Layout was destroyed");
            }
        }

        public void InsertRow(int row)
        {
            int convertedRowNumber = ConvertRow(row);
            View view = _Adapter.GetView(convertedRowNumber, null, this.LinearLayout);
            view.Click += (sender, e) => RaiseItemClickEvent(view);
            try
            {
                this.LinearLayout.AddView(view, convertedRowNumber);
            }
            catch (ArgumentException)
            {
                Console.WriteLine("Linear Layout was destroyed");
            }
        }

        public void RemoveRow(int row)
        {
            try
            {
                int convertedRowNumber = ConvertRow(row);
                this.LinearLayout.RemoveViewAt(convertedRowNumber);
            }
            catch (ArgumentException)
            {
                Console.WriteLine("Linear Layout was destroyed");
            }
        }

        private void AdapterInit()
        {
            if (LinearLayout != null)
            {
                LinearLayout.RemoveAllViews();
                var itemsCount = _Adapter.Count;
                for (int i = 0; i < itemsCount; i++)
                {
                    View view = _Adapter.GetView(i, null, this.LinearLayout);
                    view.Click += (sender, e) => RaiseItemClickEvent(view);
                    // Children are appended in adapter order, whatever StackFromBottom is set to.
                    this.LinearLayout.AddView(view);
                }
            }
        }

        private int ConvertRow(int row)
        {
            if (!stackFromBottom)
            {
                return row;
            }
            // With 5 items, row 1 maps to 3 and row 0 maps to 4; a row past the end, such as 6,
            // gives -2 and is clamped to 0.
            int convertedRowNumber = ((_Adapter.Count - 1) - row);
            if (convertedRowNumber < 0)
            {
                return 0;
            }
            return convertedRowNumber;
        }

        // ItemClick Implementation
        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;

        private void RaiseItemClickEvent(View view)
        {
            // The index is looked up at click time, so it reflects rows inserted or removed after
            // this view was created.
            int headerViewsCount = LinearLayout.IndexOfChild(view);
            
            if (ItemClick != null)
            {
                ItemClick(this, new AdapterView.ItemClickEventArgs(null, null, headerViewsCount, 0));
            }
        }

        // ItemLongClick Implementation
        public event EventHandler<AdapterView.ItemLongClickEventArgs> ItemLongClick;

        private void RaiseItemLongClickEvent(View view)
        {
            int headerViewsCount = LinearLayout.IndexOfChild(view);

            if (ItemLongClick != null)
            {
                ItemLongClick(this, new AdapterView.ItemLongClickEventArgs(false, null, null, headerViewsCount, 0));
            }
        }

    }
}
