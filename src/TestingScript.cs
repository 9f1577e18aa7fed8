/*
 * Debug panel: shows the game's fps and speed values every frame, and offers buttons to force a
 * level end or to clear data and quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TestingScript : MonoBehaviour
{
	private Text fps;

     void Awake()
     {


		fps = transform.Find("FpsText").GetComponent<Text>();
     }

	public void LevelUp()
	{
		if(CALVILIO_GameView.pHero.nGameMode == (int)GameType.GAME_MISSION)
		{
			CALVILIO_GameView.pHero.setData_MissionCompleted ();
		}
		else
		{
			// Outside mission mode, sets the energy meter and plays the game-over hit on animator
			// layer 1.
			CALVILIO_GameView.pHero.PlayerObj.nEnergyMeter = 0.52f;
			
			CALVILIO_AnimStatesCntrler.HeroAnimator.Play("GameOverHit", 1);
		}
	}

	public void ClearData()
	{
		CALVILIO_GameView gameViewObj = GameObject.FindGameObjectWithTag("Player").GetComponent<CALVILIO_GameView>();
		gameViewObj.clearData ();
		// Quits right after clearing data.
		Application.Quit ();
	}

	void Update()
	{
		fps.text = CALVILIO_GameView.pFps + CALVILIO_GameView.pSpdParams;
	
    }

}
