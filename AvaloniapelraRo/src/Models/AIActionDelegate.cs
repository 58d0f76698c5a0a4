/*
 * Callback type that takes one string and returns nothing; IRadioModel.AIMessageReceived has this
 * shape.
 */
namespace AvaloniapelraRo.Models
{
    internal delegate void AIActionDelegate(string s);
}
