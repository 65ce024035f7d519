// Part of a stand-in for the Unity engine that lets the game's scripts run here.
using System;

namespace UnityEngine
{
    // Logs go to the console: messages to standard output, warnings and errors to standard error.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void Log(object message, Object context)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }
}
