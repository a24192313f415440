/*
 * Adds the class id and accessors that turn stored ids into strings or material profile objects
 * through the database.
 */
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public partial class IfcMaterialProfileSet : IfcMaterialDefinition, IMaterialProfileSet
	{
		public override IfcClassId ClassId() => IfcClassId.IfcMaterialProfileSet;

		public string GetName => Name.HasValue ? Database.GetString(Name.Value) : null;
		public string GetDescription => Description.HasValue ? Database.GetString(Description.Value) : null;
		/// <summary>
		/// Each id is resolved lazily on enumeration, and ids that do not resolve to an
		/// IMaterialProfile are dropped. With no value the result is null rather than empty.
		/// </summary>
		public System.Collections.Generic.IEnumerable<IMaterialProfile> GetMaterialProfiles => MaterialProfiles.HasValue ? MaterialProfiles.Value.Select(Database.GetObject).OfType<IMaterialProfile>() : null;
	}
}
