// Stand-in for Java.Interop.TypeManager of Mono.Android: the table of Java class names per package.
namespace Java.Interop
{
    public static class TypeManager
    {
        static readonly Dictionary<string, Converter<string, Type>> packages = new Dictionary<string, Converter<string, Type>>();

        public static void RegisterPackages(string[] packageNames, Converter<string, Type>[] lookups)
        {
            lock (packages)
            {
                for (int i = 0; i < packageNames.Length; i++)
                {
                    packages[packageNames[i]] = lookups[i];
                }
            }
        }

        // A mapping is "java/name:Managed.Name"; gives the managed name of the Java class, or null.
        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            string prefix = javaType + ":";
            return mappings.FirstOrDefault(m => m.StartsWith(prefix))?.Substring(prefix.Length);
        }
    }
}
