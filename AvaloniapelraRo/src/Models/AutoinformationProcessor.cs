/*
 * Dispatches auto-information messages by their first two characters to handlers registered under
 * those names, running each handler on the UI thread.
 */
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Avalonia.Threading;

namespace AvaloniapelraRo.Models;

static class AutoinformationProcessor
{
    private static readonly Dictionary<string, AIActionDelegate> ActionsDictionary = new Dictionary<string, AIActionDelegate>();

    public static void AddAction(string actionName, AIActionDelegate action)
    {
        // Dictionary.Add throws on a name that is already registered, so each prefix has exactly
        // one handler.
        ActionsDictionary.Add(actionName, action);
    }

    public static bool Process(string s)
    {
        // For "FA00014074000;" the key is "FA"; a string shorter than two characters throws here.
        string action = s.Substring(0, 2);
        if (ActionsDictionary.TryGetValue(action, out var actionDelegate))
        {
            // Invoke waits until the handler has finished on the UI thread before Process returns
            // true.
            Dispatcher.UIThread.Invoke(() => { actionDelegate(s); });
            return true;
        }

        Splat.LogHost.Default.Error("AutoInformation command error : " + s + " ", nameof(Process));
        return false;
    }
}
