/*
 * Runs the shop screen: it turns the VRTK raycaster on and off with activation, shows the optional
 * starting equipment panel on Start, and on exit saves data and then pops this scene.
 */
using UnityEngine;
using UnityEngine.VR.Utilities;
using UnityEngine.UI;
using IceEngine;

public class ShopScene : GameScreen
{
    public EquipmentPanel openAtStart;

    public override void OnActivate()
    {
        base.OnActivate();
        this.SetVRTKRaycaster(true);
    }

    public override void OnDeactivate()
    {
        base.OnDeactivate();
        this.SetVRTKRaycaster(false);
    }

	public override void Start ()
	{
		base.Start ();

        if (openAtStart != null)
        {
            openAtStart.Display(0.0f);
        }
	}

    public void AddMoney()
    {
    }

    public void OnExit()
    {
        // The save runs before the pop, while this scene is still the current one.
        DataManager.Instance.Save();

        ScreenManager.Instance.PopScene();
	}
}
