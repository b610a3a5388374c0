// Stand-in for Android.Widget.Spinner of Mono.Android: as on Android, a new selection (also the first one
// after the adapter is set) is reported after the current UI work.
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public class Spinner : AdapterView
    {
        ArrayAdapter adapter;
        int reported = -1;

        public Spinner(Context context) : base(context)
        {
        }

        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ArrayAdapter Adapter
        {
            get => adapter;
            set
            {
                // A null adapter throws here, while Android accepts null.
                adapter = value;
                adapter.Spinners.Add(this);
                SetSelection(adapter.Count > 0 ? 0 : -1);
            }
        }

        public IOnItemSelectedListener OnItemSelectedListener { get; set; }

        public int SelectedItemPosition { get; private set; } = -1;

        public Java.Lang.Object SelectedItem => SelectedItemPosition >= 0 ? adapter.GetItem(SelectedItemPosition) : null;

        public int Count => adapter?.Count ?? 0;

        public void SetSelection(int position)
        {
            SelectedItemPosition = position;
            AndroidHost.UiThread.Post(Report);
        }

        internal void DataChanged()
        {
            if (SelectedItemPosition >= Count || (SelectedItemPosition < 0 && Count > 0))
            {
                SetSelection(Count > 0 ? 0 : -1);
            }
        }

        void Report()
        {
            if (reported == SelectedItemPosition)
            {
                return;
            }
            reported = SelectedItemPosition;
            if (SelectedItemPosition < 0)
            {
                OnItemSelectedListener?.OnNothingSelected(this);
                return;
            }
            // The view is null here, where Android passes the selected row's view; the id is the
            // position, as ArrayAdapter gives.
            OnItemSelectedListener?.OnItemSelected(this, null, SelectedItemPosition, SelectedItemPosition);
        }

        internal override string Describe() => "\"" + SelectedItem + "\" of [" + string.Join(", ", Enumerable.Range(0, Count).Select(i => adapter.GetItem(i))) + "]";
    }
}
