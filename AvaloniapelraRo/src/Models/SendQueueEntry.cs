/*
 * One queued radio command: ProcessSend writes Command, records it in IgnoreQueue only when
 * IgnoreResponse is false, then waits Delay milliseconds.
 */
namespace AvaloniapelraRo.Models;

public class SendQueueEntry
{
    public SendQueueEntry(string command, bool? ignoreResponse, int delay = 0)
    {
        Command        = command;
        IgnoreResponse = ignoreResponse;
        Delay          = delay;
    }

    public string Command { get; set; }
    public int Delay { get; set; }
    public bool? IgnoreResponse { get; set; }
}
