// Stand-in for Android.Views.View of Mono.Android: a node of the view tree with the state the app sets and the
// device shows (id, visibility, enabled, tag, click listeners). Nothing is drawn.
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public const int NoId = -1;
        IOnClickListener onClickListener;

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

        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Context Context { get; }

        public virtual int Id { get; set; } = NoId;

        public virtual ViewStates Visibility { get; set; } = ViewStates.Visible;

        public virtual bool Enabled { get; set; } = true;

        public virtual bool Selected { get; set; }

        public Java.Lang.Object Tag { get; set; }

        public IViewParent Parent { get; internal set; }

        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }

        public float Elevation { get; set; }

        // Set while the view is in a window (an activity's content or one added through the window manager).
        internal IBinder Token;

        public IBinder WindowToken => Token ?? (Parent as View)?.WindowToken;

        public event EventHandler Click;

        public event EventHandler<TouchEventArgs> Touch;

        public void SetOnClickListener(IOnClickListener l)
        {
            onClickListener = l;
        }

        public virtual bool PerformClick()
        {
            onClickListener?.OnClick(this);
            Click?.Invoke(this, EventArgs.Empty);
            return onClickListener != null || Click != null;
        }

        // The touch reaches the view's touch listeners (the device touches the views laid over an activity).
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            var args = new TouchEventArgs(true, e);
            Touch?.Invoke(this, args);
            return Touch != null && args.Handled;
        }

        public View FindViewById(int id) => FindViewTraversal(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewTraversal(id);

        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        public virtual void SetBackgroundResource(int resid)
        {
        }

        public void GetWindowVisibleDisplayFrame(Rect outRect)
        {
        }

        // An android: attribute of the layout file.
        internal virtual void ApplyAttribute(string name, string value)
        {
            switch (name)
            {
                case "id": Id = value == "@android:id/text1" ? Android.Resource.Id.Text1 : AndroidHost.ResourceTable.IdOf(value); break;
                case "visibility": Visibility = value == "gone" ? ViewStates.Gone : value == "invisible" ? ViewStates.Invisible : ViewStates.Visible; break;
                case "enabled": Enabled = value != "false"; break;
                case "tag": Tag = AndroidHost.ResourceTable.Text(value); break;
                case "layout_width": (LayoutParameters ??= new ViewGroup.LayoutParams(-2, -2)).Width = LayoutSize(value); break;
                case "layout_height": (LayoutParameters ??= new ViewGroup.LayoutParams(-2, -2)).Height = LayoutSize(value); break;
            }
        }

        // match_parent, wrap_content, or a size such as 320dp (taken as pixels).
        static int LayoutSize(string value) => value == "match_parent" || value == "fill_parent" ? -1
            : int.TryParse(new string(value.TakeWhile(char.IsDigit).ToArray()), out int size) ? size : -2;

        // One line for the device's screen: the view's own state (subclasses add text, checked...).
        internal virtual string Describe() => null;

        public interface IOnClickListener : IJavaObject
        {
            void OnClick(View v);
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
}
