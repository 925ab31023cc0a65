/*
 * Static holder for J-Link settings and the related-process list that the connection selector
 * window reads through GetRelatedProcesses; the state is shared by all callers.
 */
using System.Collections.Generic;
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.Resources;

using Caltalix.Ucprobe.Common.Definitions;

using Caltalix.Ucprobe.Common.Settings.Target.JLink;
using Caltalix.Ucprobe.Common.Settings.Target;

namespace Caltalix.Ucprobe.ApplicationSystem.Tools
{ 
    public static class JLinkSelectorModel
    {
        public static List<RelatedProcess> relatedProcesses;
        static SeggerJLinkSettings jLinkSettings;

        /// <summary>
        /// Keeps the given settings in the static field, passes their DLL folder to InitVariables
        /// and returns false.
        /// </summary>
        internal static bool IsJLinkSelectorEnabled(SeggerJLinkSettings settings)
        {
            jLinkSettings = settings;

            InitVariables(jLinkSettings.DllFolder);

            return false;
        }

        public static List<RelatedProcess> GetRelatedProcesses()
        {
            return relatedProcesses;

        }
        public static void InitVariables(string path)
        {
        }
    }
}
