/*
 * Turns the per-language text asset into four shop lists, indexed the same way as strTabNames.
 * Each line becomes one item: fixed fields, grants parsed from a '+'-joined field, and then
 * Amount/Description pairs that become upgrade steps.
 */
using System.Collections.Generic;
using UnityEngine;

/* One row of the shop (Store, Deals, Boost or Free tab), loaded per language from Resources/PurchaseItems_<language> */
public class CALVILIO_PurchaseItemsData
{
    public string ProductID_GooglePlayStore;
    public string DefaultPrice;
    public string ProductTitle;
    public string ProductDescription;
    public int nCoins, nKeys, nLives;       // What a bought item credits.
    public bool bRemoveAds;
    public int nCurUpgradeState;            // Boost only: 0..5, 5 = maxed.
    public List<CALVILIO_UpgradeData> pCALVILIO_UpgradeData = new List<CALVILIO_UpgradeData>();

    /// <summary>
    /// The order of these names sets the index of each list that LoadFromFile returns.
    /// </summary>
    static readonly string[] strTabNames = { "Store", "Deals", "Boost", "Free" };

    /* Lines "Tab|ProductID|DefaultPrice|Title|Description|Grant[|Amount|Description]...", Grant like "c5000+k10+l5" or "ads";
       returns the lists Store, Deals, Boost, Free in file order */
    public static List<CALVILIO_PurchaseItemsData>[] LoadFromFile(int languageIdx)
    {
        List<CALVILIO_PurchaseItemsData>[] pLists = new List<CALVILIO_PurchaseItemsData>[strTabNames.Length];
        for (int i = 0; i < pLists.Length; i++)
            pLists[i] = new List<CALVILIO_PurchaseItemsData>();

        TextAsset pAsset = Resources.Load<TextAsset>("PurchaseItems_" + CALVILIO_Constants.getLanguageName(languageIdx));
        foreach (string strLine in pAsset.text.Split('\n'))
        {
            string[] strFields = strLine.TrimEnd('\r').Split('|');
            int nTab = System.Array.IndexOf(strTabNames, strFields[0]);
            // Blank lines, unknown tab names and lines with fewer than six fields are skipped
            // without notice.
            if (nTab < 0 || strFields.Length < 6)
                continue;

            CALVILIO_PurchaseItemsData pItem = new CALVILIO_PurchaseItemsData();
            pItem.ProductID_GooglePlayStore = strFields[1];
            pItem.DefaultPrice = strFields[2];
            pItem.ProductTitle = strFields[3];
            pItem.ProductDescription = strFields[4];
            // For example, "c5000+k10" gives nCoins 5000 and nKeys 10. A grant with an unknown
            // letter or just one character is ignored, and if a letter repeats, the last value
            // wins.
            foreach (string strGrant in strFields[5].Split('+'))
            {
                if (strGrant == "ads")
                    pItem.bRemoveAds = true;
                else if (strGrant.Length > 1)
                {
                    // If the amount is not an integer, int.Parse throws and the whole load fails.
                    int nAmount = int.Parse(strGrant.Substring(1));
                    if (strGrant[0] == 'c') pItem.nCoins = nAmount;
                    else if (strGrant[0] == 'k') pItem.nKeys = nAmount;
                    else if (strGrant[0] == 'l') pItem.nLives = nAmount;
                }
            }
            // Fields are taken in pairs from index six, so "…|1,000|Speed +1|2,000|Speed +2" gives
            // two steps, and a leftover odd field is dropped.
            for (int i = 6; i + 1 < strFields.Length; i += 2)
            {
                CALVILIO_UpgradeData pStep = new CALVILIO_UpgradeData();
                pStep.Amount = strFields[i];
                pStep.Description = strFields[i + 1];
                pItem.pCALVILIO_UpgradeData.Add(pStep);
            }
            pLists[nTab].Add(pItem);
        }
        return pLists;
    }
}
