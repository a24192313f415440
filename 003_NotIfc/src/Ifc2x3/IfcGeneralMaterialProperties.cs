/*
 * Holds general material figures (molecular weight, porosity, mass density) tied to a material
 * reference, and has no GUID of its own. Unlike the GUID-bearing types, Spawn deduplicates by
 * content: it builds an unregistered probe, asks the database for records with matching content
 * and reuses the one with the lowest id. AddOnTo reports the material this record hangs off, and
 * DeepHash and DeepEquals leave that material out when called with callAsAddOn set.
 */
using System;
using System.Collections.Generic;
using Obtevia;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcGeneralMaterialProperties : IfcMaterialProperties
	{
		public override IfcClassId ClassId() { return IfcClassId.IfcGeneralMaterialProperties; }
		public readonly Entry<double> MolecularWeight;
		public readonly Entry<double> Porosity;
		public readonly Entry<double> MassDensity;
		
		/// <summary>
		/// Hashes the content, then registers through AddToDatabase; parsing and AddCopyTo build
		/// through this constructor.
		/// </summary>
		public IfcGeneralMaterialProperties(IfcDatabase database, IfcId id, Entry<IfcId> material_1, Entry<double> molecularWeight_2, Entry<double> porosity_3, Entry<double> massDensity_4)
		: this ( database, id, material_1 , molecularWeight_2 , porosity_3 , massDensity_4, ComputeContentHash(material_1 , molecularWeight_2 , porosity_3 , massDensity_4 ) )
		{
			AddToDatabase();
		}
		
		/// <summary>
		/// Leaves the object unregistered, which Spawn relies on both for its probe with a null
		/// database and for the new entity it registers itself.
		/// </summary>
		private IfcGeneralMaterialProperties(IfcDatabase database, IfcId id, Entry<IfcId> material_1, Entry<double> molecularWeight_2, Entry<double> porosity_3, Entry<double> massDensity_4, uint contentHash)
			: base ( database , id , material_1, contentHash )
		{
			this.MolecularWeight = molecularWeight_2;
			this.Porosity = porosity_3;
			this.MassDensity = massDensity_4;
		}
		
		public static IfcGeneralMaterialProperties Spawn(IfcDatabase db, Entry<IfcId> material_1, Entry<double> molecularWeight_2, Entry<double> porosity_3, Entry<double> massDensity_4)
		{
			uint contentHash = ComputeContentHash(material_1 , molecularWeight_2 , porosity_3 , massDensity_4 );
			// The probe has a null database and IfcId.Null and is never added; it only carries
			// content and hash for the lookup, and a null result means no match.
			var matchContent = db.ExistingIfcId(new IfcGeneralMaterialProperties(null, IfcId.Null, material_1 , molecularWeight_2 , porosity_3 , massDensity_4 , contentHash));
			if(matchContent != null)
			{
				// With matches of ids 12 and 7, the record with id 7 is returned, so the lowest
				// matching id wins.
				return (IfcGeneralMaterialProperties) db.GetObject(new IfcId(matchContent.Min(x => x.Id)));
			}
			// Reuses the hash already computed; AddToDatabase is called explicitly next because
			// the private constructor does not register.
			var newEntity = new IfcGeneralMaterialProperties( db, new IfcId(db.MaxIfcId() + 1), material_1 , molecularWeight_2 , porosity_3 , massDensity_4, contentHash );
			newEntity.AddToDatabase();
			return newEntity;
		}
		
		/// <summary>
		/// With no GUID field, parsing starts at data[0] with the material, and globalId_1 is not
		/// read. Failed fields log a warning, clear valid and default to Null, with 0 as the
		/// placeholder number for the doubles.
		/// </summary>
		public static (bool valid, IfcBase obj) TryGeneralMaterialPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool valid = true;
			string property;
			property = data.Count > 0 ? data[0] : "$";
			Entry<IfcId> material_1;
			if(!ImportIO.TryFromIfcString(property, out material_1))
			{
				valid &= false;
				Messages.Handle(Messages.Type.Warning, "IfcGeneralMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + property);
				material_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			property = data.Count > 1 ? data[1] : "$";
			Entry<double> molecularWeight_2;
			if(!ImportIO.TryFromIfcString(property, out molecularWeight_2))
			{
				valid &= false;
				Messages.Handle(Messages.Type.Warning, "IfcGeneralMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + property);
				molecularWeight_2 = new Entry<double>(DataEntry.Null, 0);
			}
			
			property = data.Count > 2 ? data[2] : "$";
			Entry<double> porosity_3;
			if(!ImportIO.TryFromIfcString(property, out porosity_3))
			{
				valid &= false;
				Messages.Handle(Messages.Type.Warning, "IfcGeneralMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + property);
				porosity_3 = new Entry<double>(DataEntry.Null, 0);
			}
			
			property = data.Count > 3 ? data[3] : "$";
			Entry<double> massDensity_4;
			if(!ImportIO.TryFromIfcString(property, out massDensity_4))
			{
				valid &= false;
				Messages.Handle(Messages.Type.Warning, "IfcGeneralMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + property);
				massDensity_4 = new Entry<double>(DataEntry.Null, 0);
			}
			return (valid, new IfcGeneralMaterialProperties(database, id, material_1, molecularWeight_2, porosity_3, massDensity_4));
		}
		
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= " + "IFCGENERALMATERIALPROPERTIES(" + Material.ToIfcString() + "," + MolecularWeight.ToIfcString() + "," + Porosity.ToIfcString() + "," + MassDensity.ToIfcString() + ");"; }
		
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach(IfcId id in base.ReferencedIfcIds())
			yield return id;
		}
		
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id_save = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> material_1_save = ImportExtensions.IfcIdCopy(Material, map);
			new IfcGeneralMaterialProperties(other, id_save , material_1_save , MolecularWeight , Porosity , MassDensity );
		}
		
		public override bool SameData(IIfcBase item)
		{
			// With no GUID or owner history, identity and content are the same check.
			return SameContent(item);
		}
		
		public override bool SameContent(IIfcBase item)
		{
			return item is IfcGeneralMaterialProperties i &&
			       Material == i.Material &&
			       MolecularWeight == i.MolecularWeight &&
			       Porosity == i.Porosity &&
			       MassDensity == i.MassDensity &&
			 true;
		}
		
		private static uint ComputeContentHash(Entry<IfcId> material_1, Entry<double> molecularWeight_2, Entry<double> porosity_3, Entry<double> massDensity_4)
		{
			Crc32 hash = new Crc32();
			ImportIO.Add(hash, material_1);
			ImportIO.Add(hash, molecularWeight_2);
			ImportIO.Add(hash, porosity_3);
			ImportIO.Add(hash, massDensity_4);
			return hash.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			// A material holding a non-null id makes this record an add-on of that material;
			// otherwise it attaches to nothing.
			if (Material.Data == DataEntry.Value && !Material.Value.IsNull)
			{
				return new[] { Material.Value };
			}
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 hash = new Crc32();
			// When hashed as an add-on, the Material reference is skipped, so the hash does not
			// lead back into the material it is attached to.
			if (!callAsAddOn)
			ImportDeepComparison.AddDeepHash(hash, Database, Material, addOns);
			// The doubles are hashed by value, with no database lookup.
			ImportIO.Add(hash, MolecularWeight);
			ImportIO.Add(hash, Porosity);
			ImportIO.Add(hash, MassDensity);
			List<IfcId> items;
			// Add-ons attached to this record itself are still folded in, keyed by its own IfcId.
			List<IfcId> additionalPropertySetItems = addOns != null && addOns.TryGetValue(IfcId, out items) ? items : null;
			hash.Add(Database.DeepHashExpressSet(additionalPropertySetItems, addOns, callAsAddOn: true));
			return hash.Inverse;
		}
			
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcGeneralMaterialProperties down)) return false;
// Same rule as DeepHash: when compared as an add-on, Material is not compared at all.
if (!callAsAddOn) if (!Database.DeepEquals(Material, thisAddOns, down.Database, down.Material, itemAddOns)) return false;
// The doubles compare directly through Entry's operator, not through the database.
if (MolecularWeight != down.MolecularWeight) return false;
if (Porosity != down.Porosity) return false;
if (MassDensity != down.MassDensity) return false;
			List<IfcId> items;
			List<IfcId> additionalPropertySetItems = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out items) ? items : null;
			List<IfcId> itemItems;
			List<IfcId> itemAdditionalPropertySetItems = itemAddOns != null && itemAddOns.TryGetValue(down.IfcId, out itemItems) ? itemItems : null;
			if(!Database.DeepEqualsExpressSet(additionalPropertySetItems, thisAddOns, down.Database, itemAdditionalPropertySetItems, itemAddOns, callAsAddOn: true)) return false;
			return true;
		}

	}
}
