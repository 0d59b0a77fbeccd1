/*
 * Types for saved-game handling: a conflict callback that receives a resolver plus metadata and
 * bytes for both the original and unmerged versions, strategies for choosing a version
 * automatically, read-only metadata, and status codes in which positive values mean success or a
 * user action and negative values mean errors.
 */
using System;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original,
                                          byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData);

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime,
        UseOriginal,
        UseUnmerged,
    };

    public interface IConflictResolver
    {
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }

    public interface ISavedGameMetadata
    {

        bool IsOpen { get; }
        string Filename { get; }
        string Description { get; }
        string CoverImageURL { get; }
        TimeSpan TotalTimePlayed { get; }
        DateTime LastModifiedTimestamp { get; }

    }

    public enum SelectUIStatus
    {
        SavedGameSelected = 1,
        UserClosedUI = 2,
        InternalError = -1,
        TimeoutError = -2,
        AuthenticationError = -3,
        BadInputError = -4,
    };

    /// <summary>
    /// TimeoutError and InternalError swap values relative to SelectUIStatus (-1 and -2 here, -2
    /// and -1 there), so raw integers from the two enums cannot be compared directly.
    /// </summary>
    public enum SavedGameRequestStatus
    {
        Success = 1,
        TimeoutError = -1,
        InternalError = -2,
        AuthenticationError = -3,
        BadInputError = -4,
    };

    public enum DataSource
    {
        ReadCacheOrNetwork,
        ReadNetworkOnly,
    };
}
