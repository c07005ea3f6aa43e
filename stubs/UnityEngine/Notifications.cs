// Stand-in for the device's local notification service (Unity.Notifications.Android): a notification
// sent is only recorded; no device shows it.
using System;
using System.Collections.Generic;

namespace Unity.Notifications.Android
{
    public struct AndroidNotification
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public DateTime FireTime { get; set; }
    }

    public static class AndroidNotificationCenter
    {
        /// <summary>Stand-in only: the notifications sent, in order, with their channel.</summary>
        public static readonly List<(AndroidNotification notification, string channel)> Sent = new List<(AndroidNotification, string)>();
        public static int SendNotification(AndroidNotification notification, string channelId)
        {
            Sent.Add((notification, channelId));
            return Sent.Count;
        }
    }
}
