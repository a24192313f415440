namespace Teltazo.SolidsSharp.Core
{
    public static class CloneUtils
    {
        /// <summary>
        /// Options of a clone: SkipNotification leaves the attributes behind, ConstructEdits asks
        /// for a copy that is to be edited.
        /// </summary>
        public struct CloneOpts
        {
            public bool SkipNotification;
            public bool ConstructEdits;

            public CloneOpts(bool skipNotification = false, bool constructEdits = false)
            {
                SkipNotification = skipNotification;
                ConstructEdits = constructEdits;
            }
        }

        /// <summary>
        /// Clones the object and returns the copy as the caller's type; null gives null.
        /// </summary>
        public static T CloneT<T>(T obj, CloneOpts? opts = null) where T : IwObject
        {
            if (obj == null)
                return null;
            return (T)obj.Clone(opts);
        }
    }
}
