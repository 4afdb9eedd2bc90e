/*
 * Behavior that keeps an element's descendants from handling the mouse wheel. It marks the
 * tunneling PreviewMouseWheel as handled and re-raises the same wheel data as a bubbling
 * MouseWheel event from the element, so its ancestors can still react.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace VideoDownloader
{
    
public sealed class IgnoreMouseWheelBehavior : Behavior<UIElement> {
    public IgnoreMouseWheelBehavior()
    {

    }

    private void AssociatedObjectPreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
        e.Handled = true;
        MouseWheelEventArgs arg = new MouseWheelEventArgs(e.MouseDevice , e.Timestamp, e.Delta);
        arg.RoutedEvent = UIElement.MouseWheelEvent;
        AssociatedObject.RaiseEvent(arg);
    }

    protected override void OnAttached()
    {
        base.OnAttached();
        // The handler is attached here and removed in OnDetaching, so the element is not left
        // wired after the behavior is removed.
        this.AssociatedObject.PreviewMouseWheel += AssociatedObjectPreviewMouseWheel;
    }

    protected override void OnDetaching()
    {
        this.AssociatedObject.PreviewMouseWheel -= AssociatedObjectPreviewMouseWheel;
        base.OnDetaching();

    }
}
}
