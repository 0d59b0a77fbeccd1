/*
 * Delegate reporting progress for an identified item, answered through a boolean callback.
 */
using System;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress,
        Action<bool> callback);
}
