/*
 * Classifies VersionState values for loading and validity checks, and holds the metadata of one
 * version: its id, title, visibility, state, two parent ids, owner and time stamp. Only the id and
 * the user fields are readonly, so the title, description, visibility, state, parents and time
 * stamp can change after construction.
 */
using System;


namespace Obtevia {
    public static class VersionStateExtensions {
        /// <summary>
        /// True for exactly two states, NoDerivedData and Full; Full is the only state
        /// IsReadyToLoadInClient accepts.
        /// </summary>
        public static bool HasFullMasterData(this VersionState state) {
            return state == VersionState.NoDerivedData || state == VersionState.Full;
        }

        public static bool IsReadyToLoadInClient(this VersionState state)
        {
            return state == VersionState.Full;
        }

        public static bool StillNeedsToBeUnpacked(this VersionState state)
        {
            return state == VersionState.OnlyModifications;
        }

        /// <summary>
        /// Any state other than the four listed counts as valid, including OnlyModifications, which
        /// StillNeedsToBeUnpacked reports.
        /// </summary>
        public static bool IsValid(this VersionState state)
        {
            return !(state == VersionState.NoMasterData ||
                    state == VersionState.Preprocessing ||
                    state == VersionState.Failed ||
                    state == VersionState.Conflict);
        }
    }

    /// <summary>
    ///  The VersionInfo class holds information about project versions.
    /// </summary> 
    public class VersionInfo {
        public readonly string Id;
        public string Title;
        public string Description;
        public VersionVisibility Visibility;
        public VersionState State;
        public string PublicParentId;
        public string PersonalParentId;
        public readonly string UserId;
        public readonly string UserName;
        public readonly byte[] UserAvatar;
        public DateTime TimeStamp;

        public bool IsPublic() => Visibility == VersionVisibility.ePublic;

        public bool IsPersonal() => Visibility == VersionVisibility.ePersonal;

        /// <summary>
        /// Description is optional and defaults to null.
        /// </summary>
        public VersionInfo(string id, string title, VersionVisibility visibility, VersionState state, 
            string publicParentId, string personalParentId, string userId, DateTime timeStamp, string description = null) {
            Id = id;
            PublicParentId = publicParentId;
            PersonalParentId = personalParentId;
            Visibility = visibility;
            Title = title;
            Description = description;
            UserId = userId;
            TimeStamp = timeStamp;
            State = state;
        }

        /// <summary>
        /// Format: 'id (visibility, state) title / (parents) (public, personal) / user / time
        /// stamp'.
        /// </summary>
        public override string ToString() {
            return $"{Id} ({Visibility}, {State}) {Title} / (parents) ({PublicParentId}, {PersonalParentId}) / {UserId} / {TimeStamp}";
        }
    }
}
