/*
 * Models a light intensity distribution: a curve enum plus a collection of ids pointing to
 * distribution data objects. It carries no guid, so Spawn deduplicates by content instead. Spawn
 * builds a detached probe with a null database, asks the database for ids with equal content, and
 * returns the lowest one; otherwise it creates and adds a new object. SameData reduces to
 * SameContent, and the hash, copy and deep comparison methods cover the same two attributes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcLightIntensityDistribution : IfcBase, IIfcLightDistributionDataSourceSelect, IEquatable<IIfcBase>
	{
		public readonly Entry<IfcLightDistributionCurveEnum> LightDistributionCurve;
		/// <summary>
		/// This is the only attribute that holds ids, so it alone feeds ReferencedIfcIds and is the
		/// only field remapped by AddCopyTo.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> DistributionData;
		public IfcLightIntensityDistribution(IfcDatabase database, IfcId id, Entry<IfcLightDistributionCurveEnum> lightDistributionCurve_1, Entry<ReadOnlyCollection<IfcId>> distributionData_2) : this(database, id, lightDistributionCurve_1, distributionData_2, ComputeContentHash(lightDistributionCurve_1, distributionData_2))
		{
			AddToDatabase();
		}

		public override IfcClassId ClassId() => IfcClassId.IfcLightIntensityDistribution;

		/// <summary>
		/// This constructor does not add the object to the database. Spawn relies on that to build
		/// a probe with a null database, and then to build the new object before adding it
		/// explicitly.
		/// </summary>
		private IfcLightIntensityDistribution(IfcDatabase database, IfcId id, Entry<IfcLightDistributionCurveEnum> lightDistributionCurve_1, Entry<ReadOnlyCollection<IfcId>> distributionData_2, uint contentHash) : base(database, id, contentHash)
		{
				LightDistributionCurve = lightDistributionCurve_1;
			DistributionData = distributionData_2;
		}

		public static IfcLightIntensityDistribution Spawn(IfcDatabase db, Entry<IfcLightDistributionCurveEnum> lightDistributionCurve_1, Entry<ReadOnlyCollection<IfcId>> distributionData_2)
		{
			// The hash is computed once and shared by the probe and the new object.
			uint contentHashCode = ComputeContentHash(lightDistributionCurve_1, distributionData_2);
			// Search matching IfcLightIntensityDistribution in db
			// Spawn is called by external applications : the existing items are NOT necessarily sorted, so use ExistingIfcId and Min
			IEnumerable<IfcId> existing_candidates = db.ExistingIfcId(new IfcLightIntensityDistribution(null, IfcId.Null, lightDistributionCurve_1, distributionData_2, contentHashCode));
			// A non-null result means at least one object with matching content already exists.
			if(existing_candidates!=null)
			{
				// The lowest id wins. For example, candidates 12 and 7 give 7, so repeated calls
				// return the same object.
				IfcId id = new IfcId(existing_candidates.Select(x=>x.Id).Min());
				return (IfcLightIntensityDistribution)db.GetObject(id);
			}

			int maxIfcId = db.MaxIfcId();
			IfcId newId = new IfcId(maxIfcId + 1);

			IfcLightIntensityDistribution newObject = new IfcLightIntensityDistribution(db, newId, lightDistributionCurve_1, distributionData_2, contentHashCode);
			// The private constructor skipped this step, so it has to be done here.
			newObject.AddToDatabase();
			return newObject;
		}

		/// <summary>
		/// The guid parameter is discarded, and parsing starts at index 0 because there is no guid
		/// attribute.
		/// </summary>
		public static (bool parseOk, IfcBase obj) TryLightIntensityDistributionFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid _, List<string> data)
		{
			bool parseOk_1 = true;
			string entry_2 = data.Count > 0 ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(entry_2, out Entry<IfcLightDistributionCurveEnum> val_3))
			{
				parseOk_1 = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightIntensityDistribution " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcLightDistributionCurveEnum> from " + entry_2);
				val_3 = new Entry<IfcLightDistributionCurveEnum>(DataEntry.Null, IfcLightDistributionCurveEnum.NULL);
			}
			entry_2 = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(entry_2, out Entry<ReadOnlyCollection<IfcId>> val_4))
			{
				parseOk_1 = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightIntensityDistribution " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + entry_2);
				val_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			// As with other parsed objects, it is constructed and added even when parseOk_1 is
			// false.
			return (parseOk_1, new IfcLightIntensityDistribution(database, id, val_3, val_4));
		}

		public override string ToString()
		{
			return this.IfcId.ToIfcString() + "= IFCLIGHTINTENSITYDISTRIBUTION(" + LightDistributionCurve.ToIfcString() + "," + DistributionData.ToIfcString() + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Nothing is yielded when the collection is unset or null, and null ids inside it are
			// skipped.
			if (DistributionData.Data == DataEntry.Value && DistributionData.Value != null)
				foreach (var id in DistributionData.Value)
					if (!id.IsNull)
						yield return id;
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id_1 = SharedExtensions.IfcIdCopy(this.IfcId, map);
			Entry<ReadOnlyCollection<IfcId>> distributionData_2 = ImportExtensions.IfcIdCopy(DistributionData, map);
			// The enum is copied as it is, and only the id collection goes through map.
			IfcLightIntensityDistribution copy = new IfcLightIntensityDistribution(other, id_1, LightDistributionCurve, distributionData_2);
		}

		public override bool SameData(IIfcBase item)
		{
			return this.SameContent(item); // No GlobalId no OwnerHistory
		}

		public override bool SameContent(IIfcBase item)
		{
			if(item!=null && item is IfcLightIntensityDistribution t && LightDistributionCurve==t.LightDistributionCurve && DistributionData.ContentEquals(t.DistributionData)) return true;
			return false;
		}

		/// <summary>
		/// The hash is built from the state byte, the enum value when present, and then the id
		/// collection.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcLightDistributionCurveEnum> lightDistributionCurve_1, Entry<ReadOnlyCollection<IfcId>> distributionData_2)
		{
			Obtevia.Crc32 c = new Obtevia.Crc32();
			c.Add((byte)lightDistributionCurve_1.Data);
			if (lightDistributionCurve_1.Data == DataEntry.Value)
			{
				c.Add((byte)lightDistributionCurve_1.Value); // IfcLightDistributionCurveEnum : enum
			}
			ImportExtensions.Add(c, distributionData_2);
			return c.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 c = new Obtevia.Crc32();
			c.Add((byte)LightDistributionCurve.Data);
			if (LightDistributionCurve.Data == DataEntry.Value)
			{
				c.Add((byte)LightDistributionCurve.Value); // IfcLightDistributionCurveEnum : enum
			}
			ImportDeepComparison.AddDeepHash(c, Database, DistributionData, addOns);
			// Special for CallAsAddOn : do not compare AddOns
			List<IfcId> sortedAddOns = addOns!=null && addOns.TryGetValue(this.IfcId, out List<IfcId> aos) ? aos : null;
			// The add-on list is hashed with true so that nested add-ons are not followed, and
			// DeepEquals mirrors this.
			c.Add(SharedDeepComparison.DeepHashExpressSet(Database, sortedAddOns, addOns, true));
			return c.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcLightIntensityDistribution other)) return false;
			if (LightDistributionCurve != other.LightDistributionCurve) return false;
			if (!ImportDeepComparison.DeepEquals(Database, DistributionData, thisAddOns, other.Database, other.DistributionData, itemAddOns)) return false;
			// Special for CallAsAddOn : do not compare AddOns
			List<IfcId> sortedAddOns = thisAddOns!=null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> aos0) ? aos0 : null;
			List<IfcId> sortedAddOnsOther = itemAddOns!=null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> aos1) ? aos1 : null;
			// A null list on either side counts as an empty add-on set.
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, sortedAddOns, thisAddOns, other.Database, sortedAddOnsOther, itemAddOns, true)) return false;
			return true;
		}
	}
}
