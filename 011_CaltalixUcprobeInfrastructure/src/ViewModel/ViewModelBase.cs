using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Microsoft.Practices.Prism.Commands;

namespace Caltalix.Ucprobe.Infrastructure.ViewModel
{
	/// <summary>
	/// Basic view model base which provides support for invalid property name.
	/// With this in place you can detect runtime errors where an ui binding is done wrong and refers 
	/// to a property that doesn't exist
	/// </summary>
	public abstract class ViewModelBase : System.Windows.DependencyObject, INotifyPropertyChanged, System.IDisposable
	{
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        protected ViewModelBase()
        {
            // DisplayName starts as an empty string, never null, until a subclass assigns or
            // overrides it.
            this.DisplayName = string.Empty;            
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion // Events

        #region DisplayName

        /// <summary>
        /// Returns the user-friendly name of this object.
        /// Child classes can set this property to a new value,
        /// or override it to determine the value on-demand.
        /// </summary>
        public virtual string DisplayName { get; set; }

        /// <summary>
        /// Returns whether an exception is thrown
        /// when an invalid property name is passed to the VerifyPropertyName method.
        /// The default value is false, but subclasses used by unit tests might
        /// override this property's getter to return true.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        /// <summary>
        /// Must be assigned before RaiseCanExecuteChanged is called, because the loop there does
        /// not check for null.
        /// </summary>
        protected List<DelegateCommand<object>> Commands { get; set; }

        /// <summary>
        /// Asks every command in Commands to re-query CanExecute, so bound controls refresh their
        /// enabled state.
        /// </summary>
        public virtual void RaiseCanExecuteChanged()
        {
            foreach (DelegateCommand<object> command in Commands)
            {
                command.RaiseCanExecuteChanged();
            }
        }
        #endregion // DisplayName

        #region Debugging Aides

        /// <summary>
        /// Warns the developer if this object does not have
        /// a public property with the specified name. Calls to this 
        /// method are removed in a Release build.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                // The setter is private and never called here, so this stays false unless a
                // subclass overrides the getter. Until then, invalid names are only detected, not
                // reported.
                if (this.ThrowOnInvalidPropertyName)
                    throw new System.Exception(msg);
            }
        }

        #endregion // Debugging Aides

        #region IDisposable Members

        /// <summary>
        /// Invoked when this object is being removed from the application
        /// and will be subject to garbage collection.
        /// </summary>
        public void Dispose()
        {
            // Dispose only forwards to OnDispose. With no disposed flag, a second call runs
            // OnDispose again.
            this.OnDispose();
        }

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // An exception from any subscriber is caught and dropped, so it never reaches the
            // caller. Subscribers later in the invocation list are skipped for that notification.
            try
            {
                // Copying the event to a local keeps the null check and the call on the same
                // delegate even if the last subscriber detaches in between.
                var handler = this.PropertyChanged;
                if (handler != null)
                {
                    var e = new PropertyChangedEventArgs(propertyName);
                    handler(this, e);
                }
            }
            catch (System.Exception)
            {
            }
        }

        protected virtual void OnDispose()
        {
         // child classes can override it
        }

        #endregion

    }
}
