/*
 * Declares connection, span, SSMode and slider-level calls, where each side-specific call takes
 * the side as a char.
 */
namespace _calnoTo.Utilities
{
    public interface IScreenRpc
    {
        void Connected();
        void SetSpan( char side, char tag );
        void SetSSMode( char side, char tag );
        void SetLevelSlider( char side, int sliderLevel );
    }
}
