// Stand-in for Android.Widget.ArrayAdapter of Mono.Android: the items shown by the spinners it is set on.
using System.Collections;
using Android.Content;

namespace Android.Widget
{
    public class ArrayAdapter : Java.Lang.Object
    {
        readonly List<object> items = new List<object>();
        internal readonly List<Spinner> Spinners = new List<Spinner>();

        public ArrayAdapter(Context context, int textViewResourceId)
        {
        }

        public ArrayAdapter(Context context, int textViewResourceId, IList objects)
        {
            items.AddRange(objects.Cast<object>());
        }

        public int Count => items.Count;

        /// <summary>
        /// Gives the item's text, not the item itself as Android does; a null item gives null.
        /// </summary>
        public Java.Lang.Object GetItem(int position) => items[position]?.ToString();

        public void SetDropDownViewResource(int resource)
        {
        }

        public void AddAll(ICollection collection)
        {
            items.AddRange(collection.Cast<object>());
            NotifyDataSetChanged();
        }

        public void Clear()
        {
            items.Clear();
            NotifyDataSetChanged();
        }

        public void NotifyDataSetChanged() => Spinners.ForEach(s => s.DataChanged());
    }
}
