/*
 * Reveals ten AI portraits one after another, each playing its animation, and lays a caught cross
 * over portraits as the shared counter CALVILIO_GameView.nCurBustedBadgeIdx advances. Update tints
 * the portraits and starts portrait 0, then starts each next portrait once the previous animation
 * stops, ending at portrait 9. OnDisable resets the index, flags, images and shared counter, so
 * enabling the object again replays the sequence from the start.
 */
using UnityEngine;
using UnityEngine.UI;

public class AiFacesAnim : MonoBehaviour {

    double timeVal;
    Animation[] AI_FaceAnim;
    Animation[] AI_FaceCaughtAnim;
    bool isPlayed = false;
    int curFaceIdx = 0;
    bool allPlayed = false;
    Image[] Chs_AI_Faces;
    Image[] Chs_AI_FacesCaught;
    // Use this for initialization
    void Awake () {
        timeVal = Time.time;
        AI_FaceAnim = new Animation[10];
        AI_FaceCaughtAnim = new Animation[10];
        Chs_AI_Faces = new Image[10];
        Chs_AI_FacesCaught = new Image[10];
        // Each child AI_0 to AI_9 and CaughtCross_0 to CaughtCross_9 must exist with an Image and
        // an Animation; a missing one makes Find return null and the call on it throw.
        for (int i = 0; i < 10; i++)
        {
            Chs_AI_Faces[i] = transform.Find("AI_" + i).GetComponent<Image>();
            AI_FaceAnim[i] = transform.Find("AI_" + i).GetComponent<Animation>();
            Chs_AI_Faces[i].enabled = false;
            curFaceIdx = 0;
            isPlayed = false;
            allPlayed = false;
            Chs_AI_FacesCaught[i] = transform.Find("CaughtCross_" + i).GetComponent<Image>();
            AI_FaceCaughtAnim[i] = transform.Find("CaughtCross_" + i).GetComponent<Animation>();
            Chs_AI_FacesCaught[i].enabled = false;
        }
    }

    void OnDisable()
    {
        curFaceIdx = 0;
        for (int i = 0; i < 10; i++)
        {
            Chs_AI_Faces[i].enabled = false;
            Chs_AI_FacesCaught[i].enabled = false;
        }
        // The cross counter is shared static state; clearing it here lets the next run count
        // crosses from 0 again.
        CALVILIO_GameView.nCurBustedBadgeIdx = 0;
        allPlayed = false;
        isPlayed = false;
    }
    // Update is called once per frame
    void Update()
    {
        // Nothing advances while the rate-it canvas is active, nor after portrait 9 has started.
        if (allPlayed || CALVILIO_GameView.RateItAlertCanvas.activeInHierarchy)
        {
            return;
        }

        // Portraits up to and including nAIPlayerIndex are white, later ones grey; with
        // nAIPlayerIndex 3, portraits 0 to 3 are white.
        for (int i = 0; i < 10; i++)
        {
            if (i <= CALVILIO_GameView.pHero.nAIPlayerIndex)
            {
                Chs_AI_Faces[i].color = Color.white;
            }
            else
            {
                Chs_AI_Faces[i].color = new Color(0.513f, 0.513f, 0.513f, 1);
            }

        }

        if (!isPlayed)
        {
            if (curFaceIdx == 0)
            {
                Chs_AI_Faces[curFaceIdx].enabled = true;
            }
            // A cross is added while the counter is below nAIPlayerIndex; starting from 0 with
            // nAIPlayerIndex 3, portraits 0, 1 and 2 get crosses.
            if (CALVILIO_GameView.nCurBustedBadgeIdx < CALVILIO_GameView.pHero.nAIPlayerIndex)
            {
                Chs_AI_FacesCaught[curFaceIdx].enabled = true;
                CALVILIO_GameView.nCurBustedBadgeIdx++;
                AI_FaceCaughtAnim[curFaceIdx].Play();
            }
            AI_FaceAnim[curFaceIdx].Play();
        }
        // Moves to the next portrait as soon as the current animation has started; curFaceIdx
        // stops at 9.
        if (AI_FaceAnim[curFaceIdx].isPlaying && curFaceIdx < 9)
        {
            isPlayed = true;
            curFaceIdx++;
        }

        // Shows and starts the current portrait once the previous portrait's animation has
        // stopped.
        if (isPlayed && curFaceIdx > 0 && !AI_FaceAnim[curFaceIdx - 1].isPlaying)
        {
            Chs_AI_Faces[curFaceIdx].enabled = true;
            if (CALVILIO_GameView.nCurBustedBadgeIdx < 10)
            {
                if (CALVILIO_GameView.nCurBustedBadgeIdx < CALVILIO_GameView.pHero.nAIPlayerIndex)
                {
                    Chs_AI_FacesCaught[curFaceIdx].enabled = true;
                    CALVILIO_GameView.nCurBustedBadgeIdx++;
                    AI_FaceCaughtAnim[curFaceIdx].Play();
                }
            }
            // A cross is also shown on this portrait when nine crosses have been counted or the
            // hero's b10thEnemyCaught flag is set.
            if (CALVILIO_GameView.nCurBustedBadgeIdx == 9 || CALVILIO_GameView.pHero.b10thEnemyCaught)
            {
                Chs_AI_FacesCaught[curFaceIdx].enabled = true;
                AI_FaceCaughtAnim[curFaceIdx].Play();
                CALVILIO_GameView.nCurBustedBadgeIdx++;
            }
            
            AI_FaceAnim[curFaceIdx].Play();
            // Starting portrait 9 sets allPlayed, which stops all further work in Update.
            if (curFaceIdx == 9)
            {
                allPlayed = true;
            }
        }
    }
}
