/*
 * Adds a fixed top gap to every RecyclerView row except the first, so rows are spaced apart with
 * no gap above the list.
 */
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Presentation.Adapters
{
    public class DefaultItemDecoration : RecyclerView.ItemDecoration
    {
        private int space;

        public DefaultItemDecoration(int space)
        {
            this.space = space;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            base.GetItemOffsets(outRect, view, parent, state);
            if (parent.GetChildAdapterPosition(view) != 0)
                outRect.Top = space;
        }
    }
}
