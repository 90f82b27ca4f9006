using GiftFireHoseNetwork.Utils;

namespace Jalsarix
{
    /// <summary>
    /// The lazy singleton under the name the game's managers use; it is GiftFireHoseSingleton.
    /// </summary>
    public class Singleton<T> : GiftFireHoseSingleton<T> where T : new()
    {
    }
}
