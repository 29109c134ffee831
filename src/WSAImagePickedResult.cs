/// <summary>
/// Empty result type for a picked image, declaring no members.
/// </summary>
public class WSAImagePickedResult
{
}
