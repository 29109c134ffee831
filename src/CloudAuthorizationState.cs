/// <summary>
/// Holds one cloud service authorization status in a private field and exposes it read-only through
/// a property and two getter methods that all return that same field.
/// </summary>
public class CloudAuthorizationState
{
    private SK_CloudServiceAuthorizationStatus _AuthorizationStatus;

    public SK_CloudServiceAuthorizationStatus AuthorizationStatus => _AuthorizationStatus;

    public SK_CloudServiceAuthorizationStatus GetAuthorizationStatus() => _AuthorizationStatus;

    public SK_CloudServiceAuthorizationStatus ReadAuthorizationStatus() => _AuthorizationStatus;
}
