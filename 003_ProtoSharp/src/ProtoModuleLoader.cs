/*
 * Finds serializer modules by reflection, creates each through its parameterless constructor and
 * calls Initialize on it, then optionally registers the assembly's custom inspectors with
 * ProtoInspector. InitializeSerializers scans every assembly in the application domain, while Load
 * handles one file and one named type. Both share a set of processed assemblies, so an assembly
 * handled by either one is skipped by later calls. A static flag adds this library's own
 * inspectors in the first call that registers inspectors through this class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ProtoSharp
{
    public class ProtoModuleLoader
    {
        private static Assembly ProtoSharpAssembly = Assembly.GetAssembly(typeof(ProtoReader));

        private static string SerializerModuleTypeName = typeof(IProtoSerializerModule).Name;

        /// <summary>
        /// Every assembly handled by InitializeSerializers or Load goes in here; entries are only
        /// added, never removed.
        /// </summary>
        private static HashSet<Assembly> _loadedAssemblies = new HashSet<Assembly>();

        private static bool _selfRegistered = false;

        /// <summary>
        /// Initialize all of the serializer modules found in all of the assemblys loaded in the current application domain.
        /// </summary>
        /// <param name="registerCustomInspectors"></param>
        public static void InitializeSerializers(bool registerCustomInspectors = true)
        {
            // The filter runs lazily over a snapshot of the domain's assemblies, so a second call
            // made after more assemblies are loaded processes only the new ones.
            IEnumerable<Assembly> assemblies =
                AppDomain.CurrentDomain.GetAssemblies().Where(assembly => !_loadedAssemblies.Contains(assembly));

            foreach (Assembly assembly in assemblies)
            {
                // The assembly is recorded before scanning, so if GetTypes, a constructor or
                // Initialize throws, later calls skip this assembly instead of retrying it.
                _loadedAssemblies.Add(assembly);

                var types = assembly.GetTypes()
                    .Where(type => !type.IsAbstract && type.GetInterface(SerializerModuleTypeName) != null);

                foreach (var type in types)
                {
                    IProtoSerializerModule serializerModule = null;
                    try
                    {
                        serializerModule = Activator.CreateInstance(type) as IProtoSerializerModule;
                    }
                    catch (Exception exception)
                    {
                        throw new ArgumentException("Cannot instantiate the serializer module object: " + type.FullName, exception);
                    }

                    serializerModule.Initialize();
                }

                if (registerCustomInspectors)
                {
                    ProtoSharp.Inspection.ProtoInspector.RegisterCustomInspectors(assembly);
                    // Setting the flag here keeps the check after the loop from registering this
                    // library a second time.
                    if (assembly == ProtoSharpAssembly)
                    {
                        _selfRegistered = true;
                    }
                }
            }

            // This library's inspectors are registered here if no earlier call registered them.
            if (registerCustomInspectors && !_selfRegistered)
            {
                // Example: a first call with registerCustomInspectors false records this library's
                // assembly without registering it; a second call with true skips that assembly in
                // the loop, so its inspectors are registered here.
                ProtoSharp.Inspection.ProtoInspector.RegisterCustomInspectors(ProtoSharpAssembly);
                _selfRegistered = true;
            }
        }

        /// <summary>
        /// Load a serializer module from a dynamic assembly file.
        /// </summary>
        /// <param name="assemblyFileName">The disk file name of the dynamic assembly.</param>
        /// <param name="moduleTypeName">The name of the serializer module type.</param>
        /// <param name="registerCustomInspectors"></param>
        public static void Load(string assemblyFileName, 
            string moduleTypeName,
            bool registerCustomInspectors = true)
        {
            if (StringHelper.IsNullOrWhiteSpace(assemblyFileName))
            {
                throw new ArgumentNullException("assemblyFileName");
            }
            if (StringHelper.IsNullOrWhiteSpace(moduleTypeName))
            {
                throw new ArgumentNullException("moduleTypeName");
            }

            FileInfo fileInfo = new FileInfo(assemblyFileName);
            if (!fileInfo.Exists)
            {
                throw new ArgumentException("The assembly doesn't exist.", "assemblyFileName");
            }

            Assembly assembly = null;
            try
            {
                assembly = Assembly.LoadFile(fileInfo.FullName);
            }
            catch (Exception exception) 
            {
                throw new ArgumentException("Fail to load the assembly.", "assemblyFileName", exception);
            }

            // An assembly already processed, by this method or by InitializeSerializers, returns
            // silently: moduleTypeName is not checked and no inspectors are registered.
            if(_loadedAssemblies.Contains(assembly))
            {
                return;
            }
            // This needs the namespace-qualified type name; Assembly.GetType returns null rather
            // than throwing when the type isn't found.
            Type type = assembly.GetType(moduleTypeName);
            if (type == null)
            {
                throw new ArgumentException("The serializer module type name is incorrect.",
                    "moduleTypeName");
            }

            IProtoSerializerModule serializerModule = null;
            try
            {
                // The as cast yields null for a type that doesn't implement the interface; that
                // case is reported below.
                serializerModule = Activator.CreateInstance(type) as IProtoSerializerModule;
            }
            catch (Exception exception)
            {
                throw new ArgumentException("Cannot instantiate the serializer module object.",
                    "moduleTypeName", exception);
            }

            if (serializerModule == null)
            {
                throw new ArgumentException("The serializer module must implement the interface IProtoSerializerModule.", "moduleTypeName");
            }

            // The assembly is recorded only once its module is found, so after a bad
            // moduleTypeName the same file can be retried through Load.
            _loadedAssemblies.Add(assembly);

            // If Initialize throws, the assembly stays recorded and a later Load of it returns
            // without effect.
            serializerModule.Initialize();

            if (registerCustomInspectors)
            {
                RegisterCustomInspectors(assembly);
            }
        }

        /// <summary>
        /// Register the custome inspectors store in the assembly.
        /// </summary>
        /// <param name="assembly"></param>
        public static void RegisterCustomInspectors(Assembly assembly)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException("assembly");
            }

            // The given assembly is registered on every call, even if it was registered before.
            ProtoSharp.Inspection.ProtoInspector.RegisterCustomInspectors(assembly);
            // On the first call this library's inspectors are added as well, unless the given
            // assembly is this library, whose inspectors were just registered.
            if (!_selfRegistered)
            {
                if (assembly != ProtoSharpAssembly)
                {
                    ProtoSharp.Inspection.ProtoInspector.RegisterCustomInspectors(ProtoSharpAssembly);
                }
                _selfRegistered = true;
            }
        }
    }
}
