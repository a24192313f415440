/*
 * Finds the material profile sets that list this profile. It scans every set in the database on
 * each enumeration and keeps those whose MaterialProfiles has a value, is non-null and contains
 * this profile's id.
 */
using System.Collections.Generic; // for IEnumerable<>
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>IfcMaterialProfile: Relationships in LINQ</summary>
	public partial class IfcMaterialProfile
	{
		/// <summary>IfcMaterialProfile</summary>
		public IEnumerable<IfcMaterialProfileSet> ToMaterialProfileSet
		{
			get
			{
				return Database.GetAllEntitiesOfType(IfcClassId.IfcMaterialProfileSet).Select(x => (IfcMaterialProfileSet)x)
					.Where(x => x.MaterialProfiles.Data == DataEntry.Value && x.MaterialProfiles.Value != null && x.MaterialProfiles.Value.Contains(IfcId));
			}
		}

	}
}
