/*
 * Computes a content hash and an equality test for a fastener type by handing each attribute,
 * together with its owning database, to the ImportDeepComparison helpers. Because each entity's
 * database is passed along, records from two different databases can be compared. DeepHash and
 * DeepEquals visit the same attributes in the same order. Both finish with the entity's add-on
 * list from the add-on dictionary, so records that compare equal here also hash alike.
 */
#pragma warning disable CS1591

using System.Collections.Generic;
using System.Linq;
using ImportIO = NotIfc.ImportIO;
using Obtevia;

namespace NotIfc.Ifc4
{
	public sealed partial class IfcFastenerType : IfcElementComponentType
	{
		/// <summary>
		/// Returns an empty sequence, so a fastener type names no entity that it is attached to as
		/// an add-on.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty <IfcId>(); }

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			unchecked
			{
				Obtevia.Crc32 hash = new Crc32();
				ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
				ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
				ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns);
				ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
				ImportDeepComparison.AddDeepHash(hash, Database, RepresentationMaps, addOns);
				ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
				ImportDeepComparison.AddDeepHash(hash, Database, ElementType, addOns);
				// Data is always hashed, but Value only when Data is DataEntry.Value, so an unset
				// predefined type hashes the same whatever Value holds.
				hash.Add((byte)PredefinedType.Data);
				if (PredefinedType.Data == DataEntry.Value)
				{
					hash.Add((byte)PredefinedType.Value);
				}
				List<IfcId> lst, addOnSet;
				// Looks up this entity's add-on ids; a null dictionary or a missing key yields
				// null, which is passed on as the add-on list.
				lst = (null != addOns && addOns.TryGetValue(IfcId, out addOnSet)) ? addOnSet : null;
				hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, lst, addOns, true));
				return hash.Inverse;
			}
		}
		
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// Null, or any item that is not an IfcFastenerType, is never equal.
			if (null == item) return false;
			IfcFastenerType i = item as IfcFastenerType;
			if (null == i) return false;

			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, i.Database, i.ApplicableOccurrence, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, i.Database, i.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, i.Database, i.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, i.Database, i.Tag, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, i.Database, i.ElementType, itemAddOns)) return false;
			if (PredefinedType != i.PredefinedType) return false;
			List<IfcId> thisLst, thisAddOnSet;
			thisLst = (null != thisAddOns && thisAddOns.TryGetValue(IfcId, out thisAddOnSet)) ? thisAddOnSet : null;
			List<IfcId> itemLst, itemAddOnSet;
			itemLst = (null != itemAddOns && itemAddOns.TryGetValue(i.IfcId, out itemAddOnSet)) ? itemAddOnSet : null;
			// The checks run in DeepHash's order and return at the first difference. The final
			// step compares the two add-on lists, each looked up under its own entity's id in its
			// own dictionary.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisLst, thisAddOns, i.Database, itemLst, itemAddOns, true);
		}
	}
}
