/*
 * Builds a fixed-size message window in code, with the message text stacked above an OK button;
 * clicking OK records a true result and then closes the window.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
namespace AvaloniapelraRo.ViewModels;

public class CustomDialogue : Window
{
    /// <summary>
    /// Stays false unless OK is clicked, so closing the window any other way leaves it false.
    /// </summary>
    public bool DialogResult { get;  private set; } 
    public CustomDialogue(string message)
    {

        var panel = new StackPanel()
        {
            Orientation = Orientation.Vertical, Margin = new Thickness(10)
        };

        var textBlock = new TextBlock()
        {
            Text = message, Width = 550, Height = 100, TextWrapping = TextWrapping.Wrap
        };
        var okButton = new Button()
        {
            Content = "OK", Margin = new Thickness(0, 10, 0, 0)
        };

        okButton.Click += (_, _) =>
        {
            // Set before Close so the result is already in place once the window has closed.
            DialogResult = true;
            Close();
        };
        panel.Children.Add(textBlock);
        panel.Children.Add(okButton);

        Content = panel;
        Width = 600;
        Height = 250;
        WindowStartupLocation = WindowStartupLocation.CenterOwner;
    }
}
