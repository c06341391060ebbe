/*
 * Finds custom serializer classes in an assembly and uses reflection to read the singleton
 * instance each one exposes. LoadCustomSerializers checks every type in the assembly. Each type
 * whose base chain contains a closed ProtoCustomSerializer<X> is stored under X, and a second
 * serializer for the same X is rejected. The constructor first validates the public static
 * Instance member and then reads it, keeping the instance's meta provider, custom inspector and
 * IsPackable flag. The order matters because UpdateInstance reads only the field or property that
 * ValidateCustomSerializerInstance stored.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ProtoSharp.Inspection;

namespace ProtoSharp.Extensions
{
    internal class CustomSerializerInfo
    {
        /// <summary>
        /// Open generic definition that each base type's own generic definition is compared
        /// against.
        /// </summary>
        private static readonly Type CustomSerializerType = typeof(ProtoCustomSerializer<>).GetGenericTypeDefinition();

        private Type _messageType;
        private Type _serializerType;
        private FieldInfo _instanceField;
        private PropertyInfo _instanceProperty;
        private IProtoMetaProvider _metaProvider;
        private IProtoCustomInspector _customInspector;
        private bool _isPackable;

        /// <summary>
        /// Starts at the base type, so the given class is never matched itself, only an ancestor.
        /// For ProtoGuidSerializer this returns ProtoCustomSerializer&lt;Guid&gt;. It returns null
        /// for a null input, for interfaces and for any chain that reaches object without a match.
        /// </summary>
        private static Type GetCustomSerializerBaseType(Type classType)
        {
            if (classType != null)
            {
                classType = classType.BaseType;
                while (classType != null && classType != typeof(object))
                {
                    if (classType.IsGenericType && classType.GetGenericTypeDefinition() == CustomSerializerType)
                        return classType;

                    classType = classType.BaseType;
                }
            }

            return null;
        }

        /// <summary>
        /// The dictionary may already hold entries, so a message type registered earlier, perhaps
        /// from another assembly, also counts as a duplicate. The creator is called with the
        /// message type first and the serializer class second.
        /// </summary>
        internal static void LoadCustomSerializers<T>(Assembly assembly, Dictionary<Type, T> customSerializers, Func<Type, Type, T> creator) where T : CustomSerializerInfo
        {
            foreach (Type classType in assembly.GetTypes())
            {
                Type customSerializerBaseType = GetCustomSerializerBaseType(classType);
                if (customSerializerBaseType != null)
                {
                    // The single type argument of the closed base is the message type:
                    // ProtoCustomSerializer<Guid> gives Guid.
                    Type customMessageType = customSerializerBaseType.GetGenericArguments()[0];

                    T customSerializerInfo;
                    if (customSerializers.TryGetValue(customMessageType, out customSerializerInfo))
                        throw new ProtoCustomSerializerLoadException("The custom serializer of message {0} is already defined: {1}", customMessageType.FullName, customSerializerInfo.SerializerType.FullName);

                    customSerializers.Add(customMessageType, creator(customMessageType, classType));
                }
            }
        }

        /// <summary>
        /// Any problem with the Instance member throws ProtoCustomSerializerLoadException here, so
        /// a constructed object always holds the values read from a non-null instance.
        /// </summary>
        public CustomSerializerInfo(Type messageType, Type serializerType)
        {
            if (messageType == null)
                throw new ArgumentNullException("messageType");

            if (serializerType == null)
                throw new ArgumentNullException("serializerType");

            _messageType = messageType;
            _serializerType = serializerType;

            ValidateCustomSerializerInstance();
            UpdateInstance();
        }

        public Type MessageType
        {
            get { return _messageType; }
        }

        public Type SerializerType
        {
            get { return _serializerType; }
        }

        public IProtoMetaProvider MetaProvider
        {
            get { return _metaProvider; }
        }

        public IProtoCustomInspector CustomInspector
        {
            get { return _customInspector; }
        }

        public bool IsPackable
        {
            get { return _isPackable; }
        }

        /// <summary>
        /// Instance must be typed exactly as the serializer class, and a property needs a public
        /// getter. A member of a derived or base type fails the check. Both lookups are kept for
        /// UpdateInstance.
        /// </summary>
        private void ValidateCustomSerializerInstance()
        {
            FieldInfo instanceField = _serializerType.GetField("Instance", BindingFlags.Static | BindingFlags.Public);
            PropertyInfo instanceProperty = _serializerType.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public);

            if (instanceField == null && instanceProperty == null)
                throw new ProtoCustomSerializerLoadException("The custom serializer {0} must have a public static field or property: Instance.", _serializerType.FullName);

            if (instanceField != null && instanceField.FieldType != _serializerType)
                throw new ProtoCustomSerializerLoadException("The Instance field of custom serializer {0} must have the same type as the serializer itself.", _serializerType.FullName);

            if (instanceProperty != null)
            {
                if (instanceProperty.PropertyType != _serializerType)
                    throw new ProtoCustomSerializerLoadException("The Instance property of custom serializer {0} must have the same type as the serializer itself.", _serializerType.FullName);

                if (instanceProperty.GetGetMethod() == null)
                    throw new ProtoCustomSerializerLoadException("The custom serializer {0} must have a public getter for property: Instance.", _serializerType.FullName);
            }

            _instanceField = instanceField;
            _instanceProperty = instanceProperty;
        }

        /// <summary>
        /// A field takes precedence over a property. A null value throws, so an Instance that is
        /// not yet initialised cannot be registered.
        /// </summary>
        private void UpdateInstance()
        {
            if (_instanceField != null)
            {
                object instance = _instanceField.GetValue(null);
                if (instance == null)
                    throw new ProtoCustomSerializerLoadException("The Instance field of custom serializer {0} must be initialized.", _serializerType.FullName);

                UpdateInstance(instance);
                return;
            }

            if (_instanceProperty != null)
            {
                object instance = _instanceProperty.GetValue(null, null);
                if (instance == null)
                    throw new ProtoCustomSerializerLoadException("The Instance property of custom serializer {0} must be initialized.", _serializerType.FullName);

                UpdateInstance(instance);
                return;
            }

            // Only reached if neither member was stored, which the earlier validation already
            // rejects.
            throw new ProtoCustomSerializerLoadException("Cannot find the Instance field or Instance property from custom serializer {0}.", _serializerType.FullName);
        }

        /// <summary>
        /// The as-casts leave null where the instance lacks an interface. IsPackable is looked up
        /// on the runtime type, so subclass overrides such as true for Guid are the values seen.
        /// </summary>
        private void UpdateInstance(object instance)
        {
            _metaProvider = instance as IProtoMetaProvider;
            _customInspector = instance as IProtoCustomInspector;
            _isPackable = (bool)instance.GetType().GetProperty("IsPackable").GetValue(instance, null);
        }
    }
}
