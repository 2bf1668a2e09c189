/*
 * Turns a UI button into a launcher for one preset competition and staggers its slide-in. Start
 * builds the competition from inspector fields; clicking makes it current, activates its map and
 * swaps scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Cosmos;
using System.Collections;
using IceEngine;

public class DemoCompetitionButton : MonoBehaviour
{
    [SerializeField, Header("CompetitionSettings")] private string map;
    [SerializeField] private int time = 0;
    [SerializeField] private TimeOfDay timeOfDay;
    [SerializeField] private CompetitionType competitionType;
    [SerializeField] private Season season;

    [SerializeField, Space(15)] private Button button;

    private void Start()
    {
        var myComp = new Competition(map, timeOfDay, competitionType,season, time, false);
        button.onClick.AddListener(() =>
        {
            Game.CurrentCompetition = myComp;
            Configure.Instance.ActiveLevel = map;
            LoadingScene.Load();
            ScreenManager.Instance.ReplaceScene(Configure.Instance.ActiveLevel);
        });

        var transitionAnimator = GetComponent<Animator>();
        // Normalized time 1 on layer 0 snaps to the end of the hide animation, so the button
        // starts hidden.
        transitionAnimator.Play("HideToLeft",0,1);
        StartCoroutine(Wait(transitionAnimator,transform.GetSiblingIndex()));
    }

    private IEnumerator Wait(Animator transitionAnimator, int siblingIndex)
    {
        WaitForSeconds wait = new WaitForSeconds(0.05f);
        // Loops siblingIndex + 1 times: index 2 waits 3 × 0.05 = 0.15 s, so later siblings appear
        // later.
        while (siblingIndex >= 0)
        {
            siblingIndex--;
            yield return wait;
        }
        transitionAnimator.Play("ShowFromLeft");
    }
}
