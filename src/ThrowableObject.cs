using UnityEngine;

public class ThrowableObject : MonoBehaviour
{
    private GameObject pointer;

    //Follows the hand, keeping where it was grabbed, with the pointer hidden
    public void StartDrag(Transform hand, Vector3 point, GameObject pointer) {
        this.pointer = pointer;
        pointer.SetActive(false);
        transform.SetParent(hand, true);
    }

    //Let go: the pointer shows again and the object is gone
    public void StopDrag() {
        pointer.SetActive(true);
        Destroy(gameObject);
    }
}
