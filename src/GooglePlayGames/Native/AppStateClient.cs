/*
 * Internal contract for loading and updating byte data in numbered slots, with results reported
 * through a listener.
 */
using UnityEngine;

namespace GooglePlayGames.Native
{
    internal interface AppStateClient
    {
        void LoadState(int slot,
                BasicApi.OnStateLoadedListener listener);
        void UpdateState(int slot, byte[] data,
                BasicApi.OnStateLoadedListener listener);
    }
}
