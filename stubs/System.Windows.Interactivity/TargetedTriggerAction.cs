// Stand-in for System.Windows.Interactivity.TargetedTriggerAction<T>: an action run on a target
// object of type T.
namespace System.Windows.Interactivity
{
    public abstract class TargetedTriggerAction<T> : DependencyObject where T : class
    {
        public object TargetObject { get; set; }

        protected T Target
        {
            get { return TargetObject as T; }
        }

        protected abstract void Invoke(object parameter);
    }
}
