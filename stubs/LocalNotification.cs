// Stand-in for the Android local-notification plug-in: nothing is scheduled; the request prints.
using UnityEngine;

namespace LocalNotification
{
	public class LocalNotification
	{
		public enum NotificationExecuteMode
		{
			ExactAndAllowWhileIdle,
		}

		public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound, bool vibrate, bool lights, string bigIcon, NotificationExecuteMode executeMode)
		{
			Debug.Log("[notification] " + id + " in " + delay + " s: " + title + ": " + message);
		}
	}
}
