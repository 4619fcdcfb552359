// Stand-in for the engine's Debug (not the engine; lets the scripts run here): logs go to standard error;
// exceptions are also kept in Host.Errors.
using System;

namespace UnityEngine {
    public static class Debug {
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) {
            Console.Error.WriteLine("Exception: " + exception);
            Host.Errors.Add(exception);
        }
    }
}
