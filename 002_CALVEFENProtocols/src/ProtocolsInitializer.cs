/*
 * Runs ProtoModuleLoader.InitializeSerializers(true) the first time Initialize is called. A static
 * flag is set afterwards, so later calls do nothing.
 */
using ProtoSharp;

namespace CALVEFEN.Protocols
{
    public static class ProtocolsInitializer
    {
        private static bool _initialized = false;

        public static void Initialize()
        {
            if (!_initialized)
            {
                ProtoModuleLoader.InitializeSerializers(true);
                _initialized = true;
            }
        }
    }
}
