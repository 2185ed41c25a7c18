/*
 * Spawns the assigned prefab once per run, guarded by a static flag, then destroys its own object;
 * a missing EventSystem afterwards triggers an error log and a fallback from Resources.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class InputManagerInstantiator : MonoBehaviour
{
    [SerializeField] private GameObject Prefab;

    private static bool instantiated;

    public void Awake()
    {
        if (!instantiated)
        {
            try
            {
                var instance = Instantiate(Prefab);
                instance.name = Prefab.name;
                // Set only after success, so a throwing attempt is retried by the next instance's
                // Awake.
                instantiated = true;
            }
            catch
            {
                // ignored
            }
            finally
            {
                if (EventSystem.current == null)
                {
                    Debug.LogError("Rewired input is not initialized!");
                    Instantiate(Resources.Load("Prefabs/DefaultEventSystem"));
                }
            }
        }

        Destroy(gameObject);
    }
}
