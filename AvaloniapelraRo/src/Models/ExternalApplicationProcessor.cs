/*
 * Keeps one static table of command names and their handlers. AddAction registers a handler, and
 * Process looks up the whole input string and calls the matching handler with it, returning an
 * empty string when no handler matches.
 */
using System.Collections.Generic;
using Swan;

namespace AvaloniapelraRo.Models;

internal static class ExternalApplicationProcessor
{
    private static readonly Dictionary<string, ExternalApplicationActionDelegate> ActionsDictionary = new();

    public static void AddAction(string actionName, ExternalApplicationActionDelegate action)
    {
        // Dictionary.Add throws on a duplicate name, so each name can be registered only once.
        ActionsDictionary.Add(actionName, action);
    }

    public static bool IsCommandImplemented(string commandName)
    {
        return ActionsDictionary.ContainsKey(commandName);
    }

    public static string Process(string s)
    {
        var cmdFound = ActionsDictionary.TryGetValue(s, out var value);
        return cmdFound ? value!(s) : "";
    }
}
