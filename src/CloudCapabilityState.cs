/// <summary>
/// Exposes one private capability value read-only through a property and a getter.
/// </summary>
public class CloudCapabilityState
{
    private SK_CloudServiceCapability _Capability;

    public SK_CloudServiceCapability Capability => _Capability;

    public SK_CloudServiceCapability GetCapability() => _Capability;
}
