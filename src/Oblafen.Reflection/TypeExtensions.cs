using System.Reflection;

namespace Oblafen.Reflection
{
    public static class TypeExtensions
    {
        /// <summary>
        /// Concrete classes, internal ones included, of the assemblies loaded in the current
        /// domain that can be assigned to <paramref name="type"/>.
        /// </summary>
        public static List<Type> GetImplementors(this Type type)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(GetLoadableTypes)
                .Where(implementor => implementor.IsClass && !implementor.IsAbstract && type.IsAssignableFrom(implementor))
                .ToList();
        }

        /// <summary>
        /// An assembly whose types cannot all be loaded still gives the ones that can.
        /// </summary>
        private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.OfType<Type>();
            }
        }
    }
}
