using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Sends messages by name to the methods marked with Handler on the objects registered.
/// </summary>
public static class Messenger
{
    private static readonly Dictionary<string, List<Action>> handlers = new Dictionary<string, List<Action>>();

    [AttributeUsage(AttributeTargets.Method)]
    public class Handler : Attribute
    {
        public readonly string message;
        // Nothing reads it yet.
        public readonly bool flag;

        public Handler(string message, bool flag)
        {
            this.message = message;
            this.flag = flag;
        }
    }

    public static void RegisterAll(object target)
    {
        foreach (var method in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
            foreach (var handler in method.GetCustomAttributes<Handler>()) {
                if (!handlers.ContainsKey(handler.message)) {
                    handlers[handler.message] = new List<Action>();
                }
                handlers[handler.message].Add((Action)method.CreateDelegate(typeof(Action), target));
            }
        }
    }

    public static void Invoke(string message)
    {
        if (handlers.TryGetValue(message, out var list)) {
            foreach (var action in list.ToArray()) {
                action();
            }
        }
    }
}
