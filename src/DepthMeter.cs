using UnityEngine;
using UnityEngine.UI;

//Shows the jig's depth and the depth indicator's
public class DepthMeter : MonoBehaviour
{
    [SerializeField]
    private PlayerFishingLogic player;
    [SerializeField]
    private Text text;

    private void Update() {
        Show(player.JigDepth);
    }

    //The jig is back at the surface
    public void PullUp() {
        Show(0);
    }

    private void Show(float jigDepth) {
        text.text = string.Format("Jig {0:0.00} m, indicator {1:0.00} m", jigDepth, player.HookDepth);
    }
}
