/*
 * Hands out names built from an object's prefix and a number, unique within each registrable type.
 * Each name is kept in two places. One is a (type, name) pair in usedNames, which GetAvailableName
 * checks. The other is a per-type RegistrableStats whose prefix count sets the first number tried.
 * Register computes the name and records it; Deregister removes it from both places so it can be
 * given out again.
 */
using System;
using System.Collections.Generic;

namespace Caltalix.Ucprobe.Common.NamingService {
    public class NamingService : INamingService {
        #region Fields
        /// <summary>
        /// Static, so Deregister calls on every instance of the service share one lock.
        /// </summary>
        private static readonly Object Locker = new Object();
        private Dictionary<string, RegistrableStats> registrables;
        private HashSet<Tuple<string, string>> usedNames;

        #endregion
        public NamingService() {
            InitFields();
        }

        public string Register(IRegistrable value) {
            string availableName = GetAvailableName(value);

            AddName(availableName, value.GetRegistrableType(), value.GetObjectPrefix());

            return availableName;
        }

        public void Deregister(IRegistrable value) {
            lock (Locker) {
                string registrableType = value.GetRegistrableType();

                // An unknown type, or a name that is not registered, changes nothing.
                if (registrables.ContainsKey(registrableType)) {
                    RegistrableStats registrable = registrables[registrableType];

                    registrable.DeregisterName(value.GetRegisteredName());
                    usedNames.Remove(Tuple.Create(registrableType, value.GetRegisteredName()));
                }
            }
        }

        #region Private Methods

        private void InitFields() {
            registrables = new Dictionary<string, RegistrableStats>();
            usedNames = new HashSet<Tuple<string, string>>();
        }

        /// <summary>
        /// Zero when the type has no stats yet, so the first name for a prefix ends in 1, as in
        /// "Ch1".
        /// </summary>
        private int GetRegistrablePrefixCount(IRegistrable value) {
            string registrableType = value.GetRegistrableType();
            bool IsRegistrableBaseAdded = registrables.ContainsKey(registrableType);
            int prefixCount = 0;
            if (IsRegistrableBaseAdded == true) {
                prefixCount = registrables[registrableType].GetPrefixCount(value.GetObjectPrefix());
            }

            return prefixCount;
        }

        /// <summary>
        /// The next number is the count of live names with this prefix plus one. For example, with
        /// two "Ch" names live this gives "Ch3". After a name in the middle is freed, the count
        /// drops, so the number keeps rising until it gives a name that is not in use.
        /// </summary>
        private string GetAvailableName(IRegistrable value) {


            int prefixCount = GetRegistrablePrefixCount(value);
            string name;
            do {
                prefixCount = prefixCount + 1;
                name = value.GetObjectPrefix() + prefixCount.ToString(System.Globalization.CultureInfo.InvariantCulture);
            } while (usedNames.Contains(Tuple.Create(value.GetRegistrableType(), name)));
            return name;
        }

        /// <summary>
        /// The first name of a type creates that type's stats entry.
        /// </summary>
        private void AddName(string name, string registrableType, string prefix) {
            usedNames.Add(Tuple.Create(registrableType, name));
            if (registrables.ContainsKey(registrableType)) {
                registrables[registrableType].RegisterName(name, prefix);
            } else {
                RegistrableStats stats = new RegistrableStats(registrableType);
                stats.RegisterName(name, prefix);
                registrables.Add(registrableType, stats);
            }

        }
        #endregion
    }
}
