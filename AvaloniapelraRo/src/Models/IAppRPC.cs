/*
 * Declares calls for tuning, scrolling, span and SSMode per side, level, and reconnecting; the
 * side is a string in SetSpan but an int in SetSSMode.
 */
namespace AvaloniapelraRo.Models;

public interface IAppRPC
{
    void TuneFrom(double x);
    void Scroll(double x);    
    void SetSpan(string side, int tag);
    void SetSSMode(int side, char tag);
    void ConnectBack();
    void SetLevel(double level);
}
