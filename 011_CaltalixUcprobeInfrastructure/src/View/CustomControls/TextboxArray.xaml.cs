/*
 * A text box for a comma separated list of integers whose Value setter checks the whole text
 * before storing it. Each part must parse as a long and lie between MinValue and MaxValue, which
 * are inherited from TextboxBase, and the number of parts may not exceed ArrayLength. The first
 * failing rule raises its matching event and then throws, leaving the stored value unchanged. Only
 * text that passes every check is kept and announced through OnPropertyChanged.
 */
using Caltalix.Ucprobe.Infrastructure.View.CustomControls.Models;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls
{
    /// <summary>
    /// A textbox control for a array
    /// </summary>
    public partial class TextboxArray : TextboxBase
    {
        /// <summary>
        /// Defaults to 1024 items.
        /// </summary>
        public static DependencyProperty ArrayLengthProperty = DependencyProperty.Register("ArrayLength", typeof(int), typeof(TextboxBase), new FrameworkPropertyMetadata(1024));

        /// <summary>
        /// Each event starts with an empty handler, so the setter can raise them without a null
        /// check.
        /// </summary>
        public event EventHandler<ValueToLargeEventArgs> OnValueToLarge = delegate { };
        public event EventHandler<ValueToSmallEventArgs> OnValueToSmall = delegate { };
        public event EventHandler<OnInvalidEntryArgs> OnInvalidEntry = delegate { };
        public event EventHandler OnNumberOfItemsExceedArraySize = delegate { };

        private string _value;

        public TextboxArray()
        {
            InitializeComponent();
            // Binds the XAML to this control's own properties.
            DataContext = this;
        }

        public int ArrayLength
        {
            get
            {
                return (int)GetValue(ArrayLengthProperty);
            }
            set
            {
                SetValue(ArrayLengthProperty, value);
            }
        }

        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Null, empty or whitespace input is ignored with no event, and the previous value
                // is kept.
                if( string.IsNullOrWhiteSpace( value ) )
                {
                    return;
                }
                // Example: "4,1,7" splits into three parts, and each part is checked in turn:
                // format first, then the upper bound, then the lower bound.
                var valueParts = value.Split(',');
                for( var i = 0; i < valueParts.Length; i++ )
                {
                    if(  i + 1 == valueParts.Length && string.IsNullOrWhiteSpace(valueParts[i]) )
                    {
                        //There is a bug in which if this occurs and the user has typed in a number such as 4,1 to have the value of 4 gotten from the application a ',' is automatically appended
                        //possibly through the textbox cursor refresh, catching this can prevent that
                        break;
                    }
                    long dummyParse;
                    // long.TryParse with its default styles allows surrounding whitespace and a
                    // leading sign, so "1, -2" passes.
                    if( !long.TryParse(valueParts[i], out dummyParse) )
                    {
                        OnInvalidEntry(this, new OnInvalidEntryArgs(i));
                        throw new ApplicationException("Array is in incorrect format");
                    }
                    if( dummyParse > MaxValue )
                    {
                        OnValueToLarge(this, new ValueToLargeEventArgs(value, i));
                        throw new ApplicationException("Value is to large");
                    }
                    if( dummyParse < MinValue )
                    {
                        OnValueToSmall(this, new ValueToSmallEventArgs(value, i));
                        throw new ApplicationException("Value is to small");
                    }
                }
                // The count is checked only after every part has passed; with ArrayLength 2,
                // "1,2,3" parses fine and then fails here.
                if( valueParts.Length > ArrayLength )
                {
                    OnNumberOfItemsExceedArraySize(this, new EventArgs());
                    throw new ApplicationException("Array exceeded number of items");
                }
                _value = value;
                OnPropertyChanged("Value");
            }
        }
    }
}
