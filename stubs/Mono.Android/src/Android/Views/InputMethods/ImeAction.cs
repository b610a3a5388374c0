// Stand-in for Android.Views.InputMethods.ImeAction of Mono.Android.
namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        ImeNull = 0,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6
    }
}
