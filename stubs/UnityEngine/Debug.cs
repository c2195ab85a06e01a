// Stand-in for the Unity engine (UnityEngine.Debug): plain headless version for running the game's scripts.
using System;

namespace UnityEngine
{
    // Writes the log to standard error; errors and exceptions are also kept in EngineHost.errors.
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
            EngineHost.errors.Add(message + "");
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
            EngineHost.errors.Add(exception.ToString());
        }
    }
}
