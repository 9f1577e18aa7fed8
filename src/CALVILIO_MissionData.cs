using System.Collections.Generic;
using UnityEngine;

/* One mission of the map, loaded from Resources/Missions (one mission a line, 0-based index = line order).
   Types: 0 single collection, 1 challenge (jump/slide/ball/bottle), 2 catch the robber, 3 find the word, 4 bring back, 5 multiple collection. */
public class CALVILIO_MissionData
{
    public int nMissionType;
    public int nLevelStarCount = -1;            // Stars already earned; -1 = none yet (filled by the hero).
    public int nRetryCount;                     // Failures so far (filled by the hero).
    public string WordTobeFind = "";
    public int nNumOfMultipleCollection;
    public int[,] nMultipleCollectionDatas = new int[3, 3];    // Per row: item sprite index, collected so far, amount.
    public int nTargetCount;
    public int nCollectionInnerItemType;        // Index into the briefing's collection sprites.
    public int nChallengesInnerItemType;        // 0 ball, 1 bottle, 2 jump, 3 slide.
    public int nBringBackItemInnerType;         // Index into the hero's CanvasBringBack sprites.
    public string sMissionInfo;                 // Goal sentence of the briefing.
    public string sTextureName;                 // Briefing picture; "Null" for the chase and word panels.

    static List<string[]> pMissionLines;

    public static int Count
    {
        get { return getLines().Count; }
    }

    static List<string[]> getLines()
    {
        if (pMissionLines == null)
        {
            pMissionLines = new List<string[]>();
            foreach (string strLine in Resources.Load<TextAsset>("Missions").text.Split('\n'))
            {
                string[] strFields = strLine.TrimEnd('\r').Split('|');
                if (strFields.Length >= 9 && !strLine.StartsWith("#"))
                    pMissionLines.Add(strFields);
            }
        }
        return pMissionLines;
    }

    /* Line "Type|Texture|Target|CollectionItem|ChallengeItem|BringBackItem|Word|Multi|Goal", Multi like "0,0,50;1,0,10" */
    public static CALVILIO_MissionData Load(int missionIndex)
    {
        if (missionIndex < 0 || missionIndex >= Count)
            return null;

        string[] strFields = getLines()[missionIndex];
        CALVILIO_MissionData pData = new CALVILIO_MissionData();
        pData.nMissionType = int.Parse(strFields[0]);
        pData.sTextureName = strFields[1];
        pData.nTargetCount = int.Parse(strFields[2]);
        pData.nCollectionInnerItemType = int.Parse(strFields[3]);
        pData.nChallengesInnerItemType = int.Parse(strFields[4]);
        pData.nBringBackItemInnerType = int.Parse(strFields[5]);
        pData.WordTobeFind = strFields[6];
        if (strFields[7].Length > 0)
        {
            string[] strRows = strFields[7].Split(';');
            pData.nNumOfMultipleCollection = strRows.Length;
            for (int r = 0; r < strRows.Length; r++)
            {
                string[] strCols = strRows[r].Split(',');
                for (int c = 0; c < 3; c++)
                    pData.nMultipleCollectionDatas[r, c] = int.Parse(strCols[c]);
            }
        }
        pData.sMissionInfo = strFields[8];
        return pData;
    }
}
