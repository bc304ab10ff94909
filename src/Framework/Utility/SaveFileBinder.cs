using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Framework.Utility
{
    /// <summary>
    /// Lets a save file name only the game's and the engine's own types, and the primitives,
    /// strings, arrays, generic collections and type references that hold them; any other type
    /// is refused, so a modified file cannot make the formatter build it.
    /// </summary>
    public class SaveFileBinder : SerializationBinder
    {
        public override Type BindToType (string assemblyName, string typeName)
        {
            Type type = Type.GetType (typeName + ", " + assemblyName);
            if (type == null || !IsAllowed (type)) {
                throw new SerializationException ("A save file may not hold the type '" + typeName + "'.");
            }
            return type;
        }

        static bool IsAllowed (Type type)
        {
            if (type.IsArray) {
                return IsAllowed (type.GetElementType ());
            }
            if (type.IsGenericType && !type.IsGenericTypeDefinition) {
                return IsAllowed (type.GetGenericTypeDefinition ()) && type.GetGenericArguments ().All (IsAllowed);
            }
            return type.IsPrimitive || type == typeof(string) || type == typeof(object) || type == typeof(Type)
                || type.Namespace == "System.Collections.Generic"
                || type.FullName == "System.UnitySerializationHolder"
                || type.Assembly == typeof(SaveFileBinder).Assembly || type.Assembly == typeof(UnityEngine.Object).Assembly;
        }
    }
}
