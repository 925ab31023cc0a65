/*
 * One stored application path: which kind it is, the path text and whether it is the default; a
 * new one is of the Default kind with an empty path.
 */
using System;
using Caltalix.Ucprobe.Common.Settings;

namespace Caltalix.Ucprobe.Common.PathManager {
    public class ApplicationPath {
        public ApplicationPath() {
            Type = AppSettings.PathType.Default;
            Path = String.Empty;
            IsDefaultPath = true;
        }

        public AppSettings.PathType Type {
            get;
            set;
        }

        public bool IsDefaultPath {
            get;
            set;
        }

        public string Path {
            get;
            set;
        }
    }
}
