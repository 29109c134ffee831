// Stand-in for UnityEngine.Debug (Unity engine): prints to standard output, one message a line; warnings start with
// "Warning: ", errors with "Error: ", exceptions with "Exception: " and the exception's text. Application.logMessageReceived
// gets every message.
using System;
using System.Globalization;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        static readonly object s_Lock = new object();

        static string Text(object message)
        {
            return message != null ? message.ToString() : "Null";
        }

        static void Write(LogType type, string text, string stackTrace)
        {
            Write(type, text, text, stackTrace);
        }

        static void Write(LogType type, string text, string condition, string stackTrace)
        {
            string prefix;
            switch (type)
            {
                case LogType.Warning:
                    prefix = "Warning: ";
                    break;
                case LogType.Error:
                case LogType.Assert:
                    prefix = "Error: ";
                    break;
                case LogType.Exception:
                    prefix = "Exception: ";
                    break;
                default:
                    prefix = string.Empty;
                    break;
            }
            lock (s_Lock)
            {
                Console.Out.WriteLine(prefix + text);
            }
            Application.RaiseLog(condition, stackTrace ?? string.Empty, type);
        }

        public static void Log(object message)
        {
            Write(LogType.Log, Text(message), null);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, string.Format(CultureInfo.InvariantCulture, format, args), null);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, Text(message), null);
        }

        /// <summary>
        /// The context argument is ignored in this stub; in Unity it only links the message to that
        /// object in the Editor console.
        /// </summary>
        public static void LogWarning(object message, Object context)
        {
            Write(LogType.Warning, Text(message), null);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, Text(message), null);
        }

        public static void LogError(object message, Object context)
        {
            Write(LogType.Error, Text(message), null);
        }

        public static void LogException(Exception exception)
        {
            LogException(exception, null);
        }

        public static void LogException(Exception exception, Object context)
        {
            if (exception == null)
            {
                Write(LogType.Exception, "Null", null);
                return;
            }
            Write(LogType.Exception, WithoutReflectionFrames(exception.ToString()), exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
        }

        // The frames of the reflection call that the engine made are left out of the printed trace.
        static string WithoutReflectionFrames(string text)
        {
            string[] lines = text.Split('\n');
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (string line in lines)
            {
                string t = line.TrimStart();
                if (t.StartsWith("at System.Reflection.", StringComparison.Ordinal) || t.StartsWith("at InvokeStub_", StringComparison.Ordinal))
                {
                    continue;
                }
                if (sb.Length > 0)
                {
                    sb.Append('\n');
                }
                sb.Append(line.TrimEnd('\r'));
            }
            return sb.ToString();
        }
    }
}
