/*
 * Pairs a probe symbol and a pointer flag with the last value read for it, typed as T. The Valor
 * setter notifies on every assignment, even an unchanged one, so bindings refresh each time a
 * value is stored.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.uCTrace.Trigger.Models
{
    internal class TriggerSymbol<T>:INotifyPropertyChanged
    {
        private T valor;
        public ProbeSymbol Symbol;
        public bool IsPointer;

        public T Valor
        {
            get { return valor; }
            set
            {
                valor = value;
                OnPropertyChanged("Valor");
            }
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
