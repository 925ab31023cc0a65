/*
 * Keeps one ApplicationPath per path type, reachable through a shared Instance created on first
 * use. GetPath throws KeyNotFoundException for a type never added. AddPath throws
 * ArgumentException for a type already present, so ClearPaths must run before the same types are
 * added again.
 */
using System;
using System.Collections.Generic;
using Caltalix.Ucprobe.Common.Settings;

namespace Caltalix.Ucprobe.Common.PathManager {
    public class ApplicationPathManager {
        private readonly Dictionary<AppSettings.PathType, ApplicationPath> paths;
        private static ApplicationPathManager instance;

        public ApplicationPathManager() {
            paths = new Dictionary<AppSettings.PathType, ApplicationPath>();
        }

        public static ApplicationPathManager Instance {
            get {
                if (instance == null) {
                    instance = new ApplicationPathManager();
                }
                return instance;
            }
        }
        public ApplicationPath GetPath(AppSettings.PathType type) {
            return paths[type];
        }

        public void AddPath(string path, bool isDefault, AppSettings.PathType type) {
            ApplicationPath appPath = new ApplicationPath {
                Path = path,
                IsDefaultPath = isDefault,
                Type = type
            };


            paths.Add(type, appPath);
        }

        public void ClearPaths() {
            paths.Clear();
        }
    }
}
