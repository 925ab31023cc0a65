/*
 * Loads the UVSC native library beside the executing assembly at run time and drives uVision
 * through it: each export is found by name with GetProcAddress and wrapped in a Cdecl delegate.
 * InitInterface must run first; it resolves the library and functions, opens one connection on a
 * port in 5101–5110 and closes any open project. Later commands share that connection handle and a
 * set of flags (connected, window visible, project loaded, debugger started, execution running).
 * Most commands update these flags from the returned status, and the Can* predicates read them to
 * decide what may run next. Failures come back as error strings built by Handle_Error, not as
 * exceptions.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.IO;
using System.Reflection;

namespace Caltalix.Ucprobe.Common.Settings.Target.uVision.API
{
	/// <summary>
	/// Marked non-CLS-compliant because the public surface exposes unsigned types such as UInt32
	/// and UInt64 in delegates and structs.
	/// </summary>
	[CLSCompliant(false)]
	public class UVSC_Wrapper : IDisposable
	{
		/// <summary>
		/// Relative path, joined to the folder of the executing assembly by Get_UVSC_LibraryPath;
		/// being a public static field, changing it before InitInterface changes which file is
		/// probed.
		/// </summary>
		public static string UVSC_LIBRARY = "Library\\ARM\\uVision\\UVSC.dll";
		/// <summary>
		/// Counterpart path joined by Get_UVSCx64_LibraryPath; SetLibraryPath as written picks the
		/// UVSC_LIBRARY path on both branches.
		/// </summary>
		public static string UVSCx64_LIBRARY = "Library\\ARM\\uVision\\UVSC64.dll";

		#region DLL IMPORTS
		/// <summary>
		/// Lower and upper bounds of the port range handed to UVSC_Init in Open_uVisionConnection;
		/// 5101 through 5110 gives ten candidate ports.
		/// </summary>
		const int MIN_AUTO_PORT_NUMBER = 5101;
		const int MAX_AUTO_PORT_NUMBER = 5110;

		/// <summary>
		/// Supplied by the host through InitInterface; IsAppRunning treats a missing delegate as
		/// "not running", so the Can* checks then depend only on the uVision flags.
		/// </summary>
		public delegate bool IsApplicationRunning_Delegate();

		// MISC
		string UVSC_Version_FunctionName = "UVSC_Version";
		/// <summary>
		/// Export names looked up with GetProcAddress; each string must match the DLL's exported
		/// symbol exactly or its Init_* group returns false and FunctionsReady stays false.
		/// </summary>
		string UVSC_Init_FunctionName = "UVSC_Init";
		string UVSC_UnInit_FunctionName = "UVSC_UnInit";

		// connection control
		string UVSC_OpenConnection_FunctionName = "UVSC_OpenConnection";
		string UVSC_CloseConnection_FunctionName = "UVSC_CloseConnection";
		string UVSC_ConnHandleFromConnName_FunctionName = "UVSC_ConnHandleFromConnName";
		string UVSC_GetLastError_FunctionName = "UVSC_GetLastError";
		string UVSC_LogControl_FunctionName = "UVSC_LogControl";

		// general
		string UVSC_GEN_SHOW_FunctionName = "UVSC_GEN_SHOW";
		string UVSC_GEN_HIDE_FunctionName = "UVSC_GEN_HIDE";
		string UVSC_GEN_MAXIMIZE_FunctionName = "UVSC_GEN_MAXIMIZE";
		string UVSC_GEN_MINIMIZE_FunctionName = "UVSC_GEN_MINIMIZE";
		string UVSC_GEN_RESTORE_FunctionName = "UVSC_GEN_RESTORE";
		string UVSC_GEN_UI_LOCK_FunctionName = "UVSC_GEN_UI_LOCK";
		string UVSC_GEN_UI_UNLOCK_FunctionName = "UVSC_GEN_UI_UNLOCK";

		// prj
		string UVSC_PRJ_LOAD_FunctionName = "UVSC_PRJ_LOAD";
		string UVSC_PRJ_CLOSE_FunctionName = "UVSC_PRJ_CLOSE";
		string UVSC_PRJ_GET_OUTPUTNAME_FunctionName = "UVSC_PRJ_GET_OUTPUTNAME";
		string UVSC_PRJ_BUILD_FunctionName = "UVSC_PRJ_BUILD";
		string UVSC_PRJ_BUILD_CANCEL_FunctionName = "UVSC_PRJ_BUILD_CANCEL";
		string UVSC_PRJ_CLEAN_FunctionName = "UVSC_PRJ_CLEAN";
		string UVSC_PRJ_FLASH_DOWNLOAD_FunctionName = "UVSC_PRJ_FLASH_DOWNLOAD";

		// debug
		string UVSC_DBG_ENTER_FunctionName = "UVSC_DBG_ENTER";
		string UVSC_DBG_EXIT_FunctionName = "UVSC_DBG_EXIT";
		string UVSC_DBG_START_FunctionName = "UVSC_DBG_START_EXECUTION";
		string UVSC_DBG_STOP_FunctionName = "UVSC_DBG_STOP_EXECUTION";
		string UVSC_DBG_RESET_FunctionName = "UVSC_DBG_RESET";
		string UVSC_DBG_STATUS_FunctionName = "UVSC_DBG_STATUS";

		// mem read / write
		string UVSC_DBG_MEM_READ_FunctionName = "UVSC_DBG_MEM_READ";
		string UVSC_DBG_MEM_WRITE_FunctionName = "UVSC_DBG_MEM_WRITE";

		/// <summary>
		/// Module handle returned by LoadLibrary; IntPtr.Zero means nothing is loaded, and every
		/// GetProcAddress call in the Init_* methods resolves exports against it.
		/// </summary>
		IntPtr _loadedDllHandle;


		/// <summary>
		/// The extern LoadLibrary(string) and the private parameterless LoadLibrary() coexist as
		/// overloads; the private one calls this one with LibraryPath.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		static extern IntPtr LoadLibrary(string lpFileName);

		[DllImport("kernel32.dll", SetLastError = true)]
		static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);

		/// <summary>
		/// Releases the module loaded above; called only from UnloadLibrary, after which the
		/// command delegates point into unloaded code and must not be invoked.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		static extern bool FreeLibrary(
			IntPtr hModule
		);

		/// <summary>
		/// Full path of the DLL to load, or empty when the file was not found;
		/// IsLibraryPathConfigure mirrors whether it is non-empty.
		/// </summary>
		String LibraryPath
		{
			get;
			set;
		}

		/// <summary>
		/// Delegates for the native exports, null until the matching Init_* method assigns them;
		/// the wrapper methods call them without a null check and rely on FunctionsReady to guard
		/// them.
		/// </summary>
		public UVSC_Version_Delegate UVSC_Version_Command                      { get; set; }
		public UVSC_Init_Delegate UVSC_Init_Command                            { get; set; }
		public UVSC_UnInit_Delegate UVSC_UnInit_Command                        { get; set; }
		public UVSC_OpenConnection_Delegate UVSC_OpenConnection_Command        { get; set; }
		public UVSC_CloseConnection_Delegate UVSC_CloseConnection_Command      { get; set; }
		public UVSC_ConnHandleFromConnName_Delegate UVSC_ConnHandleFromConnName_Command { get; set; }
		public UVSC_GetLastError_Delegate UVSC_GetLastError_Command            { get; set; }
		public UVSC_LogControl_Delegate UVSC_LogControl_Command                { get; set; }

		public UVSC_GEN_SHOW_Delegate UVSC_GEN_SHOW_Command                    { get; set; }
		public UVSC_GEN_HIDE_Delegate UVSC_GEN_HIDE_Command                    { get; set; }
		public UVSC_GEN_MAXIMIZE_Delegate UVSC_GEN_MAXIMIZE_Command            { get; set; }
		public UVSC_GEN_MINIMIZE_Delegate UVSC_GEN_MINIMIZE_Command            { get; set; }
		public UVSC_GEN_RESTORE_Delegate UVSC_GEN_RESTORE_Command              { get; set; }
		public UVSC_GEN_UI_LOCK_Delegate UVSC_GEN_UI_LOCK_Command              { get; set; }
		public UVSC_GEN_UI_UNLOCK_Delegate UVSC_GEN_UI_UNLOCK_Command          { get; set; }

		public UVSC_PRJ_LOAD_Delegate UVSC_PRJ_LOAD_Command                    { get; set; }
		public UVSC_PRJ_CLOSE_Delegate UVSC_PRJ_CLOSE_Command                  { get; set; }
		public UVSC_PRJ_GET_OUTPUTNAME_Delegate UVSC_PRJ_GET_OUTPUTNAME_Command { get; set; }
		public UVSC_PRJ_BUILD_Delegate UVSC_PRJ_BUILD_Command                  { get; set; }
		public UVSC_PRJ_BUILD_CANCEL_Delegate UVSC_PRJ_BUILD_CANCEL_Command    { get; set; }
		public UVSC_PRJ_CLEAN_Delegate UVSC_PRJ_CLEAN_Command                  { get; set; }
		public UVSC_PRJ_FLASH_DOWNLOAD_Delegate UVSC_PRJ_FLASH_DOWNLOAD_Command { get; set; }

		public UVSC_DBG_ENTER_Delegate UVSC_DBG_ENTER_Command                  { get; set; }
		public UVSC_DBG_EXIT_Delegate UVSC_DBG_EXIT_Command                    { get; set; }
		public UVSC_DBG_START_EXECUTION_Delegate UVSC_DBG_START_EXECUTION_Command { get; set; }
		public UVSC_DBG_STOP_EXECUTION_Delegate UVSC_DBG_STOP_EXECUTION_Command { get; set; }
		public UVSC_DBG_RESET_Delegate UVSC_DBG_RESET_Command                  { get; set; }
		public UVSC_DBG_STATUS_Delegate UVSC_DBG_STATUS_Command                { get; set; }

		public UVSC_DBG_MEM_READ_Delegate UVSC_DBG_MEM_READ_Command            { get; set; }
		public UVSC_DBG_MEM_WRITE_Delegate UVSC_DBG_MEM_WRITE_Command          { get; set; }
		#endregion


		#region LIBRARY LOADING
		/// <summary>
		/// Joins the assembly's folder with UVSC_LIBRARY, so the DLL is looked for relative to
		/// where this assembly lives, not the process's working directory.
		/// </summary>
		private string Get_UVSC_LibraryPath()
		{
			return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), UVSC_LIBRARY);
		}
		private string Get_UVSCx64_LibraryPath()
		{
			return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), UVSCx64_LIBRARY);
		}

		/// <summary>
		/// Clears LibraryPath first so a stale path never survives a failed probe;
		/// IsLibraryPathConfigure becomes true only when the probed file exists on disk.
		/// </summary>
		private void SetLibraryPath()
		{
			LibraryPath = string.Empty;
			if (Environment.Is64BitOperatingSystem)
			{
				Set_UVSC_x86_Library();
			}
			else
			{
				Set_UVSC_x86_Library();
			}

			IsLibraryPathConfigure = !string.IsNullOrEmpty(LibraryPath);
		}

		/// <summary>
		/// Sets LibraryPath only when File.Exists succeeds; otherwise it leaves the empty value set
		/// by SetLibraryPath.
		/// </summary>
		private void Set_UVSC_x86_Library()
		{
			string libraryPath = Get_UVSC_LibraryPath();
			if (File.Exists(libraryPath))
			{
				LibraryPath = libraryPath;
			}
		}

		private void Set_UVSC_x64_Library()
		{
			string libraryPath = Get_UVSCx64_LibraryPath();
			if (File.Exists(libraryPath))
			{
				LibraryPath = libraryPath;
			}
		}

		/// <summary>
		/// Unloads any previous module first, so repeated InitInterface calls do not leak handles;
		/// after that IsLibraryLoaded is false, so the load proceeds whenever a path was found. A
		/// zero handle from LoadLibrary marks the library as not loaded.
		/// </summary>
		private void LoadLibrary()
		{
			UnloadLibrary();

			if (IsLibraryPathConfigure && !IsLibraryLoaded)
			{
				_loadedDllHandle = LoadLibrary(LibraryPath);
				IsLibraryLoaded = (_loadedDllHandle != IntPtr.Zero);
			}
			else
			{
				IsLibraryLoaded = false;
			}
		}

		/// <summary>
		/// Clears FunctionsReady together with the handle so no wrapper method calls a delegate
		/// into the freed module; does nothing if no library is loaded.
		/// </summary>
		private void UnloadLibrary()
		{
			if (IsLibraryLoaded)
			{
				FreeLibrary(_loadedDllHandle);
				IsLibraryLoaded = false;
				FunctionsReady = false;
				_loadedDllHandle = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Every group is initialised into its own local before combining, so all five are
		/// attempted even if an earlier one fails; FunctionsReady is true only when all five report
		/// success. When no library is loaded, FunctionsReady keeps its previous value.
		/// </summary>
		private void LoadFunctions()
		{
			if (IsLibraryLoaded)
			{
				bool connControlReady = Init_ConnectionControl_Functions();
				bool generalReady = Init_General_Functions();
				bool projectReady = Init_Project_Functions();
				bool debugReady = Init_Debug_Functions();
				bool rwMemReady = Init_ReadWrite_Functions();

				FunctionsReady = connControlReady & generalReady & projectReady & debugReady & rwMemReady;
			}
		}

		/// <summary>
		/// Resolves all eight pointers first, then wraps them in order; the first missing export
		/// returns false, leaving that delegate and any later ones in the group unassigned.
		/// </summary>
		private bool Init_ConnectionControl_Functions()
		{
			// conn control
			var UVSC_Version_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_Version_FunctionName);
			var UVSC_Init_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_Init_FunctionName);
			var UVSC_UnInit_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_UnInit_FunctionName);
			var UVSC_OpenConnection_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_OpenConnection_FunctionName);
			var UVSC_CloseConnection_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_CloseConnection_FunctionName);
			var UVSC_ConnHandleFromConnName_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_ConnHandleFromConnName_FunctionName);
			var UVSC_GetLastError_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_GetLastError_FunctionName);
			var UVSC_LogControl_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_LogControl_FunctionName);

			if (UVSC_Version_FunctionPTR != IntPtr.Zero) { UVSC_Version_Command = (UVSC_Version_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_Version_FunctionPTR, typeof(UVSC_Version_Delegate)); }
			else                                         { return false; }

			if (UVSC_Init_FunctionPTR != IntPtr.Zero) { UVSC_Init_Command = (UVSC_Init_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_Init_FunctionPTR, typeof(UVSC_Init_Delegate)); }
			else                                      { return false; }

			if (UVSC_UnInit_FunctionPTR != IntPtr.Zero) { UVSC_UnInit_Command = (UVSC_UnInit_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_UnInit_FunctionPTR, typeof(UVSC_UnInit_Delegate)); }
			else                                        { return false; }

			if (UVSC_OpenConnection_FunctionPTR != IntPtr.Zero) { UVSC_OpenConnection_Command = (UVSC_OpenConnection_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_OpenConnection_FunctionPTR, typeof(UVSC_OpenConnection_Delegate)); }
			else                                                { return false; }

			if (UVSC_CloseConnection_FunctionPTR != IntPtr.Zero) { UVSC_CloseConnection_Command = (UVSC_CloseConnection_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_CloseConnection_FunctionPTR, typeof(UVSC_CloseConnection_Delegate)); }
			else                                                 { return false; }

			if (UVSC_ConnHandleFromConnName_FunctionPTR != IntPtr.Zero) { UVSC_ConnHandleFromConnName_Command = (UVSC_ConnHandleFromConnName_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_ConnHandleFromConnName_FunctionPTR, typeof(UVSC_ConnHandleFromConnName_Delegate)); }
			else                                                        { return false; }

			if (UVSC_GetLastError_FunctionPTR != IntPtr.Zero) { UVSC_GetLastError_Command = (UVSC_GetLastError_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_GetLastError_FunctionPTR, typeof(UVSC_GetLastError_Delegate)); }
			else                                              { return false; }

			if (UVSC_LogControl_FunctionPTR != IntPtr.Zero) { UVSC_LogControl_Command = (UVSC_LogControl_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_LogControl_FunctionPTR, typeof(UVSC_LogControl_Delegate)); }
			else                                            { return false; }

			return true;
		}

		/// <summary>
		/// Same pattern for the window and UI-lock exports; the lock and unlock delegates are used
		/// by Open_uVisionConnection and Close_uVisionConnection, so a failure here also blocks
		/// connecting.
		/// </summary>
		private bool Init_General_Functions()
		{
			// general
			var UVSC_GEN_SHOW_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_GEN_SHOW_FunctionName);
			var UVSC_GEN_HIDE_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_GEN_HIDE_FunctionName);
			var UVSC_GEN_MAXIMIZE_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_GEN_MAXIMIZE_FunctionName);
			var UVSC_GEN_MINIMIZE_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_GEN_MINIMIZE_FunctionName);
			var UVSC_GEN_RESTORE_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_GEN_RESTORE_FunctionName);
			var UVSC_GEN_UI_LOCK_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_GEN_UI_LOCK_FunctionName);
			var UVSC_GEN_UI_UNLOCK_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_GEN_UI_UNLOCK_FunctionName);

			if (UVSC_GEN_SHOW_FunctionPTR != IntPtr.Zero) { UVSC_GEN_SHOW_Command = (UVSC_GEN_SHOW_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_GEN_SHOW_FunctionPTR, typeof(UVSC_GEN_SHOW_Delegate)); }
			else                                          { return false; }

			if (UVSC_GEN_HIDE_FunctionPTR != IntPtr.Zero) { UVSC_GEN_HIDE_Command = (UVSC_GEN_HIDE_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_GEN_HIDE_FunctionPTR, typeof(UVSC_GEN_HIDE_Delegate)); }
			else                                          { return false; }

			if (UVSC_GEN_MAXIMIZE_FunctionPTR != IntPtr.Zero) { UVSC_GEN_MAXIMIZE_Command = (UVSC_GEN_MAXIMIZE_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_GEN_MAXIMIZE_FunctionPTR, typeof(UVSC_GEN_MAXIMIZE_Delegate)); }
			else                                          { return false; }

			if (UVSC_GEN_MINIMIZE_FunctionPTR != IntPtr.Zero) { UVSC_GEN_MINIMIZE_Command = (UVSC_GEN_MINIMIZE_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_GEN_MINIMIZE_FunctionPTR, typeof(UVSC_GEN_MINIMIZE_Delegate)); }
			else                                          { return false; }

			if (UVSC_GEN_RESTORE_FunctionPTR != IntPtr.Zero) { UVSC_GEN_RESTORE_Command = (UVSC_GEN_RESTORE_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_GEN_RESTORE_FunctionPTR, typeof(UVSC_GEN_RESTORE_Delegate)); }
			else                                          { return false; }

			if (UVSC_GEN_UI_LOCK_FunctionPTR != IntPtr.Zero) { UVSC_GEN_UI_LOCK_Command = (UVSC_GEN_UI_LOCK_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_GEN_UI_LOCK_FunctionPTR, typeof(UVSC_GEN_UI_LOCK_Delegate)); }
			else                                          { return false; }

			if (UVSC_GEN_UI_UNLOCK_FunctionPTR != IntPtr.Zero) { UVSC_GEN_UI_UNLOCK_Command = (UVSC_GEN_UI_UNLOCK_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_GEN_UI_UNLOCK_FunctionPTR, typeof(UVSC_GEN_UI_UNLOCK_Delegate)); }
			else                                          { return false; }

			return true;
		}

		/// <summary>
		/// Resolves the project exports; load, output-name, build, clean and close are all used by
		/// Load_uVisionProject and Close_uVisionProject.
		/// </summary>
		private bool Init_Project_Functions()
		{
			// prj
			var UVSC_PRJ_LOAD_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_PRJ_LOAD_FunctionName);
			var UVSC_PRJ_CLOSE_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_PRJ_CLOSE_FunctionName);
			var UVSC_PRJ_GET_OUTPUTNAME_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_PRJ_GET_OUTPUTNAME_FunctionName);
			var UVSC_PRJ_BUILD_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_PRJ_BUILD_FunctionName);
			var UVSC_PRJ_BUILD_CANCEL_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_PRJ_BUILD_CANCEL_FunctionName);
			var UVSC_PRJ_CLEAN_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_PRJ_CLEAN_FunctionName);
			var UVSC_PRJ_FLASH_DOWNLOAD_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_PRJ_FLASH_DOWNLOAD_FunctionName);

			if (UVSC_PRJ_LOAD_FunctionPTR != IntPtr.Zero) { UVSC_PRJ_LOAD_Command = (UVSC_PRJ_LOAD_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_PRJ_LOAD_FunctionPTR, typeof(UVSC_PRJ_LOAD_Delegate)); }
			else                                          { return false; }

			if (UVSC_PRJ_CLOSE_FunctionPTR != IntPtr.Zero) { UVSC_PRJ_CLOSE_Command = (UVSC_PRJ_CLOSE_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_PRJ_CLOSE_FunctionPTR, typeof(UVSC_PRJ_CLOSE_Delegate)); }
			else                                          { return false; }

			if (UVSC_PRJ_GET_OUTPUTNAME_FunctionPTR != IntPtr.Zero) { UVSC_PRJ_GET_OUTPUTNAME_Command = (UVSC_PRJ_GET_OUTPUTNAME_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_PRJ_GET_OUTPUTNAME_FunctionPTR, typeof(UVSC_PRJ_GET_OUTPUTNAME_Delegate)); }
			else                                                    { return false; }

			if (UVSC_PRJ_BUILD_FunctionPTR != IntPtr.Zero) { UVSC_PRJ_BUILD_Command = (UVSC_PRJ_BUILD_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_PRJ_BUILD_FunctionPTR, typeof(UVSC_PRJ_BUILD_Delegate)); }
			else                                           { return false; }

			if (UVSC_PRJ_BUILD_CANCEL_FunctionPTR != IntPtr.Zero) { UVSC_PRJ_BUILD_CANCEL_Command = (UVSC_PRJ_BUILD_CANCEL_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_PRJ_BUILD_CANCEL_FunctionPTR, typeof(UVSC_PRJ_BUILD_CANCEL_Delegate)); }
			else                                                   { return false; }

			if (UVSC_PRJ_CLEAN_FunctionPTR != IntPtr.Zero) { UVSC_PRJ_CLEAN_Command = (UVSC_PRJ_CLEAN_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_PRJ_CLEAN_FunctionPTR, typeof(UVSC_PRJ_CLEAN_Delegate)); }
			else                                           { return false; }

			if (UVSC_PRJ_FLASH_DOWNLOAD_FunctionPTR != IntPtr.Zero) { UVSC_PRJ_FLASH_DOWNLOAD_Command = (UVSC_PRJ_FLASH_DOWNLOAD_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_PRJ_FLASH_DOWNLOAD_FunctionPTR, typeof(UVSC_PRJ_FLASH_DOWNLOAD_Delegate)); }
			else                                                   { return false; }

			return true;
		}

		/// <summary>
		/// Resolves the debug exports; START_EXECUTION and STOP_EXECUTION are assigned from the
		/// pointers looked up under the shorter *_START and *_STOP name fields.
		/// </summary>
		private bool Init_Debug_Functions()
		{
			// debug
			var UVSC_DBG_ENTER_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_DBG_ENTER_FunctionName);
			var UVSC_DBG_EXIT_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_DBG_EXIT_FunctionName);
			var UVSC_DBG_START_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_DBG_START_FunctionName);
			var UVSC_DBG_STOP_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_DBG_STOP_FunctionName);
			var UVSC_DBG_RESET_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_DBG_RESET_FunctionName);
			var UVSC_DBG_STATUS_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_DBG_STATUS_FunctionName);

			if (UVSC_DBG_ENTER_FunctionPTR != IntPtr.Zero) { UVSC_DBG_ENTER_Command = (UVSC_DBG_ENTER_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_DBG_ENTER_FunctionPTR, typeof(UVSC_DBG_ENTER_Delegate)); }
			else                                           { return false; }

			if (UVSC_DBG_EXIT_FunctionPTR != IntPtr.Zero) { UVSC_DBG_EXIT_Command = (UVSC_DBG_EXIT_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_DBG_EXIT_FunctionPTR, typeof(UVSC_DBG_EXIT_Delegate)); }
			else                                          { return false; }

			if (UVSC_DBG_START_FunctionPTR != IntPtr.Zero) { UVSC_DBG_START_EXECUTION_Command = (UVSC_DBG_START_EXECUTION_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_DBG_START_FunctionPTR, typeof(UVSC_DBG_START_EXECUTION_Delegate)); }
			else                                          { return false; }

			if (UVSC_DBG_STOP_FunctionPTR != IntPtr.Zero) { UVSC_DBG_STOP_EXECUTION_Command = (UVSC_DBG_STOP_EXECUTION_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_DBG_STOP_FunctionPTR, typeof(UVSC_DBG_STOP_EXECUTION_Delegate)); }
			else                                          { return false; }

			if (UVSC_DBG_RESET_FunctionPTR != IntPtr.Zero) { UVSC_DBG_RESET_Command = (UVSC_DBG_RESET_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_DBG_RESET_FunctionPTR, typeof(UVSC_DBG_RESET_Delegate)); }
			else                                           { return false; }

			if (UVSC_DBG_STATUS_FunctionPTR != IntPtr.Zero) { UVSC_DBG_STATUS_Command = (UVSC_DBG_STATUS_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_DBG_STATUS_FunctionPTR, typeof(UVSC_DBG_STATUS_Delegate)); }
			else                                            { return false; }

			return true;
		}

		/// <summary>
		/// Write is checked before read, so a missing write export leaves the read delegate
		/// unassigned as well.
		/// </summary>
		private bool Init_ReadWrite_Functions()
		{
			var UVSC_DBG_MEM_WRITE_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_DBG_MEM_WRITE_FunctionName);
			var UVSC_DBG_MEM_READ_FunctionPTR = GetProcAddress(_loadedDllHandle, UVSC_DBG_MEM_READ_FunctionName);

			if (UVSC_DBG_MEM_WRITE_FunctionPTR != IntPtr.Zero) { UVSC_DBG_MEM_WRITE_Command = (UVSC_DBG_MEM_WRITE_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_DBG_MEM_WRITE_FunctionPTR, typeof(UVSC_DBG_MEM_WRITE_Delegate)); }
			else                                               { return false; }

			if (UVSC_DBG_MEM_READ_FunctionPTR != IntPtr.Zero) { UVSC_DBG_MEM_READ_Command = (UVSC_DBG_MEM_READ_Delegate)Marshal.GetDelegateForFunctionPointer(UVSC_DBG_MEM_READ_FunctionPTR, typeof(UVSC_DBG_MEM_READ_Delegate)); }
			else                                              { return false; }

			return true;
		}
		#endregion

		#region SINGLETON
		/// <summary>
		/// Lazily created on first access to Instance; the public constructor also allows separate
		/// instances, each with its own library handle and flags.
		/// </summary>
		static UVSC_Wrapper _instance = null;
		public static UVSC_Wrapper Instance
		{
			get {
				if (_instance == null)
					_instance = new UVSC_Wrapper();

				return _instance;
			}
		}

		/// <summary>
		/// Only the connection flag is set explicitly; the library, function and project flags
		/// start at their default of false until InitInterface runs.
		/// </summary>
		public UVSC_Wrapper()
		{
			UVisionConnectionEstablished = false;
		}

		#endregion
	
		/// <summary>
		/// Output file of the loaded project; set only when Load_uVisionProject confirms the file
		/// exists, cleared by a successful project close, and handed out by DisposeInterface.
		/// </summary>
		private String CurrentOutputFile {get;set;}

		/// <summary>
		/// Derived state chain: path found, then module loaded, then all exports resolved; every
		/// public command checks FunctionsReady before touching a delegate.
		/// </summary>
		private bool IsLibraryPathConfigure { get; set; }
		private bool IsLibraryLoaded { get; set; }
		private bool FunctionsReady { get; set; }

		/// <summary>
		/// Set only when UVSC_Init and UVSC_OpenConnection both succeed, and cleared only when
		/// unlock, close and uninit all succeed.
		/// </summary>
		private bool UVisionConnectionEstablished { get; set; }
		private bool UVision_MainWindow_Visible { get; set; }
		
		private bool UVision_Project_Loaded { get; set; }
		
		private bool UVision_Project_Debugger_Started { get; set; }
		/// <summary>
		/// Public and settable from outside, unlike the other flags; ReadMemory and WriteMemory
		/// refuse to run unless it is true.
		/// </summary>
		public bool UVision_Project_Execution_Running { get; set; }

		/// <summary>
		/// Host callback stored by InitInterface and read through IsAppRunning.
		/// </summary>
		private UVSC_Wrapper.IsApplicationRunning_Delegate IsApplicationRunning_Command { get; set; }

		/// <summary>
		/// Path of the loaded project; set together with CurrentOutputFile on a successful load and
		/// cleared at the start of every load attempt.
		/// </summary>
		public string CurrentUVisionProject { get; set; }

		/// <summary>
		/// Order matters: the path must be probed before loading, the library loaded before exports
		/// are resolved, and the functions resolved before the connection opens, since each step
		/// gates on the flag the previous one sets. Closing a project straight after connecting
		/// means the session starts with none loaded; its error output is discarded. The flags are
		/// then reset regardless of what the close reported.
		/// </summary>
		public void InitInterface(uVision_Settings settings, IsApplicationRunning_Delegate isAppRunning)
		{
			IsApplicationRunning_Command = isAppRunning;

			SetLibraryPath();

			LoadLibrary();
			LoadFunctions();

			Open_uVisionConnection(settings);

			string outputFile, err;
			Close_uVisionProject(out outputFile, out err);

			UVision_MainWindow_Visible = false;
			UVision_Project_Loaded = false;
			UVision_Project_Debugger_Started = false;
			UVision_Project_Execution_Running = false;
		}

		/// <summary>
		/// Captures CurrentOutputFile before Exit_uVision, because a successful project close
		/// inside Exit clears it. The library is unloaded only when functions were ready and a
		/// connection existed; otherwise nothing is released.
		/// </summary>
		public void DisposeInterface(out String outputFile)
		{
			outputFile = CurrentOutputFile;

			if (FunctionsReady && UVisionConnectionEstablished)
			{
				String err;
				Exit_uVision(out err);

				UnloadLibrary();
			}
		}

		/// <summary>
		/// IDisposable entry point; runs the same shutdown as DisposeInterface and drops the output
		/// file name.
		/// </summary>
		public void Dispose()
		{
			string outputFile;
			DisposeInterface(out outputFile);
		}

		/// <summary>
		/// The visibility flag follows the returned status: true on success, false on any failure.
		/// Without functions or a connection it reports FUNCTIONS_UNCONFIGURED with the
		/// UVSC_STATUS_END status.
		/// </summary>
		public void Show_uVisionWindow(out string err)
		{
			if (FunctionsReady && UVisionConnectionEstablished)
			{
				UVSC_STATUS status = UVSC_GEN_SHOW_Command(uVSCConnHandle);
				if (status == UVSC_STATUS.UVSC_STATUS_SUCCESS)
				{
					UVision_MainWindow_Visible = true;
					err = String.Empty;
				}
				else
				{
					UVision_MainWindow_Visible = false;
					err = Handle_Error(status, UVSC_Command.SHOW_UVISION);
				}
			}
			else { err = Handle_Error(UVSC_STATUS.UVSC_STATUS_END, UVSC_Command.FUNCTIONS_UNCONFIGURED); }
		}
		/// <summary>
		/// Only checks the connection and the cached visibility flag, not FunctionsReady or the
		/// host's running state.
		/// </summary>
		public bool CanShow_uVisionWindow()
		{
			return UVisionConnectionEstablished && !UVision_MainWindow_Visible;
		}

		/// <summary>
		/// Mirror of Show_uVisionWindow: on failure the window is assumed to stay visible.
		/// </summary>
		public void Hide_uVisionWindow(out string err)
		{
			if (FunctionsReady && UVisionConnectionEstablished)
			{
				UVSC_STATUS status = UVSC_GEN_HIDE_Command(uVSCConnHandle);
				if (status == UVSC_STATUS.UVSC_STATUS_SUCCESS)
				{
					UVision_MainWindow_Visible = false;
					err = String.Empty;
				}
				else
				{
					UVision_MainWindow_Visible = true;
					err = Handle_Error(status, UVSC_Command.HIDE_UVISION);
				}
			}
			else { err = Handle_Error(UVSC_STATUS.UVSC_STATUS_END, UVSC_Command.FUNCTIONS_UNCONFIGURED); }
		}
		public bool CanHide_uVisionWindow()
		{
			return UVisionConnectionEstablished && UVision_MainWindow_Visible;
		}

		/// <summary>
		/// Closes the project before the connection so uVision is not left with it open; err comes
		/// from the project close, and connection teardown failures are reflected only in
		/// UVisionConnectionEstablished.
		/// </summary>
		public void Exit_uVision(out string err)
		{
			if (FunctionsReady && UVisionConnectionEstablished)
			{
				string outputFile;
				Close_uVisionProject(out outputFile, out err);
				Close_uVisionConnection();
			}
			else
			{
				err = Handle_Error(UVSC_STATUS.UVSC_STATUS_END, UVSC_Command.FUNCTIONS_UNCONFIGURED);
			}
		}

		public bool CanExit_uVision()
		{
			return (!IsAppRunning() && UVisionConnectionEstablished);
		}

		/// <summary>
		/// Both current values are cleared up front, so a failed load never leaves the previous
		/// project's paths in place. Flow: load, query the output name, and accept it if the file
		/// exists; otherwise run an incremental build (rebuild false) and query again. If the built
		/// file is still missing, the project is cleaned and closed and BUILD_PRJ_WITH_ERRORS is
		/// reported; other failures close the project, except a failed load, which has nothing to
		/// close.
		/// </summary>
		public void Load_uVisionProject(String path, out String outputFile, out String err)
		{
			CurrentOutputFile = String.Empty;
			CurrentUVisionProject = String.Empty;

			if (FunctionsReady && UVisionConnectionEstablished)
			{
				// build project parameter
				PRJDATA data = new PRJDATA()
				{
					szNames = path,
					nLen = (uint)path.Length
				};
				// The structure size, not the string length, is passed as the length argument;
				// with an inline 1024-character buffer and two UInt32 fields this is a fixed size
				// whatever the path.
				int sizeofPRJDATA = Marshal.SizeOf(data);

				UVSC_STATUS status = UVSC_PRJ_LOAD_Command(uVSCConnHandle, ref data, sizeofPRJDATA);
				if (status == UVSC_STATUS.UVSC_STATUS_SUCCESS)
				{
					// get output file
					{
						status = Get_OutputFileName(out outputFile);
						if (status == UVSC_STATUS.UVSC_STATUS_SUCCESS)
						{
							if (File.Exists(outputFile))
							{
								CurrentOutputFile = outputFile;
								CurrentUVisionProject = path;
								UVision_Project_Loaded = true;
								err = String.Empty;
							}
							else
							{//have to build the project
								status = UVSC_PRJ_BUILD_Command(uVSCConnHandle, false);
								if (status == UVSC_STATUS.UVSC_STATUS_SUCCESS)
								{
									// get output file
									{
										status = Get_OutputFileName(out outputFile);
										if (status == UVSC_STATUS.UVSC_STATUS_SUCCESS)
										{
											if (File.Exists(outputFile))
											{
												CurrentOutputFile = outputFile;
												CurrentUVisionProject = path;
												UVision_Project_Loaded = true;
												err = String.Empty;
											}
											else
											{
												UVSC_PRJ_CLEAN_Command(uVSCConnHandle);
												UVSC_PRJ_CLOSE_Command(uVSCConnHandle);
												UVision_Project_Loaded = false;
												outputFile = String.Empty;
												err = Handle_Error(status, UVSC_Command.BUILD_PRJ_WITH_ERRORS);
											}
										}
										else
										{
											UVSC_PRJ_CLEAN_Command(uVSCConnHandle);
											UVSC_PRJ_CLOSE_Command(uVSCConnHandle);
											UVision_Project_Loaded = false;
											outputFile = String.Empty;
											err = Handle_Error(status, UVSC_Command.RETRIEVE_OUT_FILE);
										}
									}
								}
								else
								{
									UVSC_PRJ_CLOSE_Command(uVSCConnHandle);
									UVision_Project_Loaded = false;
									outputFile = String.Empty;
									err = Handle_Error(status, UVSC_Command.BUILD_PRJ);
								}
							}
						}
						else
						{
							UVSC_PRJ_CLOSE_Command(uVSCConnHandle);
							UVision_Project_Loaded = false;
							outputFile = String.Empty;
							err = Handle_Error(status, UVSC_Command.RETRIEVE_OUT_FILE);
						}
					}
				}
				else
				{
					UVision_Project_Loaded = false;
					outputFile = String.Empty;
					err = Handle_Error(status, UVSC_Command.LOAD_PRJ);
				}
			}
			else
			{
				outputFile = String.Empty;
				err = Handle_Error(UVSC_STATUS.UVSC_STATUS_FAILED, UVSC_Command.FUNCTIONS_UNCONFIGURED);
			}
		}
		/// <summary>
		/// Blocks loading while the host application runs or while a project is already loaded; the
		/// project must be closed first.
		/// </summary>
		public bool CanLoad_uVisionProject()
		{
			return (!IsAppRunning() && UVisionConnectionEstablished && !UVision_Project_Loaded);
		}

		/// <summary>
		/// Both branches set err to empty, so callers cannot tell a failed close from a successful
		/// one except through CanClose_uVisionProject, since failure marks the project as still
		/// loaded. Without functions or a connection, it returns the cached output file and leaves
		/// the flags untouched.
		/// </summary>
		public void Close_uVisionProject(out string outputFile, out string err)
		{
			if (FunctionsReady && UVisionConnectionEstablished)
			{
				UVSC_STATUS status = UVSC_PRJ_CLOSE_Command(uVSCConnHandle);
				if (status == UVSC_STATUS.UVSC_STATUS_SUCCESS)
				{
					outputFile = CurrentOutputFile;
					err = String.Empty;
					UVision_Project_Loaded = false;
					CurrentOutputFile = String.Empty;
				}
				else
				{
					err = String.Empty;
					outputFile = String.Empty;
					UVision_Project_Loaded = true;
				}
			}
			else { outputFile = CurrentOutputFile; err = String.Empty; }
		}
		/// <summary>
		/// The debugger must be stopped before the project can be closed.
		/// </summary>
		public bool CanClose_uVisionProject()
		{
			return (!IsAppRunning() && UVisionConnectionEstablished && UVision_Project_Loaded && !UVision_Project_Debugger_Started);
		}

		/// <summary>
		/// When entering debug mode fails, DBG_EXIT is issued anyway to back out of any partial
		/// session, and its own status is ignored.
		/// </summary>
		public void Start_uVisionDebugger(out string err)
		{
			if (FunctionsReady && UVisionConnectionEstablished)
			{
				UVSC_STATUS status = UVSC_DBG_ENTER_Command(uVSCConnHandle);
				if (status == UVSC_STATUS.UVSC_STATUS_SUCCESS)
				{
					UVision_Project_Debugger_Started = true;
					err = String.Empty;
				}
				else
				{
					err = Handle_Error(status, UVSC_Command.DBG_ENTER);
					UVSC_DBG_EXIT_Command(uVSCConnHandle);
					UVision_Project_Debugger_Started = false;
				}
			}
			else { err = Handle_Error(UVSC_STATUS.UVSC_STATUS_END, UVSC_Command.FUNCTIONS_UNCONFIGURED); }
		}
		/// <summary>
		/// Requires a loaded project and no debugger session already running.
		/// </summary>
		public bool CanStart_uVisionDebugger()
		{
			return (!IsAppRunning() && UVisionConnectionEstablished && UVision_Project_Loaded && !UVision_Project_Debugger_Started);
		}

		/// <summary>
		/// On failure the debugger is assumed to still be active, so CanStart_uVisionDebugger stays
		/// false and CanStop stays true.
		/// </summary>
		public void Stop_uVisionDebugger(out string err)
		{
			if (FunctionsReady && UVisionConnectionEstablished)
			{
				UVSC_STATUS status = UVSC_DBG_EXIT_Command(uVSCConnHandle);
				if (status == UVSC_STATUS.UVSC_STATUS_SUCCESS)
				{
					UVision_Project_Debugger_Started = false;
					err = String.Empty;
				}
				else
				{
					UVision_Project_Debugger_Started = true;
					err = Handle_Error(status, UVSC_Command.DBG_EXIT);
				}
			}
			else { err = Handle_Error(UVSC_STATUS.UVSC_STATUS_END, UVSC_Command.FUNCTIONS_UNCONFIGURED); }
		}

		/// <summary>
		/// Execution must be stopped before leaving debug mode.
		/// </summary>
		public bool CanStop_uVisionDebugger()
		{
			return (!IsAppRunning() && UVisionConnectionEstablished && UVision_Project_Loaded && UVision_Project_Debugger_Started && !UVision_Project_Execution_Running);
		}

		/// <summary>
		/// A failed start is followed by a stop request, so the target is not left in an unknown
		/// running state, and the flag is set false.
		/// </summary>
		public void Start_uVisionExecution(out string err)
		{
			if (FunctionsReady && UVisionConnectionEstablished)
			{
				UVSC_STATUS status = UVSC_DBG_START_EXECUTION_Command(uVSCConnHandle);
				if (status == UVSC_STATUS.UVSC_STATUS_SUCCESS)
				{
					UVision_Project_Execution_Running = true;
					err = String.Empty;
				}
				else
				{
					UVSC_DBG_STOP_EXECUTION_Command(uVSCConnHandle);
					UVision_Project_Execution_Running = false;
					err = Handle_Error(status, UVSC_Command.DBG_START_EXEC);
				}
			}
			else { err = Handle_Error(UVSC_STATUS.UVSC_STATUS_END, UVSC_Command.FUNCTIONS_UNCONFIGURED); }
		}

		public bool CanStart_uVisionExecution()
		{
			return (!IsAppRunning() && UVisionConnectionEstablished && UVision_Project_Loaded && UVision_Project_Debugger_Started && !UVision_Project_Execution_Running);
		}

		/// <summary>
		/// On failure the target is treated as still running, which keeps ReadMemory and
		/// WriteMemory enabled.
		/// </summary>
		public void Stop_uVisionExecution(out string err)
		{
			if (FunctionsReady && UVisionConnectionEstablished)
			{
				UVSC_STATUS status = UVSC_DBG_STOP_EXECUTION_Command(uVSCConnHandle);
				if (status == UVSC_STATUS.UVSC_STATUS_SUCCESS)
				{
					UVision_Project_Execution_Running = false;
					err = String.Empty;
				}
				else
				{
					UVision_Project_Execution_Running = true;
					err = Handle_Error(status, UVSC_Command.DBG_STOP_EXE);
				}
			}
			else { err = Handle_Error(UVSC_STATUS.UVSC_STATUS_END, UVSC_Command.FUNCTIONS_UNCONFIGURED); }
		}

		public bool CanStop_uVisionExecution()
		{
			return (!IsAppRunning() && UVisionConnectionEstablished && UVision_Project_Loaded && UVision_Project_Debugger_Started && UVision_Project_Execution_Running);
		}

		/// <summary>
		/// Leaves all flags as they were; a reset does not change the execution-running state
		/// tracked here.
		/// </summary>
		public void Reset_uVisionExecution(out string err)
		{
			if (FunctionsReady && UVisionConnectionEstablished)
			{
				UVSC_STATUS status = UVSC_DBG_RESET_Command(uVSCConnHandle);
				if (status == UVSC_STATUS.UVSC_STATUS_SUCCESS)
				{
					err = String.Empty;
				}
				else
				{
					err = Handle_Error(status, UVSC_Command.DBG_RESET);
				}
			}
			else { err = Handle_Error(UVSC_STATUS.UVSC_STATUS_END, UVSC_Command.FUNCTIONS_UNCONFIGURED); }
		}
		/// <summary>
		/// Only allowed while execution is running, the same condition as stopping execution.
		/// </summary>
		public bool CanReset_uVisionExecution()
		{
			return (!IsAppRunning() && UVisionConnectionEstablished && UVision_Project_Loaded && UVision_Project_Debugger_Started && UVision_Project_Execution_Running);
		}

		/// <summary>
		/// Used to gate live operations: needs only running target execution and an idle host, not
		/// a project or connection check.
		/// </summary>
		public bool CanExecute_Run_uVisionInterface()
		{
			return !IsAppRunning() && UVision_Project_Execution_Running;
		}

		/// <summary>
		/// The length passed is the packed AMEM size plus count: 8+4+8+4+1024 = 1048, so reading 16
		/// bytes passes 1064. On success the whole 1024-byte aBytes buffer is returned, not just
		/// count bytes. On any failure a zero-filled array of count bytes comes back with err set,
		/// so callers must check err rather than the contents.
		/// </summary>
		public byte[] ReadMemory(UInt32 address, int count, out string err)
		{
			if (FunctionsReady && UVisionConnectionEstablished && UVision_Project_Execution_Running)
			{
				err = String.Empty;
				AMEM data = new AMEM() { nAddr = address, nBytes = (UInt32)count };
				int sizeofAMEM = Marshal.SizeOf(data);
				sizeofAMEM += count;

				UVSC_STATUS status = UVSC_DBG_MEM_READ_Command(uVSCConnHandle, ref data, sizeofAMEM);
				if (status == UVSC_STATUS.UVSC_STATUS_SUCCESS)
				{
					err = String.Empty;
					return data.aBytes;
				}
				else
				{
					err = Handle_Error(status, UVSC_Command.DBG_READMEM);
					return new byte[count];
				}
			}
			else
			{
				err = Handle_Error(UVSC_STATUS.UVSC_STATUS_END, UVSC_Command.FUNCTIONS_UNCONFIGURED);
				return new byte[count];
			}
		}

		/// <summary>
		/// Contents are copied into a fresh 1024-byte buffer, so more than 1024 bytes makes
		/// Array.Copy throw. As in ReadMemory, the length passed is the struct size plus the
		/// payload, for example 1048 + 4 = 1052 for a 4-byte write. An empty string return means
		/// success.
		/// </summary>
		public string WriteMemory(UInt32 address, byte[] contents)
		{
			if (FunctionsReady && UVisionConnectionEstablished && UVision_Project_Execution_Running)
			{
				AMEM data = new AMEM() { nAddr = address, nBytes = (UInt32)contents.Length, aBytes = new byte[UVSC_MAX_API_STR_SIZE] };
				Array.Copy(contents, 0, data.aBytes, 0, contents.Length);
				int sizeofAMEM = Marshal.SizeOf(data);
				sizeofAMEM += contents.Length;

				UVSC_STATUS status = UVSC_DBG_MEM_WRITE_Command(uVSCConnHandle, ref data, sizeofAMEM);
				if (status == UVSC_STATUS.UVSC_STATUS_SUCCESS)
				{
					return String.Empty;
				}
				else
				{
					return Handle_Error(status, UVSC_Command.DBG_WRITEMEM);
				}
			}
			else
			{
				return Handle_Error(UVSC_STATUS.UVSC_STATUS_END, UVSC_Command.FUNCTIONS_UNCONFIGURED);
			}
		}
		#region setup
		/// <summary>
		/// Size of the inline string and byte buffers in PRJDATA and AMEM, and of the buffer
		/// Handle_Error passes to UVSC_GetLastError.
		/// </summary>
		const int UVSC_MAX_API_STR_SIZE = 1024;
		/// <summary>
		/// Name under which the connection is registered with UVSC_OpenConnection.
		/// </summary>
		const String uVision_ConnectionName = "uC-Probe Connection to uVision";
		/// <summary>
		/// Filled by UVSC_OpenConnection and passed to every later command; 0 until a connection
		/// has been opened.
		/// </summary>
		int uVSCConnHandle = 0;
		int uVSCConnPort = 0;

		/// <summary>
		/// Does nothing if functions are not resolved or a connection already exists, so a second
		/// call cannot open a duplicate. UVSC_Init is given the 5101–5110 range; the opened port is
		/// written to uVSCConnPort. The command line and run mode come from settings, while
		/// callbacks and log file are left null. On success the uVision UI is locked and the lock
		/// status is ignored.
		/// </summary>
		private void Open_uVisionConnection(uVision_Settings settings)
		{
			if (FunctionsReady && !UVisionConnectionEstablished)
			{
				UVSC_STATUS status = UVSC_Init_Command(MIN_AUTO_PORT_NUMBER, MAX_AUTO_PORT_NUMBER);
				if (status == UVSC_STATUS.UVSC_STATUS_SUCCESS)
				{
					status = UVSC_OpenConnection_Command(uVision_ConnectionName, out uVSCConnHandle, out uVSCConnPort, settings.Command, settings.RunMode, IntPtr.Zero, IntPtr.Zero, null, false, IntPtr.Zero);
					if (status == UVSC_STATUS.UVSC_STATUS_SUCCESS)
					{
						UVisionConnectionEstablished = true;
						UVSC_GEN_UI_LOCK_Command(uVSCConnHandle);
					}
					else
					{
						UVisionConnectionEstablished = false;
					}
				}
				else
				{
					UVisionConnectionEstablished = false;
				}
			}
		}

		/// <summary>
		/// Teardown runs in reverse of setup: unlock, close with terminate true, then uninit. Each
		/// step runs only if the previous succeeded. A failed unlock leaves the flag unchanged,
		/// while a failure in either later step leaves the connection marked as established.
		/// </summary>
		private void Close_uVisionConnection()
		{
			UVSC_STATUS status = UVSC_GEN_UI_UNLOCK_Command(uVSCConnHandle);
			if (status == UVSC_STATUS.UVSC_STATUS_SUCCESS)
			{
				status = UVSC_CloseConnection_Command(uVSCConnHandle, true);
				if (status == UVSC_STATUS.UVSC_STATUS_SUCCESS)
				{
					status = UVSC_UnInit_Command();
					if (status == UVSC_STATUS.UVSC_STATUS_SUCCESS)
					{
						UVisionConnectionEstablished = false;
					}
					else
					{
						UVisionConnectionEstablished = true;
					}
				}
				else
				{
					UVisionConnectionEstablished = true;
				}
			}
		}

		#endregion
		#region PROJECT
		/// <summary>
		/// Project-load argument with a 1024-character inline path buffer; nLen carries the path
		/// length in characters as set by Load_uVisionProject.
		/// </summary>
		public struct PRJDATA
		{
			public UInt32 nLen;
			public UInt32 nCode;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = UVSC_MAX_API_STR_SIZE)]
			public String szNames;
		}

		/// <summary>
		/// Asks for the full path (bFull 1, matching ABSOLUTE_PATH) and copies pName.szStr out even
		/// when the status is a failure, so callers must check the returned status before trusting
		/// outputFile.
		/// </summary>
		private UVSC_STATUS Get_OutputFileName(out String outputFile)
		{
			iPATHREQ iPathRq = new iPATHREQ() { bFull = 1 };
			SSTR pName;

			UVSC_STATUS status = UVSC_PRJ_GET_OUTPUTNAME_Command(uVSCConnHandle, ref iPathRq, out pName, 512);
			outputFile = pName.szStr;
			return status;
		}

		#endregion
		#region ERROR HANDLER
		/// <summary>
		/// Only UVSC_STATUS_COMMAND_ERROR triggers a UVSC_GetLastError query. A successful query
		/// returns uVision's own message, decoded with the system default code page and stripped of
		/// NUL padding. Otherwise a generic text naming the status and command label is built.
		/// Because status is reassigned by the query, a failed query reports GetLastError's status
		/// rather than COMMAND_ERROR in that text.
		/// </summary>
		private String Handle_Error(UVSC_STATUS status, UVSC_Command command)
		{
			if (status == UVSC_STATUS.UVSC_STATUS_COMMAND_ERROR)
			{
				String result = String.Empty;
				UV_OPERATION msgType;
				UV_STATUS uVstatus;
				byte[] str = new byte[UVSC_MAX_API_STR_SIZE];
				int maxStrLen = UVSC_MAX_API_STR_SIZE;

				status = UVSC_GetLastError_Command(uVSCConnHandle, out msgType, out uVstatus, str, maxStrLen);
				if (status == UVSC_STATUS.UVSC_STATUS_SUCCESS)
				{
					result = System.Text.Encoding.Default.GetString(str);
					return result.Replace("\0", string.Empty);
				}
			}

			return "Error: \n STATUS : \t" + status + "\n COMMAND : \t" + command;
		}
		#endregion
		#region DEBUG
		/// <summary>
		/// Pack = 1 removes padding, so the fields sit at offsets 0, 8, 12, 20 and 24, giving 1048
		/// bytes in total with the 1024-byte buffer.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct AMEM
		{
			public UInt64 nAddr;
			public UInt32 nBytes;
			public UInt64 ErrAddr;
			public UInt32 nErr;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = UVSC_MAX_API_STR_SIZE)]
			public byte[] aBytes;
		}
		#endregion

		/// <summary>
		/// A missing callback counts as not running, so the Can* checks then ignore the host state.
		/// </summary>
		private bool IsAppRunning()
		{
			return (IsApplicationRunning_Command != null) && IsApplicationRunning_Command();
		}

		/// <summary>
		/// Values for the bFull field of iPATHREQ; Get_OutputFileName sets 1, the absolute form.
		/// </summary>
		const int RELATIVE_PATH = 0;
		const int ABSOLUTE_PATH = 1;

		/// <summary>
		/// Labels that only appear in Handle_Error's fallback message, to say which operation
		/// failed.
		/// </summary>
		private enum UVSC_Command
		{
			SHOW_UVISION,
			HIDE_UVISION,
			LOAD_PRJ,
			FUNCTIONS_UNCONFIGURED,
			RETRIEVE_OUT_FILE,
			BUILD_PRJ,
			BUILD_PRJ_WITH_ERRORS,
			FLASH_DOWNLOAD_ERROR,
			DBG_ENTER,
			DBG_EXIT,
			DBG_START_EXEC,
			DBG_STOP_EXE,
			DBG_RESET,
			DBG_READMEM,
			DBG_WRITEMEM
		};

		#region DELEGATES
		/// <summary>
		/// Unlike the other exports, this one returns no status and reports two version numbers
		/// through out parameters.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void UVSC_Version_Delegate(out UInt32 pUVSCVersion, out UInt32 pUVSOCKVersion);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_Init_Delegate(int uvMinPort, int uvMaxPort);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_UnInit_Delegate();

		/// <summary>
		/// Strings are marshalled as ANSI; the three IntPtr arguments are callback and context
		/// pointers, passed as IntPtr.Zero by Open_uVisionConnection.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		public delegate UVSC_STATUS UVSC_OpenConnection_Delegate(
			string name,
			out int iConnHandle,
			out int pPort,
			string uvCmd,
			UVSC_RUNMODE uvRunmode,
			IntPtr callback,
			IntPtr cb_custom,
			string logFileName,
			bool logFileAppend,
			IntPtr logCallback);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_CloseConnection_Delegate(
			int iConnHandle,
			bool terminate);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		public delegate UVSC_STATUS UVSC_ConnHandleFromConnName_Delegate(
			string name,
			out int iConnHandle);

		/// <summary>
		/// str is a caller-allocated byte buffer of maxStrLen bytes that the native side fills;
		/// Handle_Error decodes it.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		public delegate UVSC_STATUS UVSC_GetLastError_Delegate(
			int iConnHandle,
			out UV_OPERATION msgType,
			out UV_STATUS status,
			byte[] str,
			int maxStrLen);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_LogControl_Delegate(
			int iConnHandle,
			bool enableRaw,
			bool enableTrace);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_GEN_SHOW_Delegate(
			int iConnHandle);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_GEN_HIDE_Delegate(
			int iConnHandle);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_GEN_MAXIMIZE_Delegate(
			int iConnHandle);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_GEN_MINIMIZE_Delegate(
			int iConnHandle);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_GEN_RESTORE_Delegate(
			int iConnHandle);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_GEN_UI_LOCK_Delegate(
			int iConnHandle);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_GEN_UI_UNLOCK_Delegate(
			int iConnHandle);

		/// <summary>
		/// Path request: bFull selects full or relative path, followed by seven reserved UInt32
		/// values marshalled inline.
		/// </summary>
		public struct iPATHREQ
		{
			public UInt32 bFull;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
			public UInt32[] nRes;
		}

		/// <summary>
		/// Returned name: a length followed by an inline 256-character string buffer.
		/// </summary>
		public struct SSTR
		{
			public int nLen;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
			public string szStr;
		}

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_PRJ_LOAD_Delegate(
			int iConnHandle,
			ref PRJDATA pProjectFile,
			int projectFileLen);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_PRJ_CLOSE_Delegate(
			int iConnHandle);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_PRJ_GET_OUTPUTNAME_Delegate(
			int iConnHandle,
			ref iPATHREQ piPathRq,
			out SSTR pName,
			int nameLen);

		/// <summary>
		/// rebuild false requests an incremental build, as used when Load_uVisionProject finds the
		/// output file missing.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_PRJ_BUILD_Delegate(
			int iConnHandle,
			bool rebuild);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_PRJ_BUILD_CANCEL_Delegate(
			int iConnHandle);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_PRJ_CLEAN_Delegate(
			int iConnHandle);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_PRJ_FLASH_DOWNLOAD_Delegate(
			int iConnHandle);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_DBG_ENTER_Delegate(
			int iConnHandle);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_DBG_EXIT_Delegate(
			int iConnHandle);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_DBG_START_EXECUTION_Delegate(
			int iConnHandle);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_DBG_STOP_EXECUTION_Delegate(
			int iConnHandle);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_DBG_RESET_Delegate(
			int iConnHandle);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_DBG_STATUS_Delegate(
			int iConnHandle,
			out int pStatus);

		/// <summary>
		/// memLen must cover the AMEM header plus the requested bytes; ReadMemory and WriteMemory
		/// compute it as Marshal.SizeOf plus the byte count.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_DBG_MEM_READ_Delegate(
			int iConnHandle,
			ref AMEM pMem,
			int memLen);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UVSC_STATUS UVSC_DBG_MEM_WRITE_Delegate(
			int iConnHandle,
			ref AMEM pMem,
			int memLen);

		/// <summary>
		/// Signature for a log callback taking a message and its length; Open_uVisionConnection
		/// passes IntPtr.Zero for the log callback instead.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void log_cb_Delegate(
			string msg,
			int msgLen);
		#endregion
	}
}
