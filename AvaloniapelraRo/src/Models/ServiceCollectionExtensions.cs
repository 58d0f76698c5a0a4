/*
 * Registers the main window view model and three other types as singletons in a dependency
 * injection collection, so each provider built from it hands out one shared instance of each.
 */
using AvaloniapelraRo.ViewModels;
using AvaloniapelraRo.Views;
using Microsoft.Extensions.DependencyInjection;

namespace AvaloniapelraRo.Models;

public static class ServiceCollectionExtensions
{
    public static void AddCommonServices(this IServiceCollection collection)
    {
        collection.AddSingleton<MainWindowViewModel>();

        collection.AddSingleton<TraceWindow>();
        collection.AddSingleton<Theming>();
        collection.AddSingleton<HistoryWindow>();
    }
}
