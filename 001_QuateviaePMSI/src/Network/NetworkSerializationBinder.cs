using System;
using System.Runtime.Serialization;

namespace Quatevia.ePMSI.Network
{
    /// <summary>
    /// The types a connection builds from what its peer sends: this library's messages and what they
    /// carry (plain values, type references, exceptions and their data, the proxy settings of the
    /// relay). Any other type is refused before an object of it is made.
    /// </summary>
    public sealed class NetworkSerializationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            Type element = (type != null && type.IsArray) ? type.GetElementType() : type;
            if (element != null && (element.Assembly == typeof(NetworkSerializationBinder).Assembly || element.IsPrimitive || element.IsEnum
                || element == typeof(string) || element == typeof(decimal) || element == typeof(DateTime) || element == typeof(TimeSpan)
                || typeof(Exception).IsAssignableFrom(element) || element == typeof(System.Net.WebProxy) || element == typeof(Uri)
                || element.FullName == "System.UnitySerializationHolder" || element.FullName.StartsWith("System.Collections.ListDictionaryInternal")))
                return type;
            throw new SerializationException("Type refusé sur la connexion : " + typeName + ", " + assemblyName);
        }
    }
}
