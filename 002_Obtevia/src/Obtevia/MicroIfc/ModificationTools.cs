/*
 * Combines an earlier and a later modification of the same entry into one net result. The result
 * records the net modification kind and which of the two diffs supplies the removed old value and
 * the inserted new value. ConcatMatrix picks the packed ConcatResult for a pair, and the three
 * extension methods unpack its byte fields. Pairs that cannot follow each other map to Error.
 */
namespace Obtevia.MicroIfc
{
    internal static class ModificationTools
    {
        /// <summary>
        /// Each value packs three fields into one byte: bits 4 and up hold the modification kind,
        /// bits 2-3 the deletion source, and bits 0-1 the insertion source as DiffSource codes. For
        /// example, 54 is 0b0011_0110, which gives kind 3, deletion source 1 (Early) and insertion
        /// source 2 (Late).
        /// </summary>
        public enum ConcatResult : byte
        {
            Null = 0,
            RemovalDelEarly = 20,
            RemovalDelLate = 24,
            AdditionInsEarly = 33,
            AdditionInsLate = 34,
            ChangeDelEarlyInsEarly = 53,
            ChangeDelEarlyInsLate = 54,
            ChangeDelLateInsLate = 58,
            Error = 64
        }

        /// <summary>
        /// Early must stay 1 and Late must stay 2, because these are the two-bit codes stored
        /// inside the ConcatResult values.
        /// </summary>
        public enum DiffSource : byte
        {
            Null = 0,
            Early,
            Late
        }

        /// <summary>
        /// Shifting right by 4 drops both source fields, so Error (64) gives 64 &gt;&gt; 4 = 4.
        /// </summary>
        public static ModificationEnum GetModification(this ConcatResult concat)
        {
            var value = (byte)concat;
            return (ModificationEnum)(value >> 4);
        }

        public static DiffSource GetDeletionSource(this ConcatResult concat)
        {
            var value = (byte)concat;
            return (DiffSource)((value >> 2) & 0b11);
        }

        public static DiffSource GetInsertionSource(this ConcatResult concat)
        {
            var value = (byte)concat;
            return (DiffSource)(value & 0b11);
        }

        /// <summary>
        /// Early is applied first, then late. An addition that is later removed cancels to Null. A
        /// removal followed by an addition becomes a change that takes its old value from early and
        /// its new value from late. A change followed by a removal keeps early's deletion.
        /// </summary>
        public static ConcatResult ConcatMatrix(ModificationEnum early, ModificationEnum late)
        {
            switch (early)
            {
                case ModificationEnum.Null:
                    switch (late)
                    {
                        case ModificationEnum.Null:
                            return ConcatResult.Null;
                        case ModificationEnum.Removal:
                            return ConcatResult.RemovalDelLate;
                        case ModificationEnum.Addition:
                            return ConcatResult.AdditionInsLate;
                        case ModificationEnum.Change:
                            return ConcatResult.ChangeDelLateInsLate;
                        default:
                            return ConcatResult.Error;
                    }
                case ModificationEnum.Removal:
                    switch (late)
                    {
                        case ModificationEnum.Null:
                            return ConcatResult.RemovalDelEarly;
                        case ModificationEnum.Removal:
                            // Removing an entry twice, or changing an entry that was removed, has
                            // no valid net result.
                            return ConcatResult.Error;
                        case ModificationEnum.Addition:
                            return ConcatResult.ChangeDelEarlyInsLate;
                        case ModificationEnum.Change:
                            return ConcatResult.Error;
                        default:
                            return ConcatResult.Error;
                    }
                case ModificationEnum.Addition:
                    switch (late)
                    {
                        case ModificationEnum.Null:
                            return ConcatResult.AdditionInsEarly;
                        case ModificationEnum.Removal:
                            return ConcatResult.Null;
                        case ModificationEnum.Addition:
                            return ConcatResult.Error;
                        case ModificationEnum.Change:
                            return ConcatResult.AdditionInsLate;
                        default:
                            return ConcatResult.Error;
                    }
                case ModificationEnum.Change:
                    switch (late)
                    {
                        case ModificationEnum.Null:
                            return ConcatResult.ChangeDelEarlyInsEarly;
                        case ModificationEnum.Removal:
                            return ConcatResult.RemovalDelEarly;
                        case ModificationEnum.Addition:
                            return ConcatResult.Error;
                        case ModificationEnum.Change:
                            return ConcatResult.ChangeDelEarlyInsLate;
                        default:
                            return ConcatResult.Error;
                    }
                case ModificationEnum.Error:
                default:
                    return ConcatResult.Error;
            }
        }
    }
}
