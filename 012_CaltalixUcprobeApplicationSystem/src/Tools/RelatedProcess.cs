/*
 * Describes one running process; the selector window copies its DLLPath into the J-Link DLL
 * folder.
 */
namespace Caltalix.Ucprobe.ApplicationSystem.Tools
{
    public sealed class RelatedProcess
    {
        public string ProcessExecutableName { get; set; }
        public string ProcessName { get; set; }
        public int ProcessId { get; set; }
        public string DLLPath { get; set; }
    }
}
