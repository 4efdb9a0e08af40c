// Stand-in for Unity's player loop and scene manager: not Unity. One RunFrame call runs one frame:
// Start for new scripts, the 2D physics step, Update, then LateUpdate, on active objects only.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        // The scripts' private methods are found by name, as Unity does.
        internal static void Call(MonoBehaviour behaviour, string method)
        {
            behaviour.GetType()
                .GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null)
                ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        public static void RunFrame(float timeStep)
        {
            List<MonoBehaviour> running = behaviours.ToList();
            foreach (MonoBehaviour b in running)
            {
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (GameObject go in objects.ToList())
            {
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if (body != null && go.activeInHierarchy)
                    go.transform.position = go.transform.position + (Vector3)(body.velocity * timeStep);
            }
            foreach (string method in new[] { "Update", "LateUpdate" })
                foreach (MonoBehaviour b in running)
                    if (b.started && Runs(b))
                        Call(b, method);
        }

        private static bool Runs(MonoBehaviour b) => !b.destroyed && b.gameObject.activeInHierarchy;

        // Ends every object of the current scene.
        internal static void Clear()
        {
            foreach (GameObject go in objects.ToList())
                Object.Destroy(go);
            behaviours.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        private static int activeIndex;

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Clear();
            activeIndex = sceneBuildIndex;
        }

        public static Scene GetActiveScene() => new Scene { buildIndex = activeIndex };
    }
}
