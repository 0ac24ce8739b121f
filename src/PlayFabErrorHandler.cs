/*
 * Logs a PlayFab error's message, then each detail entry and every string in its list.
 */
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
public class PlayFabErrorHandler
{
    public static void HandlePlayFabError(PlayFabError error)
    {
        Debug.Log(error.ErrorMessage);
        // Details can be null; each entry maps a key to a list of messages.
        if (error.ErrorDetails != null)
        {
            foreach (var kv in error.ErrorDetails)
            {
                Debug.Log(string.Format("ErrorDetail: {0}", kv));
                List<string> details = kv.Value;
                foreach (var eachDetail in details)
                {
                    Debug.Log(string.Format("ErrorInfo: {0}", eachDetail));
                }
            }
        }
    }
}
