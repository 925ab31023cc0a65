/*
 * Integer text box whose Value setter rejects numbers outside the inherited range. For a rejected
 * value it raises the matching event, then throws, and the stored value is left unchanged.
 */
using System;
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.View.CustomControls.Models;

namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls
{
    public partial class TextboxInteger : TextboxBase
    {
        private long _value;

        /// <summary>
        /// The empty handlers let the events be invoked without a null check.
        /// </summary>
        public event EventHandler<ValueToLargeEventArgs> OnValueToLarge = (a, b) => { };
        public event EventHandler<ValueToSmallEventArgs> OnValueToSmall = (a, b) => { };

        public TextboxInteger()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        public long Value
        {
            get { return _value; }
            set
            {
                // Example: with MaxValue 100, setting 101 raises OnValueToLarge carrying 101 and
                // then throws; setting 100 is accepted.
                if (value > MaxValue)
                {
                    OnValueToLarge(this, new ValueToLargeEventArgs(value));
                    throw new ApplicationException("Value is to large");
                }
                if (value < MinValue)
                {
                    OnValueToSmall(this, new ValueToSmallEventArgs(value));
                    throw new ApplicationException("Value is to small");
                }
                // Reached only for in-range values; the notification named "Value" lets bindings
                // refresh.
                _value = value;
                OnPropertyChanged("Value");
            }
        }
    }
}
