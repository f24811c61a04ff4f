/// <summary>
/// Base of every message the game's Server client posts; Server adds the session of the current
/// login when it sends one.
/// </summary>
public abstract class AbstractRequest
{
}
