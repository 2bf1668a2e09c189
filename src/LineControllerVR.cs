using UnityEngine;
using System.Collections;

//The fishing line: busy while it runs out to the jig's depth
public class LineControllerVR : MonoBehaviour
{
    public bool isBusy;

    public void PutDown(PlayerFishingLogic player) {
        isBusy = true;
        StartCoroutine(RunOut(player));
    }

    private IEnumerator RunOut(PlayerFishingLogic player) {
        //The rod goes down right after this call
        do
            yield return null;
        while (player.MyRodState == PlayerFishingLogic.RodState.Down && player.JigDepth < player.HookDepth);
        isBusy = false;
    }
}
