using Jalsarix.Mediation;

/// <summary>
/// The game's manager; here only the game clock that GameTimeManager keeps, in milliseconds.
/// </summary>
public class GameManager : MonoSingleton<GameManager>
{
    public long CurrentUTCMilliSeconds;
}
