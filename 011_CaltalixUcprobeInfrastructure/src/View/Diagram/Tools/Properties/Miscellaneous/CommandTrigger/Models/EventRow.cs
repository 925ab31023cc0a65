/*
 * A serializable, bindable record for one event condition, in which every property setter raises
 * PropertyChanged. The event's backing field is marked NonSerialized, so handlers attached by
 * bindings are left out when a row is serialized. Operator and Operand are two views of one stored
 * enum value, one typed and one as an integer.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.CommandTrigger.Models
{
    [Serializable]
    public class EventRow : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
      
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        private Visibility isAndColumnVisibility;
        private int isAnd;

        /// <summary>
        /// New rows show their combine column; the properties panel hides it only for the first row
        /// at load.
        /// </summary>
        public EventRow()
        {
            IsAndColumnVisibility = Visibility.Visible;
        }


        public Visibility IsAndColumnVisibility
        {
            get { return isAndColumnVisibility; }
            set { isAndColumnVisibility = value; OnPropertyChanged("IsAndColumnVisibility"); }
        }

        public int IsAnd
        {
            get { return isAnd; }
            set { isAnd = value; OnPropertyChanged("IsAnd"); }
        }

        /// <summary>
        /// This single field backs both Operator (the enum) and Operand (its integer form).
        /// </summary>
        private Operand operand;
        public Operand Operator
        {
            get { return operand;  }
            set
            {
                operand = value;
                OnPropertyChanged("Operator");
            }
        }

        /// <summary>
        /// Setting Operand casts the value to the enum and passes it through the Operator setter,
        /// so both "Operator" and "Operand" are raised; setting Operator raises only "Operator".
        /// For example, Operand = 2 stores (Operand)2, and Operand then reads back 2. A C# enum
        /// cast accepts any int, so an out-of-range value is stored without error.
        /// </summary>
        public int Operand
        {
            get { return (int)Operator; }
            set
            {
                Operator = (Operand)value;
                OnPropertyChanged("Operand");

            }
        }

        long val;
        public long Val
        {
            get { return val; }
            set { val = value; OnPropertyChanged("Val"); }
        }

        private int curOrLastValue;

        public int CurOrLastValue
        {
            get { return curOrLastValue; }
            set { curOrLastValue = value; OnPropertyChanged("CurOrLastValue");}
        }
        
        private int curOrLastValue2;

        public int CurOrLastValue2
        {
            get { return curOrLastValue2; }
            set { curOrLastValue2 = value; OnPropertyChanged("CurOrLastValue2"); }
        }

    }
}
