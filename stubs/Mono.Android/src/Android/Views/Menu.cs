// Stand-in for Android's menu (com.android.internal.view.menu.MenuBuilder): items in order, shown by the device.
using Android.Content;

namespace Android.Views
{
    internal sealed class Menu : Java.Lang.Object, IMenu
    {
        readonly Context context;
        internal readonly List<IMenuItem> Items = new List<IMenuItem>();

        public Menu(Context context)
        {
            this.context = context;
        }

        public IMenuItem Add(int titleRes) => Add(context.GetString(titleRes));

        public IMenuItem Add(string title) => Add(0, 0, 0, title);

        /// <summary>
        /// Group and order are ignored, so items stay in call order, where Android sorts them by
        /// their order value.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(context, itemId, title);
            Items.Add(item);
            return item;
        }

        public IMenuItem FindItem(int id) => Items.FirstOrDefault(x => x.ItemId == id);

        public IMenuItem GetItem(int index) => Items[index];

        public int Size() => Items.Count;
    }

    internal sealed class MenuItem : Java.Lang.Object, IMenuItem
    {
        readonly Context context;

        public MenuItem(Context context, int id, string title)
        {
            this.context = context;
            ItemId = id;
            Title = title;
        }

        public int ItemId { get; }

        public string Title { get; private set; }

        public IMenuItem SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public IMenuItem SetTitle(int titleRes) => SetTitle(context.GetString(titleRes));

        public override string ToString() => Title;
    }
}
