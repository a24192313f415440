/*
 * Provides deep hashing and deep equality for material profiles. Both methods walk the same fields
 * in the same order and follow references through each side's own database rather than comparing
 * raw ids. Priority is the only field taken by value. After the fields, each method folds in the
 * add-on list stored under the entity's own id. AddOnTo yields an empty sequence.
 */
using System.Collections.Generic; // for IEnumerable<>
using System.Linq; // for Reverse<> and ToList<> and SequenceEquals<>

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// IfcMaterialProfile
	/// </summary>
	public partial class IfcMaterialProfile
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
			// Uses the same field order as DeepEquals, so two deep-equal objects feed the same
			// inputs into the hash.
			var crc32 = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Material, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Profile, addOns);
			ImportIO.Add(crc32, Priority);
			ImportDeepComparison.AddDeepHash(crc32, Database, Category, addOns);
			// A null dictionary and a missing entry both give a null add-on list, which is still
			// passed on to be hashed.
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
			if (!(item is IfcMaterialProfile other)) return false;
			if (IfcClassId.IfcMaterialProfile != other.ClassId()) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Material, thisAddOns, other.Database, other.Material, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Profile, thisAddOns, other.Database, other.Profile, itemAddOns)) return false;
			// Priority holds no reference, so it is compared by value.
			if (Priority != other.Priority) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Category, thisAddOns, other.Database, other.Category, itemAddOns)) return false;
			// Each side looks up its add-ons under its own id, because the two entities may sit in
			// different databases with different ids.
			var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisA) ? thisA : null;
			var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemA) ? itemA : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, other.Database, itemAddOn, itemAddOns, true)) return false;
			return true;
		}
	}
}
