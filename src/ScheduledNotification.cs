/*
 * Describes a notification by id, title, message and fire time. It can flatten itself into a
 * Base64 string or report whether its fire time has passed.
 */
using System;
using System.Text;

public class ScheduledNotification
{
	private int m_id;

	private string m_title;

	private string m_message;

	private DateTime m_fireDate;

	public string GetTitleText()
	{
		return m_title;
	}

	public string ReadTitleText()
	{
		return m_title;
	}

	public string message { get { return m_message; } }
	public DateTime fireDate { get { return m_fireDate; } }

	public string SerializedString
	{
		get
		{
			// Joins the fields with "|||". For id 5, title "Hi", message "Go" and 0 ticks, the raw
			// text is "5|||Hi|||Go|||0". A null title or message becomes an empty segment.
			string raw = id.ToString() + "|||" + title + "|||" + message + "|||" + fireDate.Ticks.ToString();
			// Encodes the UTF-8 bytes as Base64.
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(raw));
		}
	}

	public string EncodeSerializedString()
	{
		return SerializedString;
	}

	public string title { get { return m_title; } }

	/// <summary>
	/// Returns IsFired once, without waiting.
	/// </summary>
	public bool SpinUntilFired()
	{
		return IsFired;
	}

	public int id { get { return m_id; } }

	public string GetMessageText()
	{
		return m_message;
	}

	public int GetNotificationId()
	{
		return m_id;
	}

	public bool IsFired
	{
		get
		{
			// Compares local-time ticks strictly, so at exactly the fire tick this still reports
			// false.
			return DateTime.Now.Ticks > fireDate.Ticks;
		}
	}

	public DateTime GetFireTime()
	{
		return m_fireDate;
	}

	public DateTime ReadFireTime()
	{
		return m_fireDate;
	}

	public string BuildSerializedString()
	{
		return SerializedString;
	}

	public bool SpinWaitUntilFired()
	{
		return IsFired;
	}
}
