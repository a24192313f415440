/*
 * Records classification edits for each object id as a pending delta against an original
 * classification table. An AddRemoveChange of ids records which ids were added, changed or
 * removed, and ModificationData holds the classification set that an added or changed id ends
 * with. The Assign and Detach methods read the original table passed in, copy that id's
 * classifications into ModificationData, then log the kind of change. The static merge methods
 * first combine two deltas' id sets, then rebuild a table from the inputs only for ids still
 * marked added or changed. Read restores a delta from a binary stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obtevia.Library;

namespace Obtevia
{
	public class ClassificationTableModifications : CompositeDataModificationsWithData<MutableClassificationTable>
	{
		/// <summary>
		/// Ids whose classifications differ from the original table; CreateFromSource and the
		/// merges copy data only for its AddedOrChanged ids.
		/// </summary>
		public readonly AddRemoveChange<QGuid> ClassificationModifications;

		/// <summary>
		/// Tag written before each sub-modification in the binary form; Classification has the
		/// value 0.
		/// </summary>
		public enum SubModifications
		{
			Classification
		}

		public static ClassificationTableModifications StartNew()
		{
			return new ClassificationTableModifications(new MutableClassificationTable());
		}

		/// <summary>
		/// Adds a classification on top of the original table's set for guid; it does nothing on a
		/// delta with no ModificationData, such as one from Empty.
		/// </summary>
		public void AssignClassification(ClassificationCode classification, QGuid guid, ClassificationTable classificationTable)
		{
			if (ModificationData == null)
			{
				return;
			}

			// Skip when the original already holds the classification and the delta has neither
			// removed guid nor changed it to a set without it, since the effective set already
			// contains it.
			if (classificationTable.GetClassifications(guid).Any(i => i.Equals(classification))
				&& !ClassificationModifications.Removed.Contains(guid)
				&& !(ClassificationModifications.Changed.Contains(guid) &&
				    !ModificationData.GetClassifications(guid).Any(i => i.Equals(classification))))
			{
				return;
			}
			var classifications = classificationTable.GetClassifications(guid);
			classifications.Add(classification);

			foreach(var c in classifications)
			{
				ModificationData.AssignClassification(ModificationData.AddCopy(c), guid);
			}

			// A count of 1 means guid had nothing in the original, so it is logged as Add; e.g.
			// original {A} plus B gives 2 and is logged as Change.
			var isFilled = classifications.Count > 1;
			ClassificationModifications.Apply(isFilled ? ModificationType.Change : ModificationType.Add, guid);
		}

		public void DetachAllClassifications(QGuid guid, ClassificationTable classificationTable)
		{
			if (ModificationData == null)
			{
				return;
			}
			// Checks both tables so that an id filled only by the pending delta is still logged as
			// removed; an id empty in both is detached but not logged.
			var wasFilled = !classificationTable.GetClassifications(guid).IsNullOrEmpty() ||
			                !ModificationData.GetClassifications(guid).IsNullOrEmpty();
			ModificationData.DetachAllClassifications(guid);
			if (wasFilled)
			{
				ClassificationModifications.Apply(ModificationType.Remove, guid);
			}
		}

		public void DetachClassification(ClassificationCode classification, QGuid guid, ClassificationTable classificationTable)
		{
			if (ModificationData == null)
			{
				return;
			}

			// Nothing to do if guid is already removed, or already changed to a set that lacks the
			// classification.
			if (ClassificationModifications.Removed.Contains(guid) || 
			    (ClassificationModifications.Changed.Contains(guid) &&
				!ModificationData.GetClassifications(guid).Any(i => i.Equals(classification))))
			{
				return;
			}
			// Only a classification present in the original leads to a logged change; otherwise
			// the copying below still runs but nothing is recorded.
			var wasFilled = classificationTable.GetClassifications(guid).Any(i => i.Equals(classification));
			var dt = ModificationData.AddCopy(classification);
			foreach (var c in classificationTable.GetClassifications(guid)) // Copy existing assignments
			{
				ModificationData.AssignClassification(ModificationData.AddCopy(c), guid);
			}
			ModificationData.DetachClassification(dt, guid); // remove modified assignment

			// E.g. original {A,B} minus A leaves {B} and logs Change; original {A} minus A leaves
			// nothing and logs Remove.
			var isFilled = ModificationData.GetClassifications(guid).Any();
			if (wasFilled)
			{
				ClassificationModifications.Apply(isFilled ? ModificationType.Change : ModificationType.Remove, guid);
			}
		}


		public static ClassificationTableModifications Empty()
		{
			return new ClassificationTableModifications(null, AddRemoveChange<QGuid>.Empty());
		}

		public static ClassificationTableModifications CreateFromSource(
			ClassificationTable source, AddRemoveChange<QGuid> addRemoveChange)
		{
			// Copies from source only the ids that are added or changed, since removed ids carry
			// no data.
			return new ClassificationTableModifications(source.FilteredClone(addRemoveChange.AddedOrChanged), addRemoveChange);
		}

		public static ClassificationTableModifications OrderedMerge(
			ClassificationTableModifications toBeDoneFirst, ClassificationTableModifications toBeDoneSecond)
		{
			var classificationModifications = AddRemoveChange<QGuid>.OrderedMerge(
				toBeDoneFirst.ClassificationModifications, toBeDoneSecond.ClassificationModifications);
			return Filter(classificationModifications, toBeDoneFirst, toBeDoneSecond);
		}

		public static ClassificationTableModifications PrioritiseAlreadyDone(
			ClassificationTableModifications alreadyDone, ClassificationTableModifications toBeDone)
		{
			var classificationModifications = AddRemoveChange<QGuid>.PrioritiseAlreadyDone(
				alreadyDone.ClassificationModifications, toBeDone.ClassificationModifications);
			// Only toBeDone's table supplies data; the merged id set decides which ids keep it.
			return Filter(classificationModifications, toBeDone);
		}

		public static ClassificationTableModifications PrioritiseToBeDone(
			ClassificationTableModifications alreadyDone, ClassificationTableModifications toBeDone)
		{
			var classificationModifications = AddRemoveChange<QGuid>.PrioritiseToBeDone(
				alreadyDone.ClassificationModifications, toBeDone.ClassificationModifications);
			return Filter(classificationModifications, toBeDone);
		}

		private static ClassificationTableModifications Filter(AddRemoveChange<QGuid> classificationModifications,
			params ClassificationTableModifications[] toBeDone)
		{
			var classificationTable = new MutableClassificationTable();
			// Inputs are imported in reverse argument order, skipping those whose Any is false,
			// and only for ids the merged set marks as added or changed.
			foreach (var e in toBeDone.Reverse())
			{
				if (!e.Any)
				{
					continue;
				}

				classificationTable.ImportFrom(e.ModificationData, classificationModifications.AddedOrChanged, false);
			}

			return new ClassificationTableModifications(classificationTable, classificationModifications);
		}


		public static ClassificationTableModifications Read(BinaryReader reader)
		{
			var correctedAddRemoveChangeClassification = AddRemoveChange<QGuid>.Empty();
			MutableClassificationTable data = null;
			// Layout: an int count, then per entry an int tag and, for tag 0, a QGuid modification
			// set; then a bool telling whether a table follows.
			var n = reader.ReadInt32();
			for (var i = 0; i < n; i++)
			{
				var submod = reader.ReadInt32();
				if (submod == (int)SubModifications.Classification)
				{
					correctedAddRemoveChangeClassification = reader.ReadQGuidModifications();
				}
			}
			if (reader.ReadBoolean())
 			{
				data = MutableClassificationTable.Read(reader);
 			}
 			return new ClassificationTableModifications(data, correctedAddRemoveChangeClassification);
		}

		public ClassificationTableModifications(MutableClassificationTable modificationData = null, AddRemoveChange<QGuid> classificationModifications = null) :
			base(modificationData)
		{
			ClassificationModifications = classificationModifications ?? new AddRemoveChange<QGuid>(null, null, null);
		}

		public override IEnumerable<(int, IDataModification)> NonEmptyModifications()
		{
			// Yields the set with its tag only when it holds something.
			if (ClassificationModifications.Any)
				yield return ((int) SubModifications.Classification, ClassificationModifications);
 		}

 		public override bool Equals(object obj)
 		{
 			if(!(obj is ClassificationTableModifications item))
 			{
 				return false;
 			}

 			// Equality and the hash use only the id set, not ModificationData.
 			return ClassificationModifications.Equals(item.ClassificationModifications);
 		}

 		public override int GetHashCode()
 		{
 			return ClassificationModifications.GetHashCode();
 		}
	}
}
