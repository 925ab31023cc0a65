using System.Collections.Generic;
using System.IO;

namespace Caltalix.Ucprobe.ApplicationSystem.Application
{
    /// <summary>
    /// The options given on the command line, keyed by their letter without the dash
    /// (s, d, f, i, w, r). AppSystem.SetStartupProperties acts on them once the settings are loaded.
    /// </summary>
    public sealed class StartupArguments
    {
        #region Properties

        public bool ShowMainWindow { get; set; }
        public bool ArgumentsConfigured { get; set; }

        public bool SymbolFile_Configured { get; private set; }
        public string SymbolFile_Path { get; private set; }

        public bool DeviceName_Configured { get; private set; }
        public string DeviceName_Value { get; private set; }

        public bool Speed_Configured { get; private set; }
        public string Speed_Value { get; private set; }

        public bool Interface_Configured { get; private set; }
        public string Interface_Value { get; private set; }

        /// <summary>
        /// Set when -w names an existing workspace file, which is then loaded.
        /// </summary>
        public bool Workspace_Configured { get; private set; }

        /// <summary>
        /// Set when -w names a file that does not exist yet: the workspace is created there.
        /// </summary>
        public bool Create_Workspace_Command { get; private set; }
        public string Workspace_Path { get; private set; }

        public bool Run_Current_Workspace { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Takes the parsed command set; the arguments count as configured when at least one command
        /// was given.
        /// </summary>
        public void SetStartupArguments(Dictionary<string, string> commands)
        {
            string value;

            if (commands.TryGetValue("s", out value))
            {
                SymbolFile_Configured = true;
                SymbolFile_Path = value;
            }
            if (commands.TryGetValue("d", out value))
            {
                DeviceName_Configured = true;
                DeviceName_Value = value;
            }
            if (commands.TryGetValue("f", out value))
            {
                Speed_Configured = true;
                Speed_Value = value;
            }
            if (commands.TryGetValue("i", out value))
            {
                Interface_Configured = true;
                Interface_Value = value;
            }
            if (commands.TryGetValue("w", out value))
            {
                Workspace_Path = value;
                Workspace_Configured = File.Exists(value);
                Create_Workspace_Command = !Workspace_Configured;
            }
            if (commands.TryGetValue("r", out value))
            {
                bool run;
                Run_Current_Workspace = bool.TryParse(value, out run) && run;
            }

            ArgumentsConfigured = commands.Count > 0;
        }

        #endregion
    }
}
