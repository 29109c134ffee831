// Stand-in for SK_CloudServiceAuthorizationStatus and SK_CloudServiceCapability (Stan's Assets iOS Native, StoreKit): Apple's cloud service answers, with Apple's numbers.
public enum SK_CloudServiceAuthorizationStatus
{
}

public enum SK_CloudServiceCapability
{
}
