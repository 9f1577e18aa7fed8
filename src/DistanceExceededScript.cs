/*
 * Shows a timed alert with CALVILIO_GameView.sAlertText. Two seconds after enabling, it plays a
 * disappear animation; one second later it clears the alert flags and hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Distance/Out Of Energy Exceeded Alert
/// </summary>
public class DistanceExceededScript : MonoBehaviour {

    Text contentTxt;

    // Use this for initialization
    void Awake () 
    {  
        contentTxt = transform.Find("ParentObj").GetComponentInChildren<Text>();
        
	}
	
	void OnEnable () 
    {
        Invoke("closeAlert",2f);
        contentTxt.text = CALVILIO_GameView.sAlertText;
	}

    void closeAlert()
    {
        Invoke("closeAlertAfterTime",1);        
        transform.Find("ParentObj").GetComponent<Animation>().Play("AlertDisappearToRight");
    }

    void closeAlertAfterTime()
    {        
        CALVILIO_GameView.bOutOfEnergyTextAlert = false;
        CALVILIO_AnimStatesCntrler.nGameOverAnimFinshd = 1;
        if(CALVILIO_GameView.pHero.PlayerObj.nEnergyMeter <= 0)
        {
        CALVILIO_GameView.pHero.bMissionManualEnding=false;          
        }
        this.gameObject.SetActive(false);
        
    }
    void OnDisable()
    {
        // Cancelling pending Invoke calls stops an early-disabled alert from closing itself, or
        // changing game flags, later.
        CancelInvoke();
    }
}
