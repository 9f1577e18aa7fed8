/*
 * Records reminder times in a list held by a lazily created singleton, and logs each change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Re-engagement reminders: setGameNotification(3, 7, 14) schedules one after each number of days.
/// </summary>
public class CALVILIO_AndroidLocalNotificationManager
{
    static CALVILIO_AndroidLocalNotificationManager pInstance;

    public readonly List<DateTime> listScheduled = new List<DateTime>();

    public static CALVILIO_AndroidLocalNotificationManager getInstance()
    {
        if (pInstance == null)
        {
            pInstance = new CALVILIO_AndroidLocalNotificationManager();
        }
        return pInstance;
    }

    public void cancelAllNotification()
    {
        listScheduled.Clear();
        Debug.Log("[Notification] all cancelled");
    }

    public void setGameNotification(int nDays1, int nDays2, int nDays3)
    {
        // Clearing first makes a repeat call replace the reminders. setGameNotification(3, 7, 14)
        // leaves exactly three dates, 3, 7 and 14 days from now, and equal day counts give
        // duplicate dates.
        cancelAllNotification();
        foreach (int nDays in new[] { nDays1, nDays2, nDays3 })
        {
            listScheduled.Add(DateTime.Now.AddDays(nDays));
            Debug.Log("[Notification] reminder in " + nDays + " days");
        }
    }
}
