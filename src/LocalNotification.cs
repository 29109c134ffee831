/*
 * Describes one local notification: id, fire time, message, sound flag and name, badge count and a
 * free data string, with several alias setters and getters that write or read the same fields.
 * Schedule, ScheduleNow and ScheduleLater each pass the object itself to the
 * IOSNotificationController singleton, so its fields should be set before any of them is called.
 * The three serialization members build the same Base64 text from the current field values, and
 * IsFired and GetIsFired test the fire time against the local clock.
 */
using System;
using System.Text;

public class LocalNotification  {

	int id;
	DateTime fireDate;
	
	string message;
	bool useSound;
	int badges;
	
	string data;
	string soundName;
	
	public DateTime Date {
		get {
			return fireDate;
		}
	}
	
	public void SetData(string data) {
		this.data = data;
	}
	
	public void SetSoundName(string soundName) {
		this.soundName = soundName;
	}
	
	public void SetBadgesNumber(int badges) {
		this.badges = badges;
	}
	

	public void Schedule() {
		ISN_Singleton<IOSNotificationController>.Instance.ScheduleNotification(this);
	}


	public int Id {
		get {
			return id;
		}
	}

	public void SetId(int id) {
		this.id = id;
	}

	/// <summary>
	/// Reports fired only when the current local tick count is strictly past fireDate's ticks, so
	/// an equal tick still counts as not fired; raw ticks are compared whatever DateTime.Kind each
	/// side has.
	/// </summary>
	public bool IsFired {
		get {
			DateTime now = DateTime.Now;
			long nowTicks = now.Ticks;
			DateTime date = Date;
			return nowTicks > date.Ticks;
		}
	}

	public string Message {
		get {
			return message;
		}
	}
	
	public bool UseSound {
		get {
			return useSound;
		}
	}
	
	public int Badges {
		get {
			return badges;
		}
	}
	

	public string Data {
		get {
			return data;
		}
	}

	public int GetId() {
		return id;

	}

	public string SerializedString {
		get {
			string text = Id.ToString();
			string text2 = UseSound.ToString();
			string text3 = Badges.ToString();
			string text4 = Data;
			string text5 = SoundName;
			// Joins id, UseSound as True or False, badges, data, sound name and fire ticks with
			// ||| and Base64-encodes the UTF-8 bytes; Message is not included. A null data or
			// sound name becomes empty, so id 5, sound on, 2 badges, data x and no sound name give
			// 5|||True|||2|||x|||||| followed by the ticks.
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Concat(new string[] { text, "|||", text2, "|||", text3, "|||", text4, "|||", text5, "|||", Date.Ticks.ToString() })));
		}
	}

	public void SetNotificationId(int id) {
		this.id = id;
	}

	public void AssignData(string data) {
		this.data = data;
	}

	public void AssignSoundName(string soundName) {
		this.soundName = soundName;
	}

	public void AssignBadges(int badges) {
		this.badges = badges;
	}

	public int GetNotificationId() {
		return id;
	}

	public DateTime GetFireDate() {
		return fireDate;
	}

	/// <summary>
	/// Uses the same strict comparison as IsFired, recomputed on every call.
	/// </summary>
	public bool GetIsFired() {
		DateTime now = DateTime.Now;
		long nowTicks = now.Ticks;
		DateTime date = Date;
		return nowTicks > date.Ticks;
	}

	public string GetMessage() {
		return message;
	}

	public bool GetUseSound() {
		return useSound;
	}

	public int GetBadges() {
		return badges;
	}

	public string GetData()
	{
		return data;
	}

	public string GetSoundName()
	{
		return soundName;
	}

	public void ScheduleNow()
	{
		ISN_Singleton<IOSNotificationController>.Instance.ScheduleNotification(this);
	}

	public string GetSerializedString()
	{
		string text = Id.ToString();
		string text2 = UseSound.ToString();
		string text3 = Badges.ToString();
		string text4 = Data;
		string text5 = SoundName;
		// Builds exactly the same text as SerializedString.
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Concat(new string[] { text, "|||", text2, "|||", text3, "|||", text4, "|||", text5, "|||", Date.Ticks.ToString() })));
	}

	public void ScheduleLater()
	{
		ISN_Singleton<IOSNotificationController>.Instance.ScheduleNotification(this);
	}

	public void AssignDataValue(string data)
	{
		this.data = data;
	}

	public string SoundName
	{
		get
		{
			return soundName;
		}
	}

	public bool GetUseSoundOption()
	{
		return useSound;
	}

	public void AssignSoundTitle(string soundName)
	{
		this.soundName = soundName;
	}

	public string GetMessageText()
	{
		return message;
	}

	public bool GetUseSoundValue()
	{
		return useSound;
	}

	public string GetSerializedCompact()
	{
		string text = Id.ToString();
		string text2 = UseSound.ToString();
		string text3 = Badges.ToString();
		string text4 = Data;
		string text5 = SoundName;
		// Output is identical to SerializedString and GetSerializedString.
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Concat(new string[] { text, "|||", text2, "|||", text3, "|||", text4, "|||", text5, "|||", Date.Ticks.ToString() })));
	}
}
