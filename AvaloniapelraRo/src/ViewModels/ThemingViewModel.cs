/*
 * When clicked, logs the foreground and background names of the swatch selected in SwatchControl.
 */
using AvaloniapelraRo.Utilities;
using AvaloniapelraRo.Views;

namespace AvaloniapelraRo.ViewModels;

public class ThemingViewModel
{
    public void ClickCommand()
    {
        var selected = SwatchControl.GetSelectedItem();
        MyLogger.Log().Info($"Theming: selected swatch {selected?.ForegroundName} {selected?.BackgroundName}");
    }
}
