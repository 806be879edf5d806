using System.Reflection;

namespace LanteRex.Tests
{
    /// <summary>
    /// Reaches the private handlers and fields of the game's windows, as their events do.
    /// </summary>
    static class Reach
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, All).Invoke(o, args);
        }

        public static T Get<T>(object o, string field)
        {
            return (T)o.GetType().GetField(field, All).GetValue(o);
        }

        public static void Set(object o, string field, object value)
        {
            o.GetType().GetField(field, All).SetValue(o, value);
        }
    }
}
