/*
 * Represents a light intensity distribution: a curve enum plus a list of referenced data ids, with
 * no GlobalId. Spawn therefore deduplicates by content. It builds an unregistered probe through
 * the private constructor, asks db.ExistingIfcId for entities with matching content, and returns
 * the match with the lowest id, creating and registering a new entity only when nothing matches.
 * Parsing, copying, hashing and deep comparison follow the same pattern as the fixture type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Obtevia;
using Expr = NotIfc;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcLightIntensityDistribution : IfcBase, IIfcLightDistributionDataSourceSelect
	{
		public readonly Entry<IfcLightDistributionCurveEnum> LightDistributionCurve;
		/// <summary>
		/// Its ids are the only references this entity reports.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>?> DistributionData;

		public override IfcClassId ClassId() => IfcClassId.IfcLightIntensityDistribution;
		/// <summary>
		/// Hashes the content and registers the object; the parser and AddCopyTo both create
		/// objects through here.
		/// </summary>
		public IfcLightIntensityDistribution(IfcDatabase database, IfcId id, Entry<IfcLightDistributionCurveEnum> lightDistributionCurve_1, Entry<ReadOnlyCollection<IfcId>?> distributionData_2) : this(database, id, lightDistributionCurve_1, distributionData_2, ComputeContentHash(lightDistributionCurve_1, distributionData_2))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Never registers, which lets Spawn build both its probe and the final item with a
		/// precomputed hash.
		/// </summary>
		private IfcLightIntensityDistribution(IfcDatabase database, IfcId id, Entry<IfcLightDistributionCurveEnum> lightDistributionCurve_1, Entry<ReadOnlyCollection<IfcId>?> distributionData_2, uint contentHash) : base(database, id, contentHash)
		{
			LightDistributionCurve = lightDistributionCurve_1;
			DistributionData = distributionData_2;
		}
		public static IfcLightIntensityDistribution Spawn(IfcDatabase db, Entry<IfcLightDistributionCurveEnum> lightDistributionCurve_1, Entry<ReadOnlyCollection<IfcId>?> distributionData_2)
		{
			var contentHash = ComputeContentHash(lightDistributionCurve_1, distributionData_2);
			// The probe has a null database and IfcId.Null and serves only as a lookup key; it is
			// never added to db.
			var sameContentAs = db.ExistingIfcId(new IfcLightIntensityDistribution(null!, IfcId.Null, lightDistributionCurve_1, distributionData_2, contentHash));
			// Several matches may exist, and the smallest id wins: with matches 12 and 7, object 7
			// is returned.
			if(sameContentAs is not null) return (IfcLightIntensityDistribution)db.GetObject(new IfcId(sameContentAs.Select(x => x.Id).Min()));
			// Built with the private constructor to reuse the hash, so AddToDatabase has to be
			// called explicitly on the next line.
			var item = new IfcLightIntensityDistribution(db, new IfcId(db.MaxIfcId()+1), lightDistributionCurve_1, distributionData_2, contentHash);
			item.AddToDatabase();
			return item;
		}
		/// <summary>
		/// With no GlobalId, attribute parsing starts at index 0.
		/// </summary>
		public static (bool Success, IfcBase Entity) TryLightIntensityDistributionFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var success = true;
			var i = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(i, out Entry<IfcLightDistributionCurveEnum> lightDistributionCurve_1))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightIntensityDistribution " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcLightDistributionCurveEnum> from " + i);
				lightDistributionCurve_1 = new Entry<IfcLightDistributionCurveEnum>(DataEntry.Null, IfcLightDistributionCurveEnum.NULL);
			}
			i = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(i, out Entry<ReadOnlyCollection<IfcId>?> distributionData_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightIntensityDistribution " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + i);
				distributionData_2 = new Entry<ReadOnlyCollection<IfcId>?>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			// Registered even when success is false.
			return (success, new IfcLightIntensityDistribution(database, id, lightDistributionCurve_1, distributionData_2));
		}
		public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCLIGHTINTENSITYDISTRIBUTION("
			+ LightDistributionCurve.ToIfcString() + ","
			+ DistributionData.ToIfcString()
			+ ");";
		/// <summary>
		/// Yields nothing when DistributionData is unset or its list is null; otherwise it yields
		/// the non-null ids in list order.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (DistributionData.Data == DataEntry.Value && DistributionData.Value is not null) foreach (var id in DistributionData.Value.Where(id => !id.IsNull)) yield return id;
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id_1 = IfcId.IfcIdCopy(map);
			var lightDistributionCurve_1 = LightDistributionCurve;
			var distributionData_2 = DistributionData.IfcIdCopy(map);
			var newItem = new IfcLightIntensityDistribution(other, id_1, lightDistributionCurve_1, distributionData_2);
		}
		/// <summary>
		/// With no GlobalId or OwnerHistory to compare, this reduces to SameContent.
		/// </summary>
		public override bool SameData(IIfcBase? item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase? item)
		{
			if (item is null) return false;
			if (!(item is IfcLightIntensityDistribution)) return false;
			var typedItem = (IfcLightIntensityDistribution)item;
			if (LightDistributionCurve != typedItem.LightDistributionCurve) return false;
			if (!DistributionData.ContentEquals(typedItem.DistributionData)) return false;
			return true;
		}
		private static uint ComputeContentHash(Entry<IfcLightDistributionCurveEnum> lightDistributionCurve_1, Entry<ReadOnlyCollection<IfcId>?> distributionData_2)
		{
			var crc = new Crc32();
			// The tag byte always goes in, and the value byte only when set, as in the fixture
			// type's enum hashing.
			crc.Add((byte)lightDistributionCurve_1.Data); if( lightDistributionCurve_1.Data == DataEntry.Value) crc.Add((byte)lightDistributionCurve_1.Value!);
			ImportExtensions.Add(crc, distributionData_2);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// The curve enum is hashed directly and the data list through the database, then this
		/// entity's add-on list is hashed.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.Add((byte)LightDistributionCurve.Data); if( LightDistributionCurve.Data == DataEntry.Value) crc.Add((byte)LightDistributionCurve.Value!);
			ImportDeepComparison.AddDeepHash(crc, Database, DistributionData, addOns);
			List<IfcId>? thisAddOnTo;
			thisAddOnTo = (addOns is not null && addOns.TryGetValue(IfcId, out var value1)) ? value1 : null;
			crc.Add(Database.DeepHashExpressSet(thisAddOnTo, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Compares the curve enum directly, then the data lists through each side's database, then
		/// both add-on lists.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
		{
			if( item is null) return false;
			if (!(item is IfcLightIntensityDistribution)) return false;
			var typedItem = (IfcLightIntensityDistribution)item;
			if (LightDistributionCurve != typedItem.LightDistributionCurve) return false;
			if (!ImportDeepComparison.DeepEquals(Database, DistributionData, thisAddOns, typedItem.Database, typedItem.DistributionData, itemAddOns)) return false;
			List<IfcId>? thisAddOnTo;
			thisAddOnTo = (thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var value1)) ? value1 : null;
			List<IfcId>? itemAddOnTo;
			itemAddOnTo = (itemAddOns is not null && itemAddOns.TryGetValue(typedItem.IfcId, out value1)) ? value1 : null;
			if (!Database.DeepEqualsExpressSet(thisAddOnTo, thisAddOns, typedItem.Database, itemAddOnTo, itemAddOns, true)) return false;
			return true;
		}
	}

}
