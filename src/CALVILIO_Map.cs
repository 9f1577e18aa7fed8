using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/* The mission map: which levels are unlocked, their stars (saved per level) and the level buttons on the map screen */
public class CALVILIO_Map
{
    public List<Vector3> listVectorPos = new List<Vector3>();      // World position of each level node, by level index.
    List<GameObject> listMapButtons = new List<GameObject>();

    public CALVILIO_Map()
    {
        fillPositions();
    }

    /* The level nodes zigzag up the map, 3 units apart */
    void fillPositions()
    {
        listVectorPos.Clear();
        for (int i = 0; i < CALVILIO_MissionData.Count; i++)
            listVectorPos.Add(new Vector3(i % 2 == 0 ? -1.5f : 1.5f, i * 3f, 0f));
    }

    /* Stars of a level: -1 = unlocked without stars, -2 = locked (level 0 is always unlocked) */
    public int getLevelStars(int nLevelIndex)
    {
        return CALVILIO_Preference.getInstance()._Get<int>(CALVILIO_Constants.playerPref_LevelStar + nLevelIndex, nLevelIndex == 0 ? -1 : -2);
    }

    /* Number of unlocked levels (levels unlock in order) */
    public int getUnlockedLevel()
    {
        int nCount = 1;
        while (nCount < CALVILIO_MissionData.Count && getLevelStars(nCount) > -2)
            nCount++;
        return nCount;
    }

    /* Unlocks the level and keeps its best star count; -1 unlocks it without stars */
    public void insertLevelStarData(int nLevelIndex, int nStars)
    {
        if (nStars > getLevelStars(nLevelIndex))
            CALVILIO_Preference.getInstance()._Set<int>(CALVILIO_Constants.playerPref_LevelStar + nLevelIndex, nStars);
    }

    /* One button per unlocked level under MapScreenCanvas/MapButtons, named by its level index; a tap starts that mission */
    public void showMapButtons()
    {
        destroyMapBtnObjs();
        fillPositions();
        Transform pParent = CALVILIO_GameView.MapScreenCanvas.transform.Find("MapButtons");
        int nUnlocked = getUnlockedLevel();
        for (int i = 0; i < nUnlocked; i++)
        {
            int nLevelIndex = i;
            GameObject pButton = new GameObject(i.ToString());
            pButton.transform.SetParent(pParent);
            pButton.AddComponent<Image>().sprite = Resources.Load<Sprite>("MapLevelButton");
            pButton.AddComponent<Button>().onClick.AddListener(() => CALVILIO_GameView.mission_ButtonEvents(nLevelIndex));
            pButton.transform.position = listVectorPos[i];

            GameObject pLevelNo = new GameObject("LevelNo");
            pLevelNo.transform.SetParent(pButton.transform);
            pLevelNo.AddComponent<Text>().text = (i + 1).ToString();

            int nStars = Mathf.Clamp(getLevelStars(i), 0, 3);
            GameObject pStars = new GameObject("Stars");
            pStars.transform.SetParent(pButton.transform);
            pStars.AddComponent<Text>().text = new string('★', nStars) + new string('☆', 3 - nStars);

            listMapButtons.Add(pButton);
        }
    }

    public void destroyMapBtnObjs()
    {
        foreach (GameObject pButton in listMapButtons)
            Object.Destroy(pButton);
        listMapButtons.Clear();
    }
}
