/*
 * Pairs a sent command with its local-time tick stamp, which is used to drop entries after three
 * seconds.
 */
using System;

namespace AvaloniapelraRo.Models;

public class IgnoreQueueEntry
{
    public IgnoreQueueEntry(string ignore)
    {
        Ignore = ignore;
        Ticks  = DateTime.Now.Ticks;
    }

    public string Ignore { get; set; }
    public long   Ticks  { get; set; }
}
