/*
 * Holds the outcome of a clash test between solids. It stores a clash type, a category that the
 * constructor derives from that type, an optional inner Brep and per-face results, plus queries
 * over the type and category.
 */
using OblaVio.BrepVariants;
using System.Collections.Generic;

namespace OblaVio.ClashDetection
{
    public readonly struct BrepClashResult
    {
        public readonly BrepClashType Type;
        public readonly ClashCategory Category;
        public readonly Brep BrepInside;
        public readonly List<FaceClashResult> FaceClashInfos;

        public BrepClashResult(BrepClashType type, Brep brepInside, List<FaceClashResult> faceClashInfos)
        {
            Type = type;
            // Category is never passed in, so it cannot disagree with Type.
            Category = GetCategory(type);
            BrepInside = brepInside;
            FaceClashInfos = faceClashInfos;
        }

        /// <summary>
        /// Unknown has no case in GetCategory, so this result gets ClashCategory.Error and a null
        /// face list.
        /// </summary>
        public static BrepClashResult Error =>
            new(BrepClashType.Unknown, Brep.Empty(), null);

        static ClashCategory GetCategory(BrepClashType type)
        {
            switch (type)
            {
                case BrepClashType.None:
                case BrepClashType.Unclassified:
                    return (ClashCategory.None);

                case BrepClashType.Distance:
                case BrepClashType.Touch:
                    return (ClashCategory.Soft);

                case BrepClashType.Interpenetration:
                case BrepClashType.TouchInside:
                case BrepClashType.Inside:
                case BrepClashType.Coincident:
                    return (ClashCategory.Hard);

                default:
                    return ClashCategory.Error;
            }
        }

        public bool HaveCommonVolume() => Category == ClashCategory.Hard;

        /// <summary>
        /// Touch is a soft clash yet still shares points, while Distance is soft and shares none.
        /// </summary>
        public bool HaveCommonPoints() => Type == BrepClashType.Touch || HaveCommonVolume();

        public bool IsSoftClash() => Category == ClashCategory.Soft;

        public bool NoClash() => Type == BrepClashType.None;

    }
}
