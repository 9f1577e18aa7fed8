using System.Collections.Generic;
using UnityEngine;

/* One daily challenge, loaded from Resources/DailyChallenges; each day plays one set of the file, the sets in turn */
public class CALVILIO_DailyChallenge
{
    public string sDescription;
    public int nDay;                // Day of the rotation (1..number of sets), shown as "Day N".
    public bool bFinished;
    public bool bClaimed;
    public int nRewardType;         // 0 coins, 1 lives, 2 lucky-wheel spins.
    public int nRewardCount;
    public int nMissionIndex;       // The mission (CALVILIO_MissionData.Load) that is played for this challenge.

    /* Lines "Set|MissionIndex|RewardType|RewardCount|Description"; dayNumber counts days from a fixed date */
    public static List<CALVILIO_DailyChallenge> LoadForDay(int dayNumber)
    {
        List<string[]> pLines = new List<string[]>();
        int nSetCount = 0;
        foreach (string strLine in Resources.Load<TextAsset>("DailyChallenges").text.Split('\n'))
        {
            string[] strFields = strLine.TrimEnd('\r').Split('|');
            if (strFields.Length < 5 || strLine.StartsWith("#"))
                continue;
            pLines.Add(strFields);
            nSetCount = Mathf.Max(nSetCount, int.Parse(strFields[0]) + 1);
        }

        int nSet = ((dayNumber % nSetCount) + nSetCount) % nSetCount;
        List<CALVILIO_DailyChallenge> pList = new List<CALVILIO_DailyChallenge>();
        foreach (string[] strFields in pLines)
        {
            if (int.Parse(strFields[0]) != nSet)
                continue;
            CALVILIO_DailyChallenge pChallenge = new CALVILIO_DailyChallenge();
            pChallenge.nDay = nSet + 1;
            pChallenge.nMissionIndex = int.Parse(strFields[1]);
            pChallenge.nRewardType = int.Parse(strFields[2]);
            pChallenge.nRewardCount = int.Parse(strFields[3]);
            pChallenge.sDescription = strFields[4];
            pList.Add(pChallenge);
        }
        return pList;
    }
}
