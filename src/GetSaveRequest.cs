/// <summary>
/// Asks the server for the save and its hash that it keeps for the player's account.
/// </summary>
public class GetSaveRequest : AbstractRequest
{
}
