/*
 * Loads colour theme entries from a CSV file and installs each one as a brush in the application's
 * resources. LoadTheme keeps the user's copy in a folder under Documents and seeds it from the
 * program directory the first time. It reads the file into the shared _records list and then calls
 * ApplyTheme. Any failure along the way shows a dialog and ends the process. ApplyTheme can run
 * again later to reapply the same records.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Avalonia.Media;
using AvaloniapelraRo.ViewModels;
using CsvHelper;
using log4net;
using Microsoft.Extensions.DependencyInjection;

namespace AvaloniapelraRo.Models;

public class AppThemeing
{
    /// <summary>
    /// Null until LoadTheme has read the file; ApplyTheme does nothing while it is null.
    /// </summary>
    private static List<ThemeEntry>? _records;

       public static async void LoadTheme()
    {
        try
        {
            string userDocumentsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            string directoryPath     = $"{userDocumentsPath}/IXRINOR/pelraRo/"; // The directory you want to check/create

            // Check if the directory exists, if not, create it
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
            
            string destinationFilePath = Path.Combine(directoryPath, "Theme.csv");

            // Path to the file in your program directory
            string sourceFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Theme.csv");
            // The copy is made only when the user's file is absent, so edits made to that copy are
            // kept across runs.
            if (!File.Exists(destinationFilePath))
            {
                if (File.Exists(sourceFilePath))
                {
                    // Copy the file from the program directory to the Documents directory
                    File.Copy(sourceFilePath, destinationFilePath);
                }
                else
                {
                    // Handle the case where the source file doesn't exist
                    throw new FileNotFoundException("Theme.csv not found in the program directory.");
                }
            }

            // Read from the destination file
            using (var reader = new StreamReader(destinationFilePath))
            using (var csv = new CsvReader(reader, CultureInfo.InvariantCulture))
            {
                // Rows are mapped by header name onto ThemeEntry, so the file needs Id, Value and
                // Description columns; ToList reads every row before any brush is applied.
                _records = csv.GetRecords<ThemeEntry>().ToList();
                ApplyTheme();
            }
        }
        catch (Exception e)
        {
            var vm = App.Services.GetRequiredService<MainWindowViewModel>();
            Debug.Assert(vm != null, nameof(vm) + " != null");
            // The dialog is awaited before logging and exiting, so the user sees the reason first;
            // the process then ends with exit code -1.
            bool result = await vm.ShowCustomDialog("Unable to load Theme.csv because " + e.Message
                                                                         + ". Please review the configuration file and correct. Exiting!");
            Splat.LogHost.Default.Error("Error loading theme.csv because " + e.Message + ".",
                                        nameof(LoadTheme));
            LogManager.Shutdown();
            Environment.Exit(-1);
        }
    }

    public static void ApplyTheme()
    {
        if (_records != null) 
        foreach (ThemeEntry res in _records)
        {
            try
            {
                string data = res.Value;
                string key  = res.Id;

                // Each Value is parsed as a brush string and stored under the entry's Id as the
                // resource key, replacing any earlier resource with that key.
                var brush = Brush.Parse(data);
                if (App.Current.Resources != null)
                    App.Current.Resources[key] = brush;
            }
            catch (FormatException  e)
            {
                Console.WriteLine(e);
            }
        }
    }

    public class ThemeEntry
    {
        public required string Id { get; set; }
        public required string Value { get; set; }
        public required string Description { get; set; }
    }
}
