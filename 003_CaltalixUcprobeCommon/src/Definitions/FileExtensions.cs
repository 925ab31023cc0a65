namespace Caltalix.Ucprobe.Common.Definitions {
    using System.Linq;

    /// <summary>
    /// Static class for tools.
    /// </summary>
    public static class FileExtensions {
        /// <summary>
        /// Creates a filter for Open File Dialog.
        /// </summary>
        /// <param name="extensions">
        /// Array of strings that containes extensions.
        /// </param>
        /// <param name="description">
        /// Description for file list.
        /// </param>
        /// <returns>
        /// String that could be inserted into Filter.
        /// </returns>
        public static string CreateFilterForExtensions(string[] extensions, string description) {
            // Each extension becomes "*.ext, " so the joined text can be shown to the user and
            // reused as the pattern list.
            var expr = extensions.Select(
                    x => string.Format("*.{0}, ", x));
            // Only the trailing separator is trimmed. An empty array gives an empty pattern list,
            // which yields a filter entry that matches nothing.
            var ext = string.Join(string.Empty, expr).TrimEnd(new[] { ',', ' ' });
            // Example: {"svd","sfr"} with "Device I/O Register File" gives "Device I/O Register
            // File (*.svd, *.sfr)|*.svd;*.sfr". Every space is removed from the pattern, including
            // any inside an extension.
            return string.Format("{2} ({0})|{1}", ext, ext.Replace(',', ';').Replace(" ", ""), description);
        }

        /// <summary>
        /// Define the array of strings with extensions.
        /// </summary>
        /// <param name="fileType">
        /// Type of the file.
        /// </param>
        /// <returns>
        /// Array of extensions.
        /// </returns>
        public static string[] GetFileExtensions(FileType fileType) {
            // FileType.None returns a wildcard that matches every file, while an undefined enum value
            // returns null, so callers passing it straight to CreateFilterForExtensions will throw on null.
            var extensions = new string[] {};
            switch (fileType) {
                case FileType.ELF_File:
                    // This list must match the ELF_File summary on the FileType enum, which names
                    // the same seven extensions.
                    extensions = new[] { "elf", "abs", "axf", "out", "dxe", "x", "afx"};
                    break;
                case FileType.CDF_File:
                    extensions = new[] { "ddf", "xml", "svr", "cdf" };
                    break;
                case FileType.CSF_File:
                    extensions = new[] { "csf" };
                    break;
                case FileType.MQTT_File:
                    extensions = new[] { "mqtt" };
                    break;
                case FileType.SFR_File:
                    extensions = new[] { "sfr" };
                    break;
                case FileType.SVD_File:
                    extensions = new[] { "svd" };
                    break;
                case FileType.CHIP_File:
                    // CHIP_File merges the SVD_File and SFR_File lists, so adding an extension to
                    // either of those should be repeated here.
                    extensions = new[] { "svd", "sfr" };
                    break;
                case FileType.ALL_SUPPORTED_SYMBOLFILES:
                    extensions = GetFileExtensions(FileType.ELF_File).Concat(GetFileExtensions(FileType.CDF_File))
                        .Concat(GetFileExtensions(FileType.CSF_File)).Concat(GetFileExtensions(FileType.MQTT_File)).ToArray();
                    break;
                case FileType.None:
                    extensions = new[] { "*" };
                    break;
                default:
                    extensions = null;
                    break;
            }
            return extensions;
        }

        /// <summary>
        /// Get the description of the file.
        /// </summary>
        /// <param name="fileType">
        /// The type of the file.
        /// </param>
        /// <returns>
        /// String containing the description.
        /// </returns>
        public static string GetDescription(FileType fileType) {
            var description = string.Empty;
            switch (fileType) {
                case FileType.ELF_File:
                    description = "Output Files";
                    break;
                case FileType.CDF_File:
                    description = "Chip Definition Files";
                    break;
                case FileType.CSF_File:
                    description = "Custom Symbol Files";
                    break;
                case FileType.SFR_File:
                    description = "SFR Device Files";
                    break;
                case FileType.SVD_File:
                    description = "SVD Device Files";
                    break;
                case FileType.MQTT_File:
                    description = "MQTT Symbol Files";
                    break;
                case FileType.CHIP_File:
                    description = "Device I/O Register File";
                    break;
                case FileType.ALL_SUPPORTED_SYMBOLFILES:
                    description = "All Supported Symbol Files";
                    break;

                // None and undefined values share the "All Files" label.
                case FileType.None:
                default:
                    description = "All Files";
                    break;
            }
            return description;
        }

        /// <summary>
        /// Types of files for the program.
        /// </summary>
        public enum FileType {
            /// <summary>
            /// Corresponds to anything that is work with extensions like
            /// elf, abs, axf, out, dxe, x or afx.
            /// </summary>
            ELF_File,

            /// <summary>
            /// Corresponds to anything that is work with extensions like ddf, xml, svr, cdf.
            /// </summary>
            CDF_File,

            /// <summary>
            /// Corresponds to anything that is work with extensions like csf.
            /// </summary>
            CSF_File,

            /// <summary>
            /// Corresponds to anything that is work with extensions like mqtt.
            /// </summary>
            MQTT_File,

            /// <summary>
            /// Corresponds to anything that is work with extensions like svd.
            /// </summary>
            SVD_File,

            /// <summary>
            /// Corresponds to anything that is work with extensions like sfr.
            /// </summary>
            SFR_File,

            /// <summary>
            /// Corresponds to anything that is work with extensions like svd, sfr.
            /// </summary>
            CHIP_File,

            /// <summary>
            /// This option for all files.
            /// </summary>
            None,

            /// <summary>
            /// Every symbol file the program loads: the ELF, CDF, CSF and MQTT extensions.
            /// </summary>
            ALL_SUPPORTED_SYMBOLFILES,

            /// <summary>
            /// Names the symbol browser uses for the two chip register files a chip file is
            /// reclassified to by its extension.
            /// </summary>
            SDF_File = SVD_File,
            DDF_File = SFR_File
        }
    }
}
