/*
 * Hides this alert object, playing a tap sound when its close button calls AchievementCloseBtn, or
 * silently when Escape is released.
 */
using UnityEngine;

public class AchievementAlertScript : MonoBehaviour {

    // Update is called once per frame
    void Update () {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            AchievementCloseBtn(false);
        }
    }

    public void AchievementCloseBtn(bool sound = true)
    {
        if (sound == true)
        {
            CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        }

        gameObject.SetActive(false);
    }



}
