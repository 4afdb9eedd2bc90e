/*
 * STAND-IN for System.Windows.Interactivity, which no registry here serves: the Behavior<T> base
 * with the members the program calls.
 */
namespace System.Windows.Interactivity
{
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
