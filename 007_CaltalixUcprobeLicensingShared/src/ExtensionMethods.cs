/*
 * Converts objects to and from byte arrays with BinaryFormatter, and builds a readable text
 * listing of licenses. Deserialize installs a binder that resolves each type name. It rejects any
 * type outside this assembly and a narrow set of core framework types.
 */
using Caltalix.Ucprobe.Licensing.Shared.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace Caltalix.Ucprobe.Licensing.Shared {
    public static class ExtensionMethods {
        //My extensions..

        public static byte[] Serialize(this object objectToSerialize) {
            // The formatter writes the whole object graph, so every reachable type must be marked
            // serializable or the call throws.
            using(MemoryStream ms = new MemoryStream()) {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, objectToSerialize);
                return ms.ToArray();
            } 
        }

        /// <summary>
        /// A null array makes the Length read throw. The bytes are copied into a stream that is
        /// rewound to the start before reading.
        /// </summary>
        public static object Deserialize(this byte[] serializedObject) {
            using (MemoryStream ms = new MemoryStream()) {
                ms.Write(serializedObject, 0, serializedObject.Length);
                ms.Seek(0, SeekOrigin.Begin);
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new AllowedTypesBinder();
                return formatter.Deserialize(ms);
            }
        }

        private sealed class AllowedTypesBinder : SerializationBinder {
            /// <summary>
            /// A name that cannot be resolved, or that fails IsAllowed, stops deserialization with
            /// a SerializationException.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName) {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowed(type))
                    throw new SerializationException("Type is not allowed for deserialization: " + typeName);
                return type;
            }

            static readonly Type[] PlainFrameworkTypes = {
                typeof(object), typeof(string), typeof(decimal), typeof(DateTime), typeof(DateTimeOffset),
                typeof(TimeSpan), typeof(Guid), typeof(Uri), typeof(Version)
            };

            /// <summary>
            /// Arrays are judged by their element type, and generics by every type argument. Types
            /// from this assembly pass. Any other type must come from the assemblies of object, Uri
            /// or HashSet, and must be primitive, an enum, one of the listed types, Nullable, or in
            /// System.Collections.Generic. For example, KeyValuePair&lt;int,int&gt;[] passes: its
            /// element's arguments are int, and KeyValuePair sits in System.Collections.Generic.
            /// </summary>
            static bool IsAllowed(Type type) {
                if (type.IsArray)
                    return IsAllowed(type.GetElementType());
                if (type.IsGenericType && !type.GetGenericArguments().All(IsAllowed))
                    return false;
                Assembly assembly = type.Assembly;
                if (assembly == typeof(ExtensionMethods).Assembly)
                    return true;
                if (assembly != typeof(object).Assembly && assembly != typeof(Uri).Assembly
                    && assembly != typeof(HashSet<>).Assembly)
                    return false;
                return type.IsPrimitive || type.IsEnum || PlainFrameworkTypes.Contains(type)
                    || Nullable.GetUnderlyingType(type) != null
                    || type.Namespace == "System.Collections.Generic";
            }
        }

        /// <summary>
        /// Licenses are numbered from 1. A null key prints N/A, and a missing expiration prints
        /// DateTime.MaxValue. The recurrence and first-activation lines appear only when set, and
        /// the latter is labeled DateCreated.
        /// </summary>
        public static string ToText(this IEnumerable<License> licenses) {
            StringBuilder textoLicenca = new StringBuilder();

            int n = 0;
            foreach (License license in licenses) {
                n++;
                textoLicenca.AppendLine("License " + n + ": -------------------------------------------------------");
                textoLicenca.AppendLine("	Product: " + license.IdProduct);
                textoLicenca.AppendLine("	Key: " + (license.Key != null ? license.Key : "N/A"));
                textoLicenca.AppendLine("	Is Active: " + (license.IsActive.ToString()));
                
                if(license.ExpirationDate.HasValue)
                    textoLicenca.AppendLine("	Expiration Date: " + license.ExpirationDate);
                else
                    textoLicenca.AppendLine("	Expiration Date: " + DateTime.MaxValue);

                if (license.Recurrence.HasValue)
                    textoLicenca.AppendLine("	Recurrence: " + license.Recurrence);

                if (license.DateFirstActivated.HasValue)
                    textoLicenca.AppendLine("	DateCreated: " + license.DateFirstActivated);

                textoLicenca.AppendLine("------------------------------------------------------------------");
                textoLicenca.AppendLine();
            }

            return textoLicenca.ToString();
        }
    }
}
