/*
 * Holds no state or behaviour; the constructor does nothing.
 */
using Avalonia.Controls;
using Avalonia.Threading;
using MsBox.Avalonia;
using MsBox.Avalonia.Enums;

namespace AvaloniapelraRo.Models
{
    public class MessageBox
    {
        public MessageBox()
        {
        }
    }
}
