/*
 * Holds a named time setting as a unit and an integer value, all three settable after
 * construction.
 */
namespace Caltalix.Ucprobe.Common.Settings {
    public class ErrorTime {
        public ErrorTime(string name, ErrorTimeUnits units, int value) {
            this.Name = name;
            this.Units = units;
            this.Value = value;
        }

        public string Name {
            get;
            set;
        }

        public ErrorTimeUnits Units {
            get;
            set;
        }

        public int Value {
            get;
            set;
        }

        /// <summary>
        /// The constructor does not check Value against the unit, so Disabled or Forever may carry
        /// any number.
        /// </summary>
        public enum ErrorTimeUnits {
            Disabled,
            Seconds,
            Minutes,
            Forever
        }
    }
}
