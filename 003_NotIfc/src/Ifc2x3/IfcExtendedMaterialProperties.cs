/*
 * Represents a set of extended material properties that belongs to a material, with parsing,
 * serialization, copying, and shallow and deep comparison. Objects of this type carry no GlobalId
 * and are deduplicated. Spawn hashes the content, probes the database with an unregistered object,
 * and returns the existing match with the smallest id before creating anything new. Equality is
 * purely content based, since SameData defers to SameContent. AddOnTo names Material as the owner,
 * and the deep hash and deep comparison leave Material out when called as an add-on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc2x3
{
	public sealed class IfcExtendedMaterialProperties: IfcMaterialProperties
	{
		/// <summary>
		/// Property ids, handled with the ExpressSet variants in hashing and comparison.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> ExtendedProperties;
		public readonly Entry<IfcId> Description;
		public readonly Entry<IfcId> Name;
		public override IfcClassId ClassId() { return IfcClassId.IfcExtendedMaterialProperties; }

		/// <summary>
		/// Hashes all four attributes, Material included, then registers the object.
		/// </summary>
		public IfcExtendedMaterialProperties(IfcDatabase database, IfcId id,
			Entry<IfcId> material_1, Entry<ReadOnlyCollection<IfcId>> extendedProperties_2, Entry<IfcId> description_3, Entry<IfcId> name_4)
			:this(database, id, material_1, extendedProperties_2, description_3, name_4,
			ComputeContentHash(material_1, extendedProperties_2, description_3, name_4))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Does not register the object, which lets Spawn build a probe with a null database and a
		/// null id.
		/// </summary>
		private IfcExtendedMaterialProperties(IfcDatabase database, IfcId id,
						Entry<IfcId> material_1, Entry<ReadOnlyCollection<IfcId>> extendedProperties_2, Entry<IfcId> description_3, Entry<IfcId> name_4, uint contentHash)
			: base(database, id, material_1, contentHash)
		{
        ExtendedProperties = extendedProperties_2;
        Description = description_3;
        Name = name_4;
		}

		/// <summary>
		/// Returns an existing object with identical content if there is one, so repeated calls
		/// with the same arguments yield the same object. If matches exist with ids 7 and 12, the
		/// object with id 7 is returned.
		/// </summary>
		public static IfcExtendedMaterialProperties Spawn(IfcDatabase db, Entry<IfcId> material_1, Entry<ReadOnlyCollection<IfcId>> extendedProperties_2, Entry<IfcId> description_3, Entry<IfcId> name_4)
		{
				uint contentHash = ComputeContentHash(material_1, extendedProperties_2, description_3, name_4);
				// The probe comes from the private constructor and never enters the database; a
				// null result from ExistingIfcId is taken as no match.
				IEnumerable<IfcId> objects = db.ExistingIfcId(new IfcExtendedMaterialProperties(null, IfcId.Null, material_1, extendedProperties_2, description_3, name_4, contentHash));
				if (objects != null)
				{
					return (IfcExtendedMaterialProperties)db.GetObject(new IfcId(objects.Select(x => x.Id).Min()));
				}
			// The hash is already known, so the private constructor is used and registration is
			// done explicitly on the next line.
			IfcExtendedMaterialProperties newObject = new IfcExtendedMaterialProperties(db, new IfcId(db.MaxIfcId()+1), material_1, extendedProperties_2, description_3, name_4, contentHash);
			newObject.AddToDatabase();
			return newObject;
		}

		/// <summary>
		/// Reads slots 0 to 3; globalId_1 is unused because this entity has no GlobalId. Missing
		/// slots read as "$", and a failed slot is logged, replaced by a null entry and clears
		/// status, but the object is still built and registered.
		/// </summary>
		public static (bool, IfcBase) TryExtendedMaterialPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool status = true;
			string s = (0 < data.Count) ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> material_1))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcExtendedMaterialProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				material_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> extendedProperties_2))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcExtendedMaterialProperties " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				extendedProperties_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_3))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcExtendedMaterialProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				description_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_4))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcExtendedMaterialProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				name_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (status, new IfcExtendedMaterialProperties(database, id, material_1, extendedProperties_2, description_3, name_4));
		}


		public override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCEXTENDEDMATERIALPROPERTIES(" +
					Material.ToIfcString() +"," +
					ExtendedProperties.ToIfcString() +"," +
					Description.SelectToIfcString(Database) +"," +
					Name.SelectToIfcString(Database) +");";
		}

		/// <summary>
		/// Yields the base references, then each non-null id in ExtendedProperties, then the
		/// Description and Name ids when they are set and non-null.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId id in base.ReferencedIfcIds()) yield return id;
				if (ExtendedProperties.Data == DataEntry.Value && ExtendedProperties.Value != null)
				{
					foreach (IfcId id in ExtendedProperties.Value.Where(id => !id.IsNull)) yield return id;
				}
				if (Description.Data == DataEntry.Value) { IfcId id = Description.Value; if (!id.IsNull) yield return Description.Value; }
				if (Name.Data == DataEntry.Value) { IfcId id = Name.Value; if (!id.IsNull) yield return Name.Value; }
		}


		/// <summary>
		/// Copies through map into other via the public constructor, which registers the copy
		/// without the deduplication that Spawn performs.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id =  IfcId.IfcIdCopy(map);
			Entry<IfcId> material_1 = Material.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> extendedProperties_2 = ExtendedProperties.IfcIdCopy(map);
			Entry<IfcId> description_3 = Description.IfcIdCopy(map);
			Entry<IfcId> name_4 = Name.IfcIdCopy(map);
			new IfcExtendedMaterialProperties(other, id, material_1, extendedProperties_2, description_3, name_4);

		}


		/// <summary>
		/// There is no GlobalId or owner history to compare, so full equality is content equality.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcExtendedMaterialProperties A && 
			Material == A.Material && ExtendedProperties.ContentEqualsExpressSet(A.ExtendedProperties) && Description == A.Description && 
			Name == A.Name)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Material is part of the content here, so two objects that differ only in Material hash
		/// differently.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> material_1, Entry<ReadOnlyCollection<IfcId>> extendedProperties_2, Entry<IfcId> description_3, Entry<IfcId> name_4)
		{
			Crc32 crc = new Crc32();
			crc.Add(material_1);
			crc.AddExpressSet(extendedProperties_2);
			crc.Add(description_3);
			crc.Add(name_4);
		return crc.Inverse;
		}

		/// <summary>
		/// Returns the Material id when it is set and non-null, marking this object as an add-on of
		/// that material; otherwise returns an empty sequence.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
				if (Material.Data == DataEntry.Value && Material.Value is IfcId matId)
				{
					if (!matId.IsNull) return new IfcId[] { Material.Value };
				}
				return Enumerable.Empty<IfcId>();
		}


		/// <summary>
		/// Material is left out when callAsAddOn is true, which is the case where this object is
		/// hashed as an add-on of the material that AddOnTo names. The remaining attributes and
		/// this object's own add-ons are always included.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
				Crc32 crc = new Crc32();
				if (!callAsAddOn)
				{
					crc.AddDeepHash(Database, Material, addOns);
				}
				crc.AddDeepHashExpressSet(Database, ExtendedProperties, addOns);
				crc.AddDeepHash(Database, Description, addOns);
				crc.AddDeepHash(Database, Name, addOns);
				List<IfcId> hashIds = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ids2)) ? ids2 : null;
				crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, hashIds, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Mirrors DeepHash, skipping Material under callAsAddOn, so objects that compare
		/// deep-equal also produce equal deep hashes.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null) return false;
			if (!(item is IfcExtendedMaterialProperties B)) return false;
			if (!callAsAddOn && !ImportDeepComparison.DeepEquals(Database, Material                , thisAddOns, B.Database, B.Material                , itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, ExtendedProperties         , thisAddOns, B.Database, B.ExtendedProperties         , itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(               Database, Description             , thisAddOns, B.Database, B.Description             , itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(               Database, Name                    , thisAddOns, B.Database, B.Name                    , itemAddOns)) return false;

			List<IfcId> hashIds = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> ids2)) ? ids2 : null;
			List<IfcId> bashIds = (itemAddOns != null && itemAddOns.TryGetValue(B.IfcId, out List<IfcId> ids3)) ? ids3 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, hashIds, thisAddOns, B.Database, bashIds, itemAddOns, true);
		}
	}
}
