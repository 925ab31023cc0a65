/*
 * Keeps the names registered for one registrable type, with a parallel list that holds each name's
 * prefix at the same index, so GetPrefixCount can count live names per prefix.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Caltalix.Ucprobe.Common.NamingService {
    public class RegistrableStats : IRegistrableStats {
        #region Fields
        private readonly string registrableType;
        private Collection<string> names;
        private Collection<string> prefixes;
        #endregion

        public RegistrableStats(string registrableType) {
            InitFields();
            this.registrableType = registrableType;
        }

        public string GetRegistrableType() {
            return registrableType;
        }

        public void RegisterName(string value, string prefix) {
            // A name already present is ignored, which keeps the two lists the same length.
            if (IsNameRegistered(value) == false) {
                names.Add(value);
                prefixes.Add(prefix);
            }
        }

        public void DeregisterName(string value) {
            // The index is read before removal so the prefix at the same position goes too; an
            // unknown name gives -1 and removes nothing.
            int positionIndex = names.IndexOf(value);
            names.Remove(value);
            
            if(positionIndex >= 0) {
                prefixes.RemoveAt(positionIndex);
            }
        }

        public int GetRegistrableCount() {
            return names.Count;
        }

        public int GetPrefixCount(string prefix) {
            // For example, names "Ch1", "Ch2" and "Tr1" with prefixes "Ch", "Ch" and "Tr" give 2
            // for "Ch".
            return prefixes.Count(currentPrefix => currentPrefix.Equals(prefix, StringComparison.CurrentCulture));
        }

        #region Private Methods
        private bool IsNameRegistered(string name) {
            return names.Any(currentName => currentName.Equals(name, StringComparison.CurrentCulture));
        }

        private void InitFields() {
            names = new Collection<string>();
            prefixes = new Collection<string>();
        }

        #endregion
    }
}
