/*
 * Distinguishes Main from Sub, matching IRadioModel's paired Main/Sub properties.
 */
namespace AvaloniapelraRo.Models;

public enum Side
{
    Main,
    Sub,
}
