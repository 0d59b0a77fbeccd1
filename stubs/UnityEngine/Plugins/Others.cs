// Stand-ins for the analytics plug-in (its calls do nothing) and the three Google Play Games types that the loose
// plug-in pieces under src/GooglePlayGames name.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void DispatchHits() { }
    public void StartSession() { }
}

namespace GooglePlayGames.BasicApi
{
    public interface OnStateLoadedListener { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
    public class TurnBasedMatch { }
}
