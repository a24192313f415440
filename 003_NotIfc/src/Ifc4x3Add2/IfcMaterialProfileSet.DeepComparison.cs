/*
 * Provides deep hashing and deep equality for material profile sets. Both methods walk the same
 * four fields in the same order and resolve references through each side's database. The profile
 * list is passed whole to the deep helpers. Afterwards each side's add-on list, taken from the
 * dictionary under its own id, is folded in. AddOnTo yields an empty sequence.
 */
using System.Collections.Generic; // for IEnumerable<>
using System.Linq; // for Reverse<> and ToList<> and SequenceEquals<>

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// IfcMaterialProfileSet
	/// </summary>
	public sealed partial class IfcMaterialProfileSet
	{
		/// <summary>
		/// AddOnTo
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// DeepHash
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// Uses the same order as DeepEquals, so deep-equal sets feed identical inputs into the
			// hash.
			var crc32 = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, MaterialProfiles, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, CompositeProfile, addOns);
			// A null dictionary and a missing entry both give a null add-on list.
			var addOn = null != addOns && addOns.TryGetValue(IfcId, out var a) ? a : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// DeepEquals
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) return false;
			// The type test is not followed by a class id check as in the single profile, because
			// this sealed class cannot have subtypes.
			if (!(item is IfcMaterialProfileSet other)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, MaterialProfiles, thisAddOns, other.Database, other.MaterialProfiles, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, CompositeProfile, thisAddOns, other.Database, other.CompositeProfile, itemAddOns)) return false;
			var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisA) ? thisA : null;
			// Each side's add-ons are keyed by its own id, since the two sets may live in
			// different databases.
			var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemA) ? itemA : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, other.Database, itemAddOn, itemAddOns, true)) return false;
			return true;
		}
	}
}
