using UnityEngine;

/// <summary>
/// Lazily provides one instance of window type T, loaded from Resources at "Prefabs/Windows/"
/// followed by the type's name. Preload starts an asynchronous load. The first read of Instance
/// uses the finished asynchronous result, or falls back to a synchronous load, then instantiates
/// the window and registers it with MapWindowManager. Loading waits for MapWindowManager.IsReady,
/// and loaded allows a single attempt, so Instance stays null if the prefab is missing.
/// </summary>
public class WindowLoadable<T> where T : BaseWindow
{
    public T Instance
    {
        get
        {
            if (instance == null)
            {
                LoadWindow();
            }
            return instance;
        }
    }

    private T instance;
    private ResourceRequest request;
    private bool loaded;

    /// <summary>
    /// Starts the window load process.
    /// </summary>
    public void Preload()
    {
        // Preload does nothing once an instance exists or a request has started.
        if (instance != null || request != null)
            return;
        request = Resources.LoadAsync<T>(GetResourcePath());
    }

    private void LoadWindow()
    {
        if (loaded)
            return;
        if (!MapWindowManager.IsReady)
            return;
        if (request != null)
        {
            if (request.isDone)
            {
                T result = request.asset as T;
                if (result != null)
                    CreateWindow(result);
                loaded = true;
                return;
            }
            else
            {
                // An unfinished request is dropped, and the code falls through to the synchronous
                // load.
                request = null;
            }
        }
        T windowResult = Resources.Load<T>(GetResourcePath());
        if (windowResult != null)
            CreateWindow(windowResult);
        loaded = true;
    }

    private void CreateWindow(T prefab)
    {
        instance = Object.Instantiate(prefab);
        MapWindowManager.AddWindow(instance, instance.Layer);
    }

    private string GetResourcePath()
    {
        return "Prefabs/Windows/" + typeof(T).Name;
    }
}
