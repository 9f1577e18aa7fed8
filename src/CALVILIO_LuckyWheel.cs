using UnityEngine;
using UnityEngine.SceneManagement;

/* The lucky-wheel screen: shown and hidden through its root object "LuckyWheelCanvas" */
public static class CALVILIO_LuckyWheel
{
    public static bool cameFromShop;            // The wheel was opened from the shop's free tab.

    public static void setLuckyWheelActive(bool bActive)
    {
        foreach (GameObject pRoot in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            if (pRoot.name == "LuckyWheelCanvas")
                pRoot.SetActive(bActive);
        }
    }
}
