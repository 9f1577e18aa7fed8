using System.Collections.Generic;

/* Looks up language texts by key in the same language file that CALVILIO_Constants loads */
public class CALVILIO_Translator
{
    Dictionary<string, string> pTexts;

    public CALVILIO_Translator(int languageIdx)
    {
        pTexts = CALVILIO_Constants.loadLanguageTexts(languageIdx);
    }

    /* The text for the key, or the key itself when the language has none */
    public string getString(string strKey)
    {
        string strText;
        return pTexts.TryGetValue(strKey, out strText) ? strText : strKey;
    }
}
