// Stand-in for Android.Text.InputTypes of Mono.Android.
namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        TextVariationPassword = 128
    }
}
