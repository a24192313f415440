/*
 * Presents a property table as it would look after a pending set of modifications is applied,
 * without changing the table. The diff keeps a separate collection per value bucket (scalar and
 * list kinds), and each method walks every collection or picks one by bucket. Queries ending in
 * AsUpdated ask the diff first and fall back to the stored table state. A null diff means there
 * are no pending changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using static Obtevia.MicroIfc.PropertyTable;

namespace Obtevia.MicroIfc {
	public static class PropertyTableModificationsExtensions
	{
		/// <summary>
		/// Chains all fourteen bucket collections lazily, scalar buckets first and then list
		/// buckets, so results are grouped by bucket in this fixed order rather than by guid.
		/// </summary>
		public static IEnumerable<(QGuid Guid, FullPropertyPathId FppId, ModificationEnum Modification)> GetModifications(this PropertyTableModifications diff)
		{
			return diff.BooleanDiffs.GetModifications()
				.Concat(diff.CompactStringDiffs.GetModifications())
				.Concat(diff.ComplexNumberDiffs.GetModifications())
				.Concat(diff.CompoundPlaneAngleDiffs.GetModifications())
				.Concat(diff.DoubleDiffs.GetModifications())
				.Concat(diff.IntegerDiffs.GetModifications())
				.Concat(diff.LogicalDiffs.GetModifications())
				.Concat(diff.SelectDiffs.GetModifications())
				.Concat(diff.StringDiffs.GetModifications())
				.Concat(diff.BooleanListDiffs.GetModifications())
				.Concat(diff.DoubleListDiffs.GetModifications())
				.Concat(diff.IntegerListDiffs.GetModifications())
				.Concat(diff.SelectListDiffs.GetModifications())
				.Concat(diff.StringListDiffs.GetModifications());
		}

		public static IEnumerable<(FullPropertyPathId FppId, ModificationEnum Modification)> GetAllFppIdForGuid(this PropertyTableModifications diff, QGuid guid)
		{
			// Quick exit that skips fourteen per-bucket lookups when the diff records nothing for
			// this guid.
			if (!diff.HasInfoAbout(guid))
				return Enumerable.Empty<(FullPropertyPathId, ModificationEnum)>();

			return diff.BooleanDiffs.GetAllPaths(guid)
				.Concat(diff.CompactStringDiffs.GetAllPaths(guid))
				.Concat(diff.ComplexNumberDiffs.GetAllPaths(guid))
				.Concat(diff.CompoundPlaneAngleDiffs.GetAllPaths(guid))
				.Concat(diff.DoubleDiffs.GetAllPaths(guid))
				.Concat(diff.IntegerDiffs.GetAllPaths(guid))
				.Concat(diff.LogicalDiffs.GetAllPaths(guid))
				.Concat(diff.SelectDiffs.GetAllPaths(guid))
				.Concat(diff.StringDiffs.GetAllPaths(guid))
				.Concat(diff.BooleanListDiffs.GetAllPaths(guid))
				.Concat(diff.DoubleListDiffs.GetAllPaths(guid))
				.Concat(diff.IntegerListDiffs.GetAllPaths(guid))
				.Concat(diff.SelectListDiffs.GetAllPaths(guid))
				.Concat(diff.StringListDiffs.GetAllPaths(guid));
		}

		/// <summary>
		/// Builds the updated path list in two parts: table paths the diff does not touch, followed
		/// by diff paths that are not removals.
		/// </summary>
		public static IEnumerable<FullPropertyPathId> GetAllFppIdForGuidAsUpdated(this PropertyTableState table, PropertyTableModifications diff, QGuid guid)
		{
			if (diff == null)
				return table.GetAllFppIdForGuid(guid);

			// Any diff entry hides the table path, whatever its kind, so a changed path is
			// reported once from the diff side. For example, if the table holds A and B and the
			// diff removes A, changes B and adds C, this step keeps nothing.
			IEnumerable<FullPropertyPathId> current = table.GetAllFppIdForGuid(guid)
				.Where(fppId => !diff.ContainsData(guid, fppId, out _));

			// Continuing the example, this step yields B and C, so the result is B, C.
			IEnumerable<FullPropertyPathId> newer = diff.GetAllFppIdForGuid(guid)
				.Where(pair => pair.Modification != ModificationEnum.Removal)
				.Select(pair => pair.FppId);

			return current.Concat(newer);
		}

		/// <summary>
		/// Routes the lookup to the single collection matching the path's bucket, and reports the
		/// entry's modification kind through the out parameter.
		/// </summary>
		public static bool ContainsData(this PropertyTableModifications diff, QGuid guid, FullPropertyPathId fppId, out ModificationEnum modification)
		{
			modification = ModificationEnum.Null;
			
			switch (fppId.Info.Bucket())
			{
				// A path with no bucket cannot be in any collection, so this returns false and
				// leaves the modification as Null.
				case BucketEnum.Null:
					return false;
				case BucketEnum.Boolean:
					return diff.BooleanDiffs.TryGetValue(guid, fppId, out modification, out _);
				case BucketEnum.Double:
					return diff.DoubleDiffs.TryGetValue(guid, fppId, out modification, out _);
				case BucketEnum.Integer:
					return diff.IntegerDiffs.TryGetValue(guid, fppId, out modification, out _);
				case BucketEnum.Logical:
					return diff.LogicalDiffs.TryGetValue(guid, fppId, out modification, out _);
				case BucketEnum.String:
					return diff.StringDiffs.TryGetValue(guid, fppId, out modification, out _);
				case BucketEnum.Select:
					return diff.SelectDiffs.TryGetValue(guid, fppId, out modification, out _);
				case BucketEnum.ComplexNumber:
					return diff.ComplexNumberDiffs.TryGetValue(guid, fppId, out modification, out _);
				case BucketEnum.CompoundPlaneAngle:
					return diff.CompoundPlaneAngleDiffs.TryGetValue(guid, fppId, out modification, out _);
				case BucketEnum.CompactString:
					return diff.CompactStringDiffs.TryGetValue(guid, fppId, out modification, out _);
				case BucketEnum.ListBoolean:
					return diff.BooleanListDiffs.TryGetValue(guid, fppId, out modification, out _);
				case BucketEnum.ListDouble:
					return diff.DoubleListDiffs.TryGetValue(guid, fppId, out modification, out _);
				case BucketEnum.ListInteger:
					return diff.IntegerListDiffs.TryGetValue(guid, fppId, out modification, out _);
				case BucketEnum.ListSelect:
					return diff.SelectListDiffs.TryGetValue(guid, fppId, out modification, out _);
				case BucketEnum.ListString:
					return diff.StringListDiffs.TryGetValue(guid, fppId, out modification, out _);
				// Bucket values not handled here throw instead of reporting false.
				default:
					throw new NotImplementedException(fppId.Info.Bucket().ToString());
			}
		}


		public static bool ContainsDataAsUpdated(this PropertyTableState table, PropertyTableModifications diff, QGuid guid, FullPropertyPathId fppId)
		{
			// The diff takes precedence over the table. A recorded removal returns false even when
			// the table still holds the value, while additions and changes return true without
			// consulting the table.
			if (diff != null)
				if (diff.ContainsData(guid, fppId, out ModificationEnum modification))
					return modification switch
					{
						ModificationEnum.Removal => false,
						ModificationEnum.Addition => true,
						ModificationEnum.Change => true,
						_ => throw new NotImplementedException(modification.ToString())
					};
			// Reached when there is no diff, or when the diff has no entry for this path.
			return table.ContainsData(guid, fppId);
		}

		public static bool TryGetValueAsUpdated(this PropertyTableState table, PropertyTableModifications diff, QGuid guid, FullPropertyPathId fppId, out StringProperty value)
		{
			// Only the string diff collection is searched, so this overload gives updated results
			// only for string-bucket paths. On a removal it returns false, and value is whatever
			// the diff lookup returned.
			if (diff != null)
				if (diff.StringDiffs.TryGetValue(guid, fppId, out ModificationEnum modification, out value))
					return modification switch
					{
						ModificationEnum.Removal => false,
						ModificationEnum.Addition => true,
						ModificationEnum.Change => true,
						_ => throw new NotImplementedException(modification.ToString())
					};
			// Falls back to the table's string properties when there is no diff or the diff has no
			// string entry.
			return table.StringProperties.TryGetValue(guid, fppId, out value);
		}
	}
}
