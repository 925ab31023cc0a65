/*
 * Event argument types that carry the index of an entry and, for the too-large and too-small
 * cases, the offending value. All of them expose these as object.
 */
using System;
using System.ComponentModel;

namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls.Models
{
    public class OnInvalidEntryArgs : EventArgs
    {
        /// <summary>
        /// DefaultValue is only metadata and does not initialise the field, so an index that is
        /// never assigned reads as 0, not -1.
        /// </summary>
        [DefaultValue(-1)]
        private readonly int index;

        public OnInvalidEntryArgs(int index)
        {
            this.index = index;
        }

        public object Index
        {
            get { return index; }
        }
    }

    public class ValueToLargeEventArgs : EventArgs
    {
        [DefaultValue(-1)]
        private readonly int index;

        private readonly object largeValue;

        /// <summary>
        /// This overload leaves index at 0, so Index returns a boxed 0.
        /// </summary>
        public ValueToLargeEventArgs(object value)
        {
            largeValue = value;
        }

        public ValueToLargeEventArgs(object value, int index)
        {
            this.index = index;
            largeValue = value;
        }

        /// <summary>
        /// The int is boxed on each read, so callers must unbox it to int.
        /// </summary>
        public object Index
        {
            get { return index; }
        }

        public object LargeValue
        {
            get { return largeValue; }
        }
    }

    public class ValueToSmallEventArgs : EventArgs
    {
        private readonly object smallValue;

        [DefaultValue(-1)]
        private readonly int index;

        public ValueToSmallEventArgs(object value)
        {
            smallValue = value;
        }

        public ValueToSmallEventArgs(object value, int index)
        {
            this.index = index;
            smallValue = value;
        }

        public object Index
        {
            get { return index; }
        }

        public object SmallValue
        {
            get { return smallValue; }
        }
    }
}
