/*
 * Runs the tap-to-continue panel. Each time the panel is enabled, its label is filled from
 * CALVILIO_Constants.Tap. A tap plays a sound, hides the panel, switches the game view to screen
 * mode 20 and raises the hero's bLevelUpButtonPressed flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ChaseTapToContinue : MonoBehaviour
{
    Text TapToContinue;

    // Use this for initialization
    void Awake()
    {
		TapToContinue = transform.Find("TapToContinue").GetComponent<Text>();
    }

    void OnEnable(){
		TapToContinue.text = CALVILIO_Constants.Tap;
    }

	public void HS_TapToContinue()
	{
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1);
        gameObject.SetActive(false);
        CALVILIO_GameView.setScreenMode(20);

        CALVILIO_GameView.pHero.bLevelUpButtonPressed = true;
    }

}
