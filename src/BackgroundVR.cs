/*
 * Sets up a VR backdrop: makes sure a sky material is on the skybox, spawns a background prefab
 * under the screen manager and reads its two controllers, then a frame later turns the camera rig
 * so the headset's flat facing sits 25 degrees off world forward. Remove tears the background
 * down.
 */
using System.Collections;
using UnityEngine;

public class BackgroundVR : MonoBehaviour
{
    private GameObject bg;

    private GameObject controllerRight;
    private GameObject controllerLeft;

    private void Start()
    {
        if (RenderSettings.skybox == null)
        {
            Material skyMat = Resources.Load<Material>("VR/VR_Sky");
            if (skyMat == null)
                Debug.LogError("Missing sky material, tried loading VR/VR_Sky");
            else
                RenderSettings.skybox = skyMat;
        }

        //Instantiate background
        bg = Instantiate(Resources.Load<GameObject>("VR/VR_Background"));
        bg.transform.SetParent(IceEngine.ScreenManager.Instance.transform);
        controllerLeft = bg.GetComponent<VRControllerHolder>().controllerLeft;
        controllerRight = bg.GetComponent<VRControllerHolder>().controllerRight;

        Material skyboxMat = Resources.Load<Material>("VR/VR_Sky");
        // Swapping the shared loaded material for an instance keeps later skybox changes off the
        // loaded asset.
        if (skyboxMat && RenderSettings.skybox == skyboxMat)
            RenderSettings.skybox = Instantiate(skyboxMat);
        StartCoroutine(RotateCameraRig());
    }

    private IEnumerator RotateCameraRig()
    {
        yield return null;
        Transform camerarig = SteamVR_Render.Top().origin;
        Transform goggles = SteamVR_Render.Top().head;

        Vector3 goggleForward = goggles.forward;
        goggleForward.y = 0;

        float angle = Vector3.Angle(goggleForward, Vector3.forward);

        // Vector3.Angle is unsigned, so a leftward facing is made negative; a head yawed 40
        // degrees right gives 40, and the rig turns by -15.
        if (goggleForward.x < 0)
        {
            angle = -angle;
        }

        camerarig.Rotate(0, -angle + 25, 0);
    }

    public void Remove()
    {
        if (!bg)
            return;

        Destroy(IceEngine.ScreenManager.Instance.GetComponent<BackgroundVR>());
        Destroy(bg);
    }
}
