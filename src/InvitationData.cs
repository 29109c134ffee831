/// <summary>
/// Holds an array of invitation ids exposed through a property and a getter.
/// </summary>
public class InvitationData
{
private string[] _invitationIds;
	 
	public string[] InvitationIds {
		get {
			return _invitationIds;
		}
	}

	public string[] GetInvitationIds() {
		return _invitationIds;
	}
}
