// Stand-in for Android.Widget.PopupMenu of Mono.Android: shown by the device like a dialog listing its items;
// "tap-row popup <n>" picks one.
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
    public class PopupMenu : Java.Lang.Object
    {
        readonly Popup popup;
        IOnMenuItemClickListener listener;

        /// <summary>
        /// Anchor and gravity are ignored: Android places the menu by the anchor view, while this
        /// stub lists it as a dialog.
        /// </summary>
        public PopupMenu(Context context, View anchor, GravityFlags gravity)
        {
            Menu = new Menu(context);
            popup = new Popup(this, context);
        }

        public IMenu Menu { get; }

        public void SetOnMenuItemClickListener(IOnMenuItemClickListener listener) => this.listener = listener;

        public void Show() => popup.Show();

        public void Dismiss() => popup.Dismiss();

        public interface IOnMenuItemClickListener : IJavaObject
        {
            bool OnMenuItemClick(IMenuItem item);
        }

        sealed class Popup : Dialog
        {
            readonly PopupMenu menu;

            public Popup(PopupMenu menu, Context context) : base(context)
            {
                this.menu = menu;
            }

            internal override string Describe() => "popup: " + string.Join(" | ", ((Menu)menu.Menu).Items.Select((x, i) => "[" + i + "] " + x.Title));

            internal override bool PressButton(string which)
            {
                var item = int.TryParse(which, out int n) && n >= 0 && n < menu.Menu.Size() ? menu.Menu.GetItem(n) : null;
                if (item == null)
                {
                    return false;
                }
                Dismiss();
                menu.listener?.OnMenuItemClick(item);
                return true;
            }
        }
    }
}
