/*
 * Schedules the device's local notification that a building is done: the text is the localized key,
 * shown after the given seconds.
 */
using System;
using Unity.Notifications.Android;

public static class ManagerNotify
{
    public const string ChannelId = "ManagerNotify.Build";

    public static void BuildPostNotifiaction(float seconds, string key)
    {
        AndroidNotification notification = new AndroidNotification();
        notification.Title = Localizator.GetTextValue("Startscreen.Logo");
        notification.Text = Localizator.GetTextValue(key);
        notification.FireTime = DateTime.Now.AddSeconds(seconds);
        AndroidNotificationCenter.SendNotification(notification, ChannelId);
    }
}
