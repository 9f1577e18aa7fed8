/*
 * Lists the four shop screen tabs, numbered zero to three in declaration order.
 */
using UnityEngine;
using UnityEngine.UI;

public enum ShopScreenTab
{
    STORETAB,
    COMBOTAB,
    BOOSTTAB,
    FREETAB
}
