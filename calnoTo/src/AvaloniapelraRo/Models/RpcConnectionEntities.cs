/*
 * Declares the call contracts for the two directions of the pipe link: IAppRPC is what this window
 * calls on the other program, and IScreenRpc is what that program calls here.
 */
namespace AvaloniapelraRo.Models
{
  public interface IAppRPC
  {
    public void TuneFrom(double x);
    public void Scroll(double x);
    public void SetSpan(string side, int tag);

    public void SetSSMode(int side, char tag);

    public void ConnectBack();

    public void SetLevel(double level);
  }
}

namespace _calnoTo.Utilities
{
  public interface IScreenRpc
  {
    public void Connected();
    public void SetSpan(char side, char tag);

    public void SetSSMode(char side, char tag);

    public void SetLevelSlider(char side, int sliderLevel);
  }
}
