/*
 * Gives each window subclass T one shared instance, fetched lazily through a WindowLoadable<T> and
 * replaced by whichever T runs Awake. Because these fields are static in a generic type, each T
 * has its own pair.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class BaseWindowSingleton<T> : BaseWindow where T : BaseWindowSingleton<T>
{
    private static T instance;
    private static WindowLoadable<T> loadable;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                if (loadable == null)
                {
                    loadable = new WindowLoadable<T>();
                }

                instance = loadable.Instance;
            }

            return instance;
        }
    }

    /// <summary>
    /// Does nothing once an instance exists; otherwise it asks the loadable to preload.
    /// </summary>
    public static void PreloadWindow()
    {
        if (instance != null)
            return;

        if (loadable == null)
        {
            loadable = new WindowLoadable<T>();
        }

        loadable.Preload();
    }

    protected override void Awake()
    {
        base.Awake();
        instance = this as T;
    }

    /// <summary>
    /// Clearing both lets the next Instance access build a new loadable.
    /// </summary>
    private void OnDestroy()
    {
        instance = null;
        loadable = null;
    }
}
