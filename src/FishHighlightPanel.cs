using UnityEngine;

//The caught fish panel
public class FishHighlightPanel : MonoBehaviour
{
}
