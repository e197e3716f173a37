/*
 * Texture cleanup component. OnDestroy2 unloads the RawImage textures on this object and its
 * children, then frees unreferenced assets. The Start, Update and OnDestroy callbacks are empty.
 */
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

    void OnDestroy2()
    {
        // Uses GlobalSetting.core directly, so the core must exist. GetComponentsInChildren also
        // returns this object's own RawImages. The final UnloadUnusedAssets and garbage collection
        // run after both loops, so textures unloaded above are already released.
        GlobalSetting.core.Print("RelaseResource.OnDestroy...........");
        RawImage[] oImgs = this.GetComponents<RawImage>();
        foreach (RawImage oImg in oImgs)
        {
            Resources.UnloadAsset(oImg.texture);
        }

        RawImage[] oChildImgs = this.GetComponentsInChildren<RawImage>();
        foreach (RawImage oImg in oChildImgs)
        {
            Resources.UnloadAsset(oImg.texture);
        }

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    private void OnDestroy()
    {

    }
}
