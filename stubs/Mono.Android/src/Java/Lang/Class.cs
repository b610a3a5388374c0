// Stand-in for Java.Lang.Class of Mono.Android. The name is the .NET type's full name, there being no Java class.
namespace Java.Lang
{
    public sealed class Class : Object
    {
        Class(Type type)
        {
            Name = type.FullName;
        }

        public string Name { get; }

        public static Class FromType(Type type) => new Class(type);
    }
}
