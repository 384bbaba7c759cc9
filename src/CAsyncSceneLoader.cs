/*
 * Coroutines that load a scene asynchronously by name or build index, report progress each frame
 * and call a finish callback once Unity marks the load done; exist checks the currently loaded
 * scenes for a name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CAsyncSceneLoader
{
    static public bool exist(string name)
    {
        for (int i = 0; i < SceneManager.sceneCount; ++i)
        {
            if (SceneManager.GetSceneAt(i).name.Equals(name))
                return true;
        }
        return false;
    }

    static public IEnumerator routine_load_by_name(string nextLevel, LoadSceneMode mode, System.Action<float> callback_progress, System.Action callback_finished)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(nextLevel, mode);
        // Unity holds progress at 0.9 while activation is blocked, so the 0.8 test below allows
        // activation once loading has finished.
        async.allowSceneActivation = false;

        while (!async.isDone)
        {
            callback_progress.Invoke(async.progress);
            async.allowSceneActivation = async.progress > 0.8;

            yield return null;
        }
        // Both callbacks are invoked without a null check, so callers must pass them.
        callback_finished.Invoke();
    }

    static public IEnumerator routine_load_by_index(int scene_index, LoadSceneMode mode, System.Action<float> callback_progress, System.Action callback_finished)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(scene_index, mode);
        async.allowSceneActivation = false;

        while (!async.isDone)
        {
            callback_progress.Invoke(async.progress);
            async.allowSceneActivation = async.progress > 0.8;

            yield return null;
        }
        callback_finished.Invoke();
    }
}
