/*
 * Singleton that forwards error messages to Unity's Debug.LogError.
 */
using UnityEngine;

namespace Utility
{
    public class LogManager : Singleton<LogManager>
    {
        public void LogError(string message)
        {
            Debug.LogError(message);
        }
    }
}
