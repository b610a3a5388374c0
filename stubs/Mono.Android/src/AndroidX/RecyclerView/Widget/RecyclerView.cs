// Stand-in for AndroidX.RecyclerView.Widget.RecyclerView (Xamarin.AndroidX.RecyclerView): every row of the
// adapter is created and bound at once and kept as a child view, so the device can list and tap them.
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        public const int NoPosition = -1;

        readonly List<ViewHolder> holders = new List<ViewHolder>();
        Adapter adapter;

        public RecyclerView(Context context) : base(context)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Only stored; nothing reads it.
        /// </summary>
        public bool HasFixedSize { get; set; }

        internal IReadOnlyList<ViewHolder> Rows => holders;

        public void SetAdapter(Adapter adapter)
        {
            this.adapter?.Views.Remove(this);
            this.adapter = adapter;
            adapter?.Views.Add(this);
            Bind();
        }

        /// <summary>
        /// Ignored: unlike AndroidX, no layout manager is kept, so rows are never measured or
        /// positioned.
        /// </summary>
        public void SetLayoutManager(LayoutManager layout)
        {
        }

        /// <summary>
        /// Ignored: AndroidX would apply the decoration's offsets to each row.
        /// </summary>
        public void AddItemDecoration(ItemDecoration decor)
        {
        }

        public int GetChildAdapterPosition(View child) => holders.FirstOrDefault(h => h.ItemView == child)?.Position ?? -1;

        internal void Bind()
        {
            RemoveAllViews();
            holders.Clear();
            for (int i = 0; i < (adapter?.ItemCount ?? 0); i++)
            {
                var holder = adapter.OnCreateViewHolder(this, adapter.GetItemViewType(i));
                holder.Position = i;
                holders.Add(holder);
                AddView(holder.ItemView);
                adapter.OnBindViewHolder(holder, i);
            }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal readonly List<RecyclerView> Views = new List<RecyclerView>();

            protected Adapter()
            {
            }

            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public abstract int ItemCount { get; }

            public virtual int GetItemViewType(int position) => 0;

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            /// <summary>
            /// Rebuilds every row of each attached view from scratch instead of rebinding in place.
            /// </summary>
            public void NotifyDataSetChanged() => Views.ForEach(v => v.Bind());
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            internal int Position = -1;

            protected ViewHolder(View itemView)
            {
                ItemView = itemView;
            }

            public View ItemView { get; }

            public int BindingAdapterPosition => Position;
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state)
            {
            }
        }

        public class State : Java.Lang.Object
        {
        }
    }
}
