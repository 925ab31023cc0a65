/*
 * Text box base that holds a MinValue to MaxValue range as dependency properties. It also lets
 * derived controls raise PropertyChanged by name. TextboxInteger checks values against these
 * bounds with strict greater-than and less-than tests, so both ends are allowed.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls
{
    public class TextboxBase : TextBox, INotifyPropertyChanged
    {
        /// <summary>
        /// The default is long.MaxValue, so with no bound set, no long value counts as too large.
        /// </summary>
        public static DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(long),
                                                                                        typeof(TextboxBase),
                                                                                        new FrameworkPropertyMetadata(
                                                                                            9223372036854775807));

        /// <summary>
        /// The default is long.MinValue, so with no bound set, no long value counts as too small.
        /// </summary>
        public static DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(long),
                                                                                        typeof(TextboxBase),
                                                                                        new FrameworkPropertyMetadata(
                                                                                            -9223372036854775808));

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        public long MaxValue
        {
            get { return (long) GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public long MinValue
        {
            get { return (long) GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        /// <summary>
        /// Derived classes call this after changing a bindable value; if nothing is subscribed, no
        /// event is raised.
        /// </summary>
        public void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}
