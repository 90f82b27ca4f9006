/// <summary>
/// Data shared across the game; here only the logged-in user's id, empty when nobody is logged in.
/// </summary>
public class CommonDataManager
{
    public string UserID;
}
