using System.Reflection;

namespace Pos.Tests.Domain
{
    /// <summary>
    /// A repository for the domain tests: the named members answer as given, the others do
    /// nothing and give the default value.
    /// </summary>
    public class Fake : DispatchProxy
    {
        private Dictionary<string, Func<object[], object>> members;

        public static T Of<T>(Dictionary<string, Func<object[], object>> members)
        {
            var fake = DispatchProxy.Create<T, Fake>();
            ((Fake)(object)fake).members = members;
            return fake;
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            if (members.TryGetValue(method.Name, out var member))
            {
                return member(args);
            }
            return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
        }
    }
}
