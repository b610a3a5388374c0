// Stand-in for Android.Views.InputMethods.ImeAction of Mono.Android.
namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        Done = 6
    }
}
