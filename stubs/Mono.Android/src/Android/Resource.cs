// Stand-in for Android.Resource of Mono.Android: the framework resources the app names (ids as Android's).
namespace Android
{
    public sealed class Resource
    {
        public sealed class Id
        {
            public const int Home = 0x0102002c;
            public const int Text1 = 0x01020014;
        }

        public sealed class Layout
        {
            public const int SimpleListItem1 = 0x01090003;
            public const int SimpleSpinnerDropDownItem = 0x01090009;
        }

        public sealed class Style
        {
            public const int AnimationToast = 0x01030004;
        }
    }
}
