/*
 * XAML markup extension that supplies a view model of ViewModelType. Once SetServiceProvider has
 * run, it resolves the view model from a new dependency injection scope tied to the target
 * element. Before that, it creates the type with its parameterless constructor. It returns null
 * when no type is set or the target is not a FrameworkElement.
 */
using System;
using System.Windows;
using Microsoft.Extensions.DependencyInjection;
using System.Windows.Markup;

namespace Oblafen.Applications
{
    public sealed class ViewModelProvider : MarkupExtension
    {
        /// <summary>
        /// Static, so every use of the extension shares the provider set once at startup.
        /// </summary>
        private static IServiceProvider? dIServiceProvider;

        public ViewModelProvider(Type viewModelType)
        {
            this.ViewModelType = viewModelType;
        }

        [ConstructorArgument("viewModelType")]
        public Type? ViewModelType { get; set; }

        public static void SetServiceProvider(IServiceProvider value)
        {
            dIServiceProvider = value;
        }

#pragma warning disable CS8603
        public override object? ProvideValue(IServiceProvider serviceProvider)
        {
            if (ViewModelType == null)
            {
                return null;
            }

            if (dIServiceProvider == null)
            {
                // Covers cases such as the designer, where no provider has been set; the type then
                // needs a public parameterless constructor.
                return Activator.CreateInstance(ViewModelType);
            }

            if (serviceProvider.GetService(typeof(IProvideValueTarget)) is IProvideValueTarget service
                && service.TargetObject is FrameworkElement element)
            {
                IServiceScope? scope = dIServiceProvider.CreateScope();
                // Each element gets its own scope, and scoped services are disposed when the
                // element unloads.
                element.Unloaded += (s, e) => { scope?.Dispose(); };
                return scope.ServiceProvider.GetService(ViewModelType);
            }

            return null;
        }
#pragma warning restore CS8603
    }
}
