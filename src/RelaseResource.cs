using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using UnityEngine.SceneManagement;

public class RelaseResource : MonoBehaviour
{
    public GameObject[] oTextureObjs;
    void Start()
    {
    }
    void Update()
    {
    }

    /// <summary>
    /// Not a Unity message name, so the engine never calls it.
    /// </summary>
    void OnDestroy2()
    {
        GlobalSetting.core.Print("RelaseResource.OnDestroy...........");
        // The components' textures are unloaded through Resources.UnloadAsset.
        RawImage[] oImg1s = this.GetComponents<RawImage>();
        foreach (RawImage oImgs in oImg1s)
        {
            Resources.UnloadAsset(oImgs.texture);
        }

        RawImage[] oImgs2 = this.GetComponentsInChildren<RawImage>();
        foreach (RawImage oImgs in oImgs2)
        {
            Resources.UnloadAsset(oImgs.texture);
        }

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    private void OnDestroy()
    {

    }
}
