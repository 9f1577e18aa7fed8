/*
 * Keeps one lazily created instance over Unity's PlayerPrefs. Keys that are missing give the
 * caller's default, and each _Set writes to disk before it returns.
 */
using System;
using System.Globalization;
using UnityEngine;

/* Typed access to PlayerPrefs: int, float and string as such, bool as 0/1, other types as invariant text. Every set is saved at once. */
public class CALVILIO_Preference
{
    static CALVILIO_Preference pInstance;

    public static CALVILIO_Preference getInstance()
    {
        if (pInstance == null)
            pInstance = new CALVILIO_Preference();
        return pInstance;
    }

    public bool _isKey_AlreadyPresent(string strKey)
    {
        return PlayerPrefs.HasKey(strKey);
    }

    /// <summary>
    /// For types other than int, float, bool and string, the stored text is parsed with the
    /// invariant culture; for example, _Set&lt;double&gt;(k, 1.5) stores "1.5" and
    /// _Get&lt;double&gt;(k) reads back 1.5.
    /// </summary>
    public T _Get<T>(string strKey, T defaultValue = default(T))
    {
        if (!PlayerPrefs.HasKey(strKey))
            return defaultValue;

        object pValue;
        if (typeof(T) == typeof(int))
            pValue = PlayerPrefs.GetInt(strKey);
        else if (typeof(T) == typeof(float))
            pValue = PlayerPrefs.GetFloat(strKey);
        else if (typeof(T) == typeof(bool))
            pValue = PlayerPrefs.GetInt(strKey) != 0;
        else if (typeof(T) == typeof(string))
            pValue = PlayerPrefs.GetString(strKey);
        else
            pValue = Convert.ChangeType(PlayerPrefs.GetString(strKey), typeof(T), CultureInfo.InvariantCulture);
        return (T)pValue;
    }

    public void _Set<T>(string strKey, T value)
    {
        // Boxing the value lets the `is` checks choose the storage kind; a null value reaches
        // Convert.ToString, which gives an empty string.
        object pValue = value;
        if (pValue is int)
            PlayerPrefs.SetInt(strKey, (int)pValue);
        else if (pValue is float)
            PlayerPrefs.SetFloat(strKey, (float)pValue);
        else if (pValue is bool)
            PlayerPrefs.SetInt(strKey, (bool)pValue ? 1 : 0);
        else
            PlayerPrefs.SetString(strKey, Convert.ToString(pValue, CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
    }

    public void _SaveAll()
    {
        PlayerPrefs.Save();
    }
}
