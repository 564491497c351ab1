using UnityEngine;

namespace SelroZa
{
public class SetupSkybox : MonoBehaviour
{
    public Material[] skyboxes;
    public Material feverSkybox;

    /// <summary>
    /// The level picks the skybox, going round the list.
    /// </summary>
    public void SetSkyBox()
    {
        RenderSettings.skybox = skyboxes[GameManager._theGamemanagerInstance.playerLevel % skyboxes.Length];
    }

    public void SetupFeverSkybox()
    {
        RenderSettings.skybox = feverSkybox;
    }
}
}
