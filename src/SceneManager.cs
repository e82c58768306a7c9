/*
 * In test mode, instantiates the prefab loaded from Resources under a fixed name and keeps it as
 * currentScene; unloadScene destroys it and frees unused assets.
 */
using UnityEngine;

public class SceneManager: MonoBehaviour {

    public bool testMode;

    public bool ______DEBUG_____;

    public GameObject currentScene;

    void Start()
    {
        if(testMode)
        {
            loadScene("CAMPETTO");
        }
    }

    void loadScene(string _sceneName)
    {
        Object sceneRes = Resources.Load(_sceneName);

        currentScene = Instantiate(sceneRes) as GameObject;
    }

    void unloadScene()
    {
        Destroy(currentScene);

        Resources.UnloadUnusedAssets();
    }

    void Update()
    {

    }
}
