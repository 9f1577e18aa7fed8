/*
 * Shows one tutorial gesture hint at a time. Awake caches five child hint objects and a caption
 * label in static fields. The static enableHandTap then turns on the chosen hint, turns off the
 * other four, sets the matching caption and shows the tutorial canvas. Because the fields are
 * static, Awake must have run on an instance before enableHandTap is called, and a later
 * instance's Awake replaces the cached references.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class TutorialHandTapScript : MonoBehaviour
{
    private static GameObject LeftObj, RightObj, JumpObj, SlideObj, TapObj;
    private static Text AnimText;

    public enum TutorialHandTapType
    {
        Left,
        Right,
        Jump,
        Slide,
        Tap
    }

    private void Awake()
    {
        // Each lookup needs a direct child with this exact name; if it is absent, Find returns
        // null and reading gameObject throws here.
        LeftObj = transform.Find("Left").gameObject;
        RightObj = transform.Find("Right").gameObject;
        JumpObj = transform.Find("Jump").gameObject;
        SlideObj = transform.Find("Slide").gameObject;
        TapObj = transform.Find("Tap").gameObject;

        AnimText = transform.Find("AnimText").GetComponent<Text>();
    }

    /// <summary>
    /// Takes the int value of a TutorialHandTapType, so 2 selects Jump. Any other value matches no
    /// case: the hints and caption keep their current state, but the canvas is still shown.
    /// </summary>
    public static void enableHandTap(int handTapType)
    {
        switch (handTapType)
        {
            case (int)TutorialHandTapType.Left:
                AnimText.text = CALVILIO_Constants.SwipeLeft;
                LeftObj.SetActive(true);
                RightObj.SetActive(false);
                JumpObj.SetActive(false);
                SlideObj.SetActive(false);
                TapObj.SetActive(false);
                break;
            case (int)TutorialHandTapType.Right:
                AnimText.text = CALVILIO_Constants.SwipeRight;
                LeftObj.SetActive(false);
                RightObj.SetActive(true);
                JumpObj.SetActive(false);
                SlideObj.SetActive(false);
                TapObj.SetActive(false);
                break;
            case (int)TutorialHandTapType.Jump:
                AnimText.text = CALVILIO_Constants.SwipeUp;
                LeftObj.SetActive(false);
                RightObj.SetActive(false);
                JumpObj.SetActive(true);
                SlideObj.SetActive(false);
                TapObj.SetActive(false);
                break;
            case (int)TutorialHandTapType.Slide:
                AnimText.text = CALVILIO_Constants.SwipeDown;
                LeftObj.SetActive(false);
                RightObj.SetActive(false);
                JumpObj.SetActive(false);
                SlideObj.SetActive(true);
                TapObj.SetActive(false);
                break;
            case (int)TutorialHandTapType.Tap:
                AnimText.text = CALVILIO_Constants.DemoTap;
                LeftObj.SetActive(false);
                RightObj.SetActive(false);
                JumpObj.SetActive(false);
                SlideObj.SetActive(false);
                TapObj.SetActive(true);
                break;
        }

        CALVILIO_GameView.TutorialHandTapCanvas.SetActive(true);
    }
}
