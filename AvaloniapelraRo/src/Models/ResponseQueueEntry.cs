/*
 * Pairs a response string with its creation time in local DateTime ticks.
 */
using System;

namespace AvaloniapelraRo.Models;

public class ResponseQueueEntry
{
    public ResponseQueueEntry(string response)
    {
        Response = response;
        Ticks    = DateTime.Now.Ticks;
    }

    public string Response { get; set; }
    public long   Ticks    { get; set; }
}
