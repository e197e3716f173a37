using UnityEngine;

/// <summary>
/// Base of the controllers that GlobalSetting.GetController hands out. A button or a message
/// reaches BTNProc as a GameObject whose name is the message.
/// </summary>
public class Link_Base : MonoBehaviour
{
    public virtual void BTNProc(GameObject obj)
    {
    }
}
