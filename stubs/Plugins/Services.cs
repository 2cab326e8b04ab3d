// Stand-ins for the phone's share sheet (SocialConnector), local notifications (Notification)
// and the analytics service (GoogleAnalytics): each prints what it is asked.
using System.Collections.Generic;
using UnityEngine;

public static class SocialConnector
{
    public static void Share(string text, string url, string imagePath)
    {
        Engine.Print("share", text + " " + url + " " + imagePath);
    }
}

public static class Notification
{
    /// <summary>The pending notifications: id, seconds from now, message.</summary>
    public static List<(int id, double seconds, string message)> registered = new List<(int, double, string)>();

    public static void ResetAllLocalNotifications() { registered.Clear(); }

    public static void RegisterLocalNotification(int id, double seconds, string message)
    {
        registered.Add((id, seconds, message));
        Engine.Print("notification", id + " in " + seconds + "s: " + message);
    }
}

public static class GoogleAnalytics
{
    public static void Send(string path) { Engine.Print("analytics", path); }
}
