/*
 * Extension methods that derive the names, package names and type ids used for messages,
 * serializers and enum metadata from CLR types. They work on Type.FullName. The separator '+' is
 * turned into '_' for message names and into '.' for C# names, and dots are split off or replaced
 * as each naming scheme needs. All members reject a null type with ArgumentNullException.
 */
using System;
using System.Globalization;
using System.Linq;

namespace ProtoSharp.Inspection
{
    internal static class MessageHelper
    {
        /// <summary>
        /// Type.GUID is either declared by an attribute or generated by the runtime.
        /// </summary>
        public static Guid ToTypeGuid(this Type messageType)
        {
            if (messageType == null)
                throw new ArgumentNullException("messageType");

            return messageType.GUID;
        }

        /// <summary>
        /// Keeps the text after the last dot and then replaces '+': "A.B.Outer+Inner" becomes
        /// "Outer_Inner". A name without a dot is kept whole.
        /// </summary>
        public static string ToMessageName(this Type messageType)
        {
            if (messageType == null)
                throw new ArgumentNullException("messageType");

            string result = messageType.FullName;

            int index = result.LastIndexOf('.');
            if (index > 0)
                result = result.Substring(index + 1);

            result = result.Replace('+', '_');

            return result;
        }

        /// <summary>
        /// Takes the text before the last dot: "A.B.Outer+Inner" gives "A.B". A name without a dot
        /// gives an empty string.
        /// </summary>
        public static string ToPackageName(this Type messageType)
        {
            if (messageType == null)
                throw new ArgumentNullException("messageType");

            string result = messageType.FullName;

            int index = result.LastIndexOf('.');
            if (index > 0)
                return result.Substring(0, index);
            else
                return string.Empty;
        }

        /// <summary>
        /// Only '+' is replaced, so dots stay: "A.B.Outer+Inner" becomes "A.B.Outer_Inner".
        /// </summary>
        public static string ToMessageFullName(this string messageTypeName)
        {
            if (messageTypeName == null)
                throw new ArgumentNullException("messageType");

            return messageTypeName.Replace('+', '_');
        }

        public static string ToMessageFullName(this Type messageType)
        {
            if (messageType == null)
                throw new ArgumentNullException("messageType");

            return ToMessageFullName(messageType.FullName);
        }

        /// <summary>
        /// Field names that are null, empty or whitespace are rejected. Otherwise the result is the
        /// full message name followed by ".fieldName".
        /// </summary>
        public static string ToMessageFieldFullName(this Type messageType, string fieldName)
        {
            if (messageType == null)
                throw new ArgumentNullException("messageType");

            if (StringHelper.IsNullOrWhiteSpace(fieldName))
                throw new ArgumentNullException("fieldName");

            return ToMessageFullName(messageType) + "." + fieldName;
        }

        /// <summary>
        /// Flattens the full message name into one identifier: "A.B.Outer+Inner" becomes
        /// "A_B_Outer_Inner".
        /// </summary>
        public static string ToProtoMessageName(this Type messageType)
        {
            if (messageType == null)
                throw new ArgumentNullException("messageType");

            return ToMessageFullName(messageType).Replace('.', '_');
        }

        /// <summary>
        /// Builds the type's name as C# source would write it. Arrays recurse on the element type,
        /// and built-in types map to their keywords.
        /// </summary>
        public static string ToCSharpMessageName(this Type messageType)
        {
            if (messageType == null)
                throw new ArgumentNullException("messageType");

            if (messageType.IsArray)
                return ToCSharpMessageName(messageType.GetElementType()) + "[]";

            if (messageType == typeof(bool))
                return "bool";

            if (messageType == typeof(double))
                return "double";

            if (messageType == typeof(float))
                return "float";

            if (messageType == typeof(byte))
                return "byte";

            if (messageType == typeof(sbyte))
                return "sbyte";

            if (messageType == typeof(char))
                return "char";

            if (messageType == typeof(short))
                return "short";

            if (messageType == typeof(ushort))
                return "ushort";

            if (messageType == typeof(int))
                return "int";

            if (messageType == typeof(uint))
                return "uint";

            if (messageType == typeof(long))
                return "long";

            if (messageType == typeof(ulong))
                return "ulong";

            if (messageType == typeof(decimal))
                return "decimal";

            if (messageType == typeof(string))
                return "string";

            // For generics, the name is cut at the backtick and the arguments are appended, each
            // converted recursively. A dictionary of string to int[] gives
            // "System.Collections.Generic.Dictionary<string, int[]>".
            string result = messageType.FullName.Replace('+', '.');

            int index = result.IndexOf('`');
            if (index > 0)
            {
                result = result.Substring(0, index);

                string typeArguments = string.Join(", ", messageType.GetGenericArguments().Select<Type, string>(typeArgument => ToCSharpMessageName(typeArgument)).ToArray());
                if (typeArguments != null)
                    result +="<"+ typeArguments + ">";
            }

            return result;
        }

        /// <summary>
        /// Full message name plus a suffix: "A.B.Outer+Inner" gives "A.B.Outer_Inner_Serializer".
        /// </summary>
        public static string ToFullMessageSerializerName(this Type messageType)
        {
            if (messageType == null)
                throw new ArgumentNullException("messageType");

            return string.Format(CultureInfo.InvariantCulture, "{0}_Serializer", ToMessageFullName(messageType));
        }

        /// <summary>
        /// Short message name plus a suffix: "A.B.Outer+Inner" gives "Outer_Inner_Serializer".
        /// </summary>
        public static string ToMessageSerializerName(this Type messageType)
        {
            if (messageType == null)
                throw new ArgumentNullException("messageType");

            return string.Format(CultureInfo.InvariantCulture, "{0}_Serializer", ToMessageName(messageType));
        }

        /// <summary>
        /// Only enums are accepted. An enum A.B.Color gives "A_B_Color_MetaData".
        /// </summary>
        public static string ToEnumMetaDataClassName(this Type enumType)
        {
            if (enumType == null)
                throw new ArgumentNullException("enumType");

            if (!enumType.IsEnum)
                throw new ArgumentException("Expects an enum type.", "enumType");

            return string.Format(CultureInfo.InvariantCulture, "{0}_MetaData", ToProtoMessageName(enumType));
        }

        /// <summary>
        /// Same result as ToCSharpMessageName, applied to the serializer class.
        /// </summary>
        public static string ToCustomSerializerName(this Type customSerializerType)
        {
            if (customSerializerType == null)
                throw new ArgumentNullException("enumType");

            return ToCSharpMessageName(customSerializerType);
        }
    }
}
