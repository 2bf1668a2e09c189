/*
 * Keeps at most one equipment panel open through a shared static slot. Display opens this panel
 * after a delay in seconds, closing whichever panel was open.
 */
using UnityEngine;
using System.Collections;

public class EquipmentPanel : MonoBehaviour
{
    private static EquipmentPanel openPanel;

    public static bool PanelDisplaying {
        get { return openPanel != null; }
    }

    //Closes the open panel and opens the given one; null only closes
    public static void PanelOpen(EquipmentPanel panel)
    {
        if (openPanel != null)
            openPanel.gameObject.SetActive(false);
        openPanel = panel;
        if (panel != null)
            panel.gameObject.SetActive(true);
    }

    public void Display(float delay)
    {
        StartCoroutine(DisplayAfter(delay));
    }

    private IEnumerator DisplayAfter(float delay)
    {
        // The coroutine stops if the object is disabled first, and then the panel never opens.
        yield return new WaitForSeconds(delay);
        PanelOpen(this);
    }
}
