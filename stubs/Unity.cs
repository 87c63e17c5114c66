// Stand-in for the parts of Unity that the mod calls. The engine is not on these machines, so this
// only lets the mod's code run: the log goes to standard output and a MonoBehaviour is a plain class.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// No engine attaches components here, so the game's side simply creates them.
    /// </summary>
    public class MonoBehaviour
    {
    }
}
