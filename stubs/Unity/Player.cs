// Stands in for the Unity player: the calls it makes to the scripts (Awake, frames, coroutines), made here by example/ and the tests.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        // Each running coroutine, with the engine's time at which it goes on
        private static readonly Dictionary<IEnumerator, float> routines = new Dictionary<IEnumerator, float>();

        internal static float time;

        public static bool running
        {
            get { return routines.Count > 0; }
        }

        public static void Awake(GameObject gameObject)
        {
            // Inactive objects are awakened too, unlike Unity, which awakens an object only once
            // it is first active.
            foreach (var component in gameObject.GetComponents<Component>())
            {
                component.GetType().GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            }

            foreach (Transform child in gameObject.transform)
            {
                Awake(child.gameObject);
            }
        }

        public static void Frame(float seconds)
        {
            time += seconds;
            foreach (var routine in routines.Where(routine => routine.Value <= time).Select(routine => routine.Key).ToList())
            {
                Step(routine);
            }
        }

        // Runs the routine to its next yield: null waits a frame, WaitForSeconds its seconds
        internal static void Step(IEnumerator routine)
        {
            routines.Remove(routine);
            if (routine.MoveNext())
            {
                routines[routine] = routine.Current is WaitForSeconds wait ? time + wait.seconds : time;
            }
        }
    }
}
