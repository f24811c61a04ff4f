/// <summary>
/// The save's mailbox; the messages themselves come from the server as gifts.
/// </summary>
public class Mailbox
{
}
