/*
 * Static entry points for registering for push notifications and scheduling local notifications.
 */
using UnityEngine;

public class RW_Notifications
{

    public static void RegisterForPushNotifications()
    {
    }
    
    public static void ScheduleLocalNotifications()
    {
    }
}
