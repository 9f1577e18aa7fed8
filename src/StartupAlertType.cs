/*
 * Lists startup alert kinds; None is zero and the others count up from one.
 */
using UnityEngine;
using UnityEngine.UI;

public enum StartupAlertType
{
    None = 0,
    CoinPack,
    KeyPack,
    LifePack,
    ComboPack,
    FConnect,
    GDPR,
    FInvite
}
