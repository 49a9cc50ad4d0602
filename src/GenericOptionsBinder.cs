/*
 * Resolves serialized type names by their last name segment, so options files can be mapped onto
 * types defined in this program. BindToType strips namespace and nesting parts, searches the
 * executing assembly, then the assembly that defines EcrExplorer, and only falls back to
 * OptionsBinder's own binding when neither has a match.
 */
using System;
using System.Reflection;

using Lanvarel.alpha400Net;

namespace alpha400NetSO
{
    /// <summary>
    /// Загрузчик хранилищ опций любой версии
    /// </summary>
    public class GenericOptionsBinder : OptionsBinder
    {
        private Type BindFromAssembly(Assembly assembly, string className)
        {
            // Matches on the simple Name only and returns the first exported type found, so two
            // exported types with the same name resolve to whichever comes first; null tells the
            // caller to try the next source.
            foreach (Type type in assembly.GetExportedTypes())
            {
                if (type.Name == className)
                {
                    return type;
                }
            }
            return null;
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            // For example "alpha400NetSO.alpha400Net_1_0_42+OptionsStorage_1_0_42" splits into
            // three parts and keeps "OptionsStorage_1_0_42"; assemblyName is used only if the base
            // binder is reached.
            string[] type_name_parts = typeName.Split(new char[] { '.', '+' });
            string name = type_name_parts[type_name_parts.Length - 1];

            Type type;

            // Сначала пытаемся найти класс в текущей сборке
            type = BindFromAssembly(Assembly.GetExecutingAssembly(), name);
            if (type != null)
            {
                return type;
            }

            type = BindFromAssembly(Assembly.GetAssembly(typeof(EcrExplorer)), name);
            if (type != null)
            {
                return type;
            }

            return base.BindToType(assemblyName, typeName);
        }

        public GenericOptionsBinder() {}
    }
}
