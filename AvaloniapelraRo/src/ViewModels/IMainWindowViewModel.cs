/*
 * Exposes a power flag, a power toggle and an awaitable message dialog that yields a bool.
 */
using System.Threading.Tasks;

namespace AvaloniapelraRo.ViewModels;

public interface IMainWindowViewModel
{
    bool PowerState { get; set; }
    void TogglePowerButton();
    public Task<bool> ShowCustomDialog(string message);
}
