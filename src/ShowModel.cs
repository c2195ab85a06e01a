using UnityEngine;

/// <summary>
/// One preview model of the ShowModelManager rig; its child camera renders the model into the
/// item's render texture.
/// </summary>
public class ShowModel : MonoBehaviour
{
    private Camera modelCamera;

    public void Init()
    {
        modelCamera = GetComponentInChildren<Camera>();
    }

    public void ShowCamera(bool isShow)
    {
        modelCamera.enabled = isShow;
    }
}
