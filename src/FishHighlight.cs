using UnityEngine;

//A caught fish on the ice, which the right controller can grab
public class FishHighlight : HighlightObject
{
    private Rigidbody Body {
        get { return GetComponent<Rigidbody>(); }
    }

    public float drag {
        get { return Body.drag; }
        set { Body.drag = value; }
    }

    public Vector3 velocity {
        get { return Body.velocity; }
        set { Body.velocity = value; }
    }

    public void MovePosition(Vector3 position) {
        Body.MovePosition(position);
    }
}
