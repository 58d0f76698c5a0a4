/*
 * Builds the service container first, then loads the theme and, under a desktop lifetime, creates
 * the main window with its view model taken from that container. Services is null until this
 * method has run, so nothing may resolve from it earlier.
 */
using System;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using AvaloniapelraRo.Models;
using AvaloniapelraRo.ViewModels;
using AvaloniapelraRo.Views;
using Microsoft.Extensions.DependencyInjection;

namespace AvaloniapelraRo;

public partial class App : Application
{
    public static IServiceProvider? Services { get; private set; }

    public override void Initialize() => AvaloniaXamlLoader.Load(this);

    public override void OnFrameworkInitializationCompleted()
    {
        var collection = new ServiceCollection();
        collection.AddCommonServices();
        Services = collection.BuildServiceProvider();
        AppThemeing.LoadTheme();

        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            desktop.MainWindow = new MainWindow { DataContext = Services.GetRequiredService<MainWindowViewModel>() };

        base.OnFrameworkInitializationCompleted();
    }
}
