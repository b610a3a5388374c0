// Stand-in for Com.Pax.Neptunelite.Api.NeptuneLiteUser (PAX NeptuneLite SDK): hands out the terminal's DAL.
using Android.Content;
using Com.Pax.Dal;

namespace Com.Pax.Neptunelite.Api
{
    public sealed class NeptuneLiteUser : Java.Lang.Object
    {
        static readonly IDAL dal = new TerminalDal();

        public static NeptuneLiteUser Instance { get; } = new NeptuneLiteUser();

        public IDAL GetDal(Context context) => dal;
    }
}
