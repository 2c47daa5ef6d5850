/*
 * Local reminders through the platform's notifications. Scheduling a message again replaces the
 * pending reminder with the same text.
 */
using UnityEngine;

public class NotificationManager
{
	private static NotificationManager instance = null;

	public static NotificationManager Instance
	{
		get
		{
			if (instance == null)
				instance = new NotificationManager();
			return instance;
		}
	}

	public void ScheduleOrUpdateNotification(string sMessage, float fDelayDays)
	{
		foreach (LocalNotification scheduled in NotificationServices.scheduledLocalNotifications)
		{
			if (scheduled.alertBody == sMessage)
				NotificationServices.CancelLocalNotification(scheduled);
		}

		LocalNotification notification = new LocalNotification();
		notification.alertBody = sMessage;
		notification.fireDate = System.DateTime.Now.AddDays(fDelayDays);
		NotificationServices.ScheduleLocalNotification(notification);
	}
}
