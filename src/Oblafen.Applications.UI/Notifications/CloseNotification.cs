/*
 * Turns a notification's close action into a WPF command that XAML can attach through a markup
 * extension. When the extension is evaluated, ProvideValue captures the FrameworkElement being set
 * and returns a new command bound to it. At call time the command reads that element's current
 * DataContext; it can run only for a cancellable INotification.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

namespace Oblafen.Applications.UI.Notifications;

public class CloseNotification : MarkupExtension, ICommand
{
    protected readonly FrameworkElement? element;
    /// <summary>
    /// The accessors are empty, so subscribers are never notified and this command never asks WPF
    /// to re-query CanExecute.
    /// </summary>
    public event EventHandler? CanExecuteChanged
    {
        add { }
        remove { }
    }

    public CloseNotification() { }

    private CloseNotification(FrameworkElement element)
    {
        this.element = element;
    }

    public bool CanExecute(object? parameter)
    {
        return (element?.DataContext is INotification notification) && notification.IsCancellable;
    }

    public void Execute(object? parameter)
    {
        if (element?.DataContext is INotification notification)
        {
            notification.Close();
        }
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        // Without a FrameworkElement target, such as inside a template, the extension returns
        // itself with a null element, so CanExecute is false and Execute does nothing.
        if (serviceProvider.GetService(typeof(IProvideValueTarget)) is not IProvideValueTarget target || target.TargetObject is not FrameworkElement element)
            return this;

        return new CloseNotification(element);
    }
}
