// Stand-in for Android.Views.MenuInflater of Mono.Android: adds the items of a menu file (Resources/menu).
using Android.Content;

namespace Android.Views
{
    public class MenuInflater : Java.Lang.Object
    {
        readonly Context context;

        public MenuInflater(Context context)
        {
            this.context = context;
        }

        public void Inflate(int menuRes, IMenu menu)
        {
            var android = AndroidHost.ResourceTable.AndroidNs;
            foreach (var item in AndroidHost.ResourceTable.Xml(menuRes).Descendants("item"))
            {
                // Only id and title are read, and items of a submenu land in the top menu.
                menu.Add(0, AndroidHost.ResourceTable.IdOf((string)item.Attribute(android + "id")), 0, AndroidHost.ResourceTable.Text((string)item.Attribute(android + "title")));
            }
        }
    }
}
