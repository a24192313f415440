/*
 * Tracks default unit assignments per MeasureType as a delta: one change set lists the affected
 * measure types, and ModificationData holds the assigned units. The combinators merge the change
 * sets and then rebuild the data through Filter from the inputs' tables. Read rebuilds an instance
 * from numbered sub-modifications followed by an optional table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obtevia.Library;
using Obtevia.Units;

namespace Obtevia
{
    public class UnitTableModifications : CompositeDataModificationsWithData<UnitTable>
    {
        public enum SubModifications
        {
            UnitAssignment
        }

        public readonly AddRemoveChange<MeasureType> UnitAssignmentModifications;

        /// <summary>
        /// A single shared instance, so every caller that uses it gets the same object.
        /// </summary>
        public static readonly UnitTableModifications Empty = new UnitTableModifications();

        /// <summary>
        /// A null table becomes a new UnitTable and a null change set becomes an empty one, so
        /// neither field is ever null.
        /// </summary>
        public UnitTableModifications(UnitTable modificationData = null,
            AddRemoveChange<MeasureType> assignmentModifications = null) : base(modificationData ?? new UnitTable())
        {
            UnitAssignmentModifications = assignmentModifications ?? AddRemoveChange<MeasureType>.Empty();
        }

        public override IEnumerable<(int, IDataModification)> NonEmptyModifications()
        {
            if(UnitAssignmentModifications.Any)
                yield return ((int) SubModifications.UnitAssignment, UnitAssignmentModifications);
        }

        public static UnitTableModifications StartNew()
        {
            return new UnitTableModifications();
        }

        /// <summary>
        /// Layout: an int count, then pairs of a sub-modification id and its change set, then a
        /// bool for an optional MutableUnitTable. Other ids are skipped. When the flag is false,
        /// the constructor supplies an empty UnitTable.
        /// </summary>
        public static UnitTableModifications Read(BinaryReader reader)
        {
            AddRemoveChange<MeasureType> unitAssignmentModifications = AddRemoveChange<MeasureType>.Empty();

            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                SubModifications subModification = (SubModifications) reader.ReadInt32();
                if (subModification == SubModifications.UnitAssignment)
                    unitAssignmentModifications = reader.ReadMeasureTypeModifications();
            }

            return new UnitTableModifications(reader.ReadBoolean()? MutableUnitTable.Read(reader): null, unitAssignmentModifications);
        }

        /// <summary>
        /// Copies from source only the measure types listed as added or changed in the
        /// default-assignment change set.
        /// </summary>
        public static UnitTableModifications CreateFromSource(UnitTable source, AddRemoveChange<Library.LibraryDataId> addRemoveChangeUnit,
            AddRemoveChange<MeasureType> addRemoveChangeDefaultAssigment)
        {
            MutableUnitTable unitTableDelta = new MutableUnitTable();
            unitTableDelta.ImportAssignmentFrom(source, addRemoveChangeDefaultAssigment.AddedOrChanged);
            return new UnitTableModifications(unitTableDelta, addRemoveChangeDefaultAssigment);
        }

        /// <summary>
        /// Merges the change sets first-then-second; Filter then takes the data from both inputs.
        /// </summary>
        public static UnitTableModifications OrderedMerge(UnitTableModifications toBeDoneFirst, UnitTableModifications toBeDoneSecond)
        {
            return Filter(AddRemoveChange<MeasureType>.OrderedMerge(toBeDoneFirst.UnitAssignmentModifications, toBeDoneSecond.UnitAssignmentModifications),
                toBeDoneFirst, toBeDoneSecond);
        }

        /// <summary>
        /// Only toBeDone's table supplies data for the prioritised change set.
        /// </summary>
        public static UnitTableModifications PrioritiseAlreadyDone(UnitTableModifications alreadyDone, UnitTableModifications toBeDone)
        {
            return Filter(AddRemoveChange<MeasureType>.PrioritiseAlreadyDone(alreadyDone.UnitAssignmentModifications, toBeDone.UnitAssignmentModifications), toBeDone);
        }

        public static UnitTableModifications PrioritiseToBeDone(UnitTableModifications alreadyDone, UnitTableModifications toBeDone)
        {
            return Filter(AddRemoveChange<MeasureType>.PrioritiseToBeDone(alreadyDone.UnitAssignmentModifications, toBeDone.UnitAssignmentModifications),
                toBeDone);
        }

        /// <summary>
        /// Inputs are walked in reverse, so for OrderedMerge the second input is imported before
        /// the first. Inputs whose Any is false are skipped.
        /// </summary>
        private static UnitTableModifications Filter(AddRemoveChange<MeasureType> assignmentModifications, params UnitTableModifications[] toBeDone)
        {
            MutableUnitTable newData = new MutableUnitTable();
            foreach (var m in toBeDone.Reverse())
            {
                if (m.Any)
                {
                    newData.ImportAssignmentFrom(m.ModificationData, assignmentModifications.AddedOrChanged);
                }
            }
            return new UnitTableModifications(newData, assignmentModifications);
        }

        /// <summary>
        /// Equality and the hash use only the assignment change set, not the table data.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is UnitTableModifications md)
                   && UnitAssignmentModifications.Equals(md.UnitAssignmentModifications);
        }

        public override int GetHashCode()
        {
            return UnitAssignmentModifications.GetHashCode();
        }
    }
}
