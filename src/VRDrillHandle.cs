/*
 * Turns this mesh into a drill handle that a VR controller can grab for manual drilling. It
 * destroys itself outside VR, and it hides itself when manual drilling is off. When enabled, it
 * blinks until a controller's collider enters it. A holding coroutine then keeps the grab while
 * the controller stays in range and writes the grab state into the shared FishingScene. Letting go
 * resets that state and starts the blink again. Once the scene reports the hole drilled, both
 * blinking and holding end.
 */
using UnityEngine;
using System.Collections;

public class VRDrillHandle : MonoBehaviour
{

	[SerializeField]private FishingScene scene;
	[SerializeField]private int handleNumber;
	[SerializeField]private GameObject rotationArrow;

	private MeshRenderer meshRenderer;
	private Material myMat;
	private Animation blinkAnim;
	private bool shouldBlink;
	private Coroutine blinking;
	private Vector3 prevPos = Vector3.zero;
	private Coroutine holding;
	[HideInInspector]
	public Transform controllerTouchingMe;
	[SerializeField]
	private VRDrillHandle otherHandle;
	private float distanceFromOtherHandle;
	void Awake ()
	{
		if(!Configure.Instance.VR)
		{
			if(rotationArrow)
				rotationArrow.SetActive(false);

			Destroy(gameObject);
			return;
		}
		meshRenderer = GetComponent<MeshRenderer>();
		blinkAnim = GetComponent<Animation>();
		// Gives this renderer its own material instance instead of the shared asset.
		myMat = Instantiate(meshRenderer.sharedMaterial);
		meshRenderer.material = myMat;
	}

	void Start()
	{
		gameObject.layer = LayerMask.NameToLayer("VRDrillHandle");
	}

	void OnEnable()
	{
		if(!Configure.Instance.ManualDrilling || !Configure.Instance.VR)
		{
			if(rotationArrow)
				rotationArrow.SetActive(false);

			if(meshRenderer)
				meshRenderer.enabled = false;
			return;
		}
		// Clears the grab state the scene reads, so no stale hold carries over into a new enable.
		scene.handle1 = false;
		scene.lowerHandleRotation = 0;
		scene.lowerHandleTarget = Vector3.zero;
		PlayBlink();
	}

	private void PlayBlink()
	{
		controllerTouchingMe = null;
		if(holding!=null)
			StopCoroutine(holding);
		holding = null;
		if(rotationArrow)
			rotationArrow.SetActive(true);
		meshRenderer.enabled = true;
		blinkAnim.Play();
		if(blinking!=null)
			StopCoroutine(blinking);
		blinking = StartCoroutine(BlinkCoroutine());
	}

	/// <summary>
	/// Checks every frame until the scene reports the hole drilled, then hides the arrow and stops
	/// the blink.
	/// </summary>
	private IEnumerator BlinkCoroutine()
	{
		shouldBlink = true;
		while(shouldBlink)
		{
			if(scene.HoleDrilled)
			{
				shouldBlink = false;
				if(rotationArrow)
					rotationArrow.SetActive(false);
			}
			yield return null;
		}
		StopBlink();
	}

	void OnTriggerEnter(Collider other)
	{
		// Only one controller holds a handle at a time, and a controller already holding the other
		// handle can't grab this one too.
		if(controllerTouchingMe!=null)
			return;
		Transform controller = other.transform;
		if( otherHandle.controllerTouchingMe == controller )
			return;
		if(holding==null)
		{
			holding = StartCoroutine(HoldingHandle(controller));
			meshRenderer.enabled = false;
			StopBlink();
		}
		shouldBlink = false;
	}

	private void StopBlink()
	{
		shouldBlink = false;
		meshRenderer.enabled = false;
		blinkAnim.Stop();
	}
	private IEnumerator HoldingHandle(Transform other)
	{
		
		// Grab range scales with the handle spacing measured at grab time. With handles 0.4 apart,
		// handle 1 keeps its hold within 0.36 and any other number within 0.2.
		distanceFromOtherHandle = Vector3.Distance(transform.position, otherHandle.transform.position);
		controllerTouchingMe = other;
		prevPos = controllerTouchingMe.position;
		float distanceLimit = 0;
		if(handleNumber == 1)
		{
			distanceLimit = distanceFromOtherHandle*0.9f;
			scene.handle1 = true;
		}
		else
		{
			distanceLimit = distanceFromOtherHandle * 0.5f;
		}

		
		while(GetHoldDistanceOk(handleNumber,distanceLimit))
		{
			if(scene.HoleDrilled)
			{
				StopBlink();
				if(rotationArrow)
					rotationArrow.SetActive(false);

				yield break;
			}
			// Handle 2 reports how far the controller moved since the last frame, which the scene
			// receives as lowerHandleRotation.
			if(handleNumber==2)
			{
				if( prevPos != Vector3.zero )
				{
					scene.lowerHandleRotation = Vector3.Distance(controllerTouchingMe.position, prevPos);
					scene.lowerHandleTarget = controllerTouchingMe.position;
				}
				prevPos = controllerTouchingMe.position;
			}
			yield return null;
		}
		// Released: clear this handle's state in the scene and blink again so it can be regrabbed.
		if(handleNumber == 1)
		{
			scene.handle1 = false;
		}
		else if(handleNumber == 2)
		{
			scene.lowerHandleRotation = 0;
		}
		PlayBlink();
		if(rotationArrow)
			rotationArrow.SetActive(true);
	}

	private bool GetHoldDistanceOk(int handleNumber,float distanceLimit)
	{
		if(handleNumber==1)
		{
			return Vector3.Distance(controllerTouchingMe.position, transform.position) < distanceLimit;
		}
		else 
		{
			// Half the vertical gap is added to the controller position, so height counts half.
			// With the handle at y 1 and the controller at y 0.6, diff is 0.2 and the effective
			// vertical gap is 0.2 instead of 0.4.
			float diff = (transform.position.y-controllerTouchingMe.position.y)/2f;
			return Vector3.Distance(controllerTouchingMe.position + Vector3.up*diff, transform.position)< distanceLimit;
		}
	}
}
