/// <summary>
/// Exposes a device id, read-only, through a property and an equivalent getter.
/// </summary>
public class DeviceRegistration
{
    private string deviceId;

    public string RegistrationDeviceId
    {
        get
        {
            return this.deviceId;
        }
    }

    public string GetDeviceId()
    {
        return this.deviceId;
    }
}
