/*
 * Lazily creates one shared PP_ComLib_WrapperClass on the first read of Cypress_Interface and
 * connects it to the latest target. ShutdownInterfaceObjects disposes the uVision interface, then
 * releases the CMSIS-DAP library, and ignores any exception.
 */
namespace Caltalix.Ucprobe.Common.Settings {
    using PP_ComLib_Wrapper;
    using Target.CMSIS_DAP;
    using System;
    using System.Diagnostics;
    using Target.uVision.API;

    [CLSCompliant(false)]
    public class CommonInterfacesObjects {
        public static PP_ComLib_WrapperClass _cypressInstance;

        public static PP_ComLib_WrapperClass Cypress_Interface {
            get {
                if (_cypressInstance == null) {
                    // The field is set before connecting, so a failed connect still leaves it
                    // non-null: later reads return this same instance and never retry.
                    _cypressInstance = new PP_ComLib_WrapperClass();
                    try {
                        _cypressInstance.w_ConnectToLatest();
                    } catch (Exception e) {
                        if (Debugger.IsAttached) throw e;
                    }
                }
                return _cypressInstance;
            }
        }

        public static void ShutdownInterfaceObjects() {
            try {
                string message;
                UVSC_Wrapper.Instance.DisposeInterface(out message);
                // Skipped when DisposeInterface throws, since both calls share one try block.
                CMSIS_DAP_Wrapper.Instance.ReleaseLibrary();
            } catch {
            }
        }
    }
}
