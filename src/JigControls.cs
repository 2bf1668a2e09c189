using UnityEngine;

//The jig controls, shown while the jig is down
public class JigControls : MonoBehaviour
{
    [SerializeField]
    private PlayerFishingLogic player;
    [SerializeField]
    private GameObject controls;

    public void PutDown() {
        controls.SetActive(true);
    }

    private void Update() {
        if (player.MyRodState == PlayerFishingLogic.RodState.Up)
            controls.SetActive(false);
    }
}
