// Stands in for CS-Script's CSScriptLibrary.AsmHelper (package not served here): wraps an
// assembly that CSharpScriptRunner compiled with CodeDom and creates objects of its types.
using System;
using System.Linq;
using System.Reflection;

namespace CSScriptLibrary
{
    public class AsmHelper
    {
        readonly Assembly _assembly;

        public AsmHelper(Assembly assembly)
        {
            _assembly = assembly;
        }

        /// <summary>
        /// typeName is a full or short type name; null when the assembly has no such type.
        /// </summary>
        public object CreateObject(string typeName)
        {
            Type type = _assembly.GetTypes().FirstOrDefault(t => t.FullName == typeName || t.Name == typeName);
            return type == null ? null : Activator.CreateInstance(type);
        }
    }
}
