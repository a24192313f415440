/*
 * Exposes default-unit assignment and removal as public methods, merges overrides from another
 * table, and builds an instance from a binary stream through the base ReadAndFill.
 */
using System.Collections.Generic;
using System.IO;
using Obtevia.MasterData.UnitTable;

namespace Obtevia.Units {
	public class MutableUnitTable : UnitTable {
		public void AssignDefaultUnit(MeasureType measureType, Unit unitId) {
			base.AssignDefaultUnit(measureType, unitId);
		}

		public void UnregisterDefaultUnit(MeasureType measureType) {
			base.UnregisterDefaultUnit(measureType);
		}

		public void ImportAssignmentFrom(UnitTable tbdModificationData, IEnumerable<MeasureType> modified, bool overrideIfPresent = false) {
			foreach(var m in modified) {
				// Only copy if reported modification actually occurs
				if(tbdModificationData.HasOverride(m)) {
					// Overrides already present here are kept unless overrideIfPresent is true,
					// and listed measure types with no override in the source are skipped.
					if(overrideIfPresent || !HasOverride(m)) {
						AssignDefaultUnit(m, tbdModificationData.DefaultUnit(m));
					}
				}
			}
		}

		public static new MutableUnitTable Read(BinaryReader reader) {
			var mrepImpl = new MutableUnitTable();
			ReadAndFill(mrepImpl, reader);

			return mrepImpl;
		}
	}
}
