/*
 * Defines a material profile's stored fields and how it is created, parsed, printed, copied and
 * compared. Every construction path ends in the protected helper, which sets the six readonly
 * fields and hands a CRC32 content hash to the base. The public constructor and Spawn then call
 * AddToDatabase; the lookup probe in Spawn is built without that call. ComputeContentHash is the
 * one place the hash is derived, so the constructor, the probe and the new object in Spawn all get
 * the same value for equal fields.
 */
using System.Collections.Generic; // for IEnumerable<>
using System.Linq; // for Cast<>

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>IfcMaterialProfile</summary>
	public partial class IfcMaterialProfile
	{
		/// <summary>Name</summary>
		public readonly Entry<IfcId> Name;
		/// <summary>Description</summary>
		public readonly Entry<IfcId> Description;
		/// <summary>Material</summary>
		public readonly Entry<IfcId> Material;
		/// <summary>Profile</summary>
		public readonly Entry<IfcId> Profile;
		/// <summary>Priority</summary>
		public readonly Entry<int> Priority;
		/// <summary>Category</summary>
		public readonly Entry<IfcId> Category;

		/// <summary>Constructor</summary>
		public IfcMaterialProfile(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> material_3, Entry<IfcId> profile_4, Entry<int> priority_5, Entry<IfcId> category_6) : this(database, id, name_1, description_2, material_3, profile_4, priority_5, category_6, ComputeContentHash(name_1, description_2, material_3, profile_4, priority_5, category_6))
		{
			// Runs after the helper has stored every field and the base has the hash, so
			// AddToDatabase sees a fully built object. The parser and AddCopyTo both go through
			// this constructor and depend on this call.
			AddToDatabase();
		}

		/// <summary>Constructor helper</summary>
		protected IfcMaterialProfile(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> material_3, Entry<IfcId> profile_4, Entry<int> priority_5, Entry<IfcId> category_6, uint contentHash) : base(database, id, contentHash)
		{
			// The fields are readonly and set only here, so changing a profile means building a
			// new entity.
			Name = name_1; Description = description_2; Material = material_3; Profile = profile_4; Priority = priority_5; Category = category_6;
		}


		/// <summary>Auto-completing constructor</summary>
		public static IfcMaterialProfile Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> material_3, Entry<IfcId> profile_4, Entry<int> priority_5, Entry<IfcId> category_6)
		{
			// The hash is computed once and shared by the probe and any new object, rather than
			// recomputed by the public constructor.
			var contentHash = ComputeContentHash(name_1, description_2, material_3, profile_4, priority_5, category_6);
			// The probe is built through the helper with no database and IfcId.Null, so
			// AddToDatabase is never called for it. It only carries the fields and hash for the
			// lookup.
			var existing = db.ExistingIfcId(new IfcMaterialProfile(null, IfcId.Null, name_1, description_2, material_3, profile_4, priority_5, category_6, contentHash));
			// If there are matches, the lowest id among them is used. For example, matches 7 and
			// 12 return the object with id 7.
			if (existing != null)
				return db.GetObject(new IfcId(existing.Select(x => x.Id).Min())) as IfcMaterialProfile;
			// The new id is one above the current maximum, for example 41 becomes 42.
			var newObject = new IfcMaterialProfile(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, material_3, profile_4, priority_5, category_6, contentHash);
			// The helper constructor does not call AddToDatabase, so the call is made here
			// explicitly.
			newObject.AddToDatabase();
			return newObject;
		}

		/// <summary>Auto-completing constructor helper</summary>
		public static (bool success, IfcBase entity) TryMaterialProfileFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
		{
			// Reads the six positional fields in order. A position missing from data is read as
			// "$", the STEP notation for an unset value, so a short list still yields an entity.
			var success = true; string temp;
			// A field that fails to parse logs an error, clears success and falls back to a Null
			// entry. The remaining fields are still read.
			temp = 0 < data.Count ? data[0] : "$"; Entry<IfcId> name_1; if (!ImportIO.TryFromIfcString(temp, out name_1)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfile " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			temp = 1 < data.Count ? data[1] : "$"; Entry<IfcId> description_2; if (!ImportIO.TryFromIfcString(temp, out description_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfile " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp); description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			temp = 2 < data.Count ? data[2] : "$"; Entry<IfcId> material_3; if (!ImportIO.TryFromIfcString(temp, out material_3)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfile " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp); material_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			temp = 3 < data.Count ? data[3] : "$"; Entry<IfcId> profile_4; if (!ImportIO.TryFromIfcString(temp, out profile_4)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfile " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp); profile_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// Priority is the only numeric field, and its fallback is 0 under a Null marker.
			temp = 4 < data.Count ? data[4] : "$"; Entry<int> priority_5; if (!ImportIO.TryFromIfcString(temp, out priority_5)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfile " + id.ToIfcString() + " : Cannot parse Entry<int> from " + temp); priority_5 = new Entry<int>(DataEntry.Null, 0); }
			temp = 5 < data.Count ? data[5] : "$"; Entry<IfcId> category_6; if (!ImportIO.TryFromIfcString(temp, out category_6)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfile " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp); category_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// The entity is built with the public constructor, so AddToDatabase is called even
			// when success is false. Callers must check the flag themselves.
			return (success, new IfcMaterialProfile(database, id, name_1, description_2, material_3, profile_4, priority_5, category_6));
		}

		/// <summary>ToString</summary>
		public override string ToString()
		{
			// Writes the fields in the order the parser reads them. Name, Description and Category
			// go through SelectToIfcString with the database, while Material, Profile and Priority
			// use plain ToIfcString.
			return IfcId.ToIfcString() + "= IFCMATERIALPROFILE(" + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + Material.ToIfcString() + "," + Profile.ToIfcString() + "," + Priority.ToIfcString() + "," + Category.SelectToIfcString(Database) + ");";
		}

		/// <summary>Referenced IfcIds (used for data integrity checks)</summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Lazily yields only references that have a value and a non-null id. Priority is an
			// integer and is never yielded.
			if (Name.HasValue) if (!Name.Value.IsNull) yield return Name.Value;
			if (Description.HasValue) if (!Description.Value.IsNull) yield return Description.Value;
			if (Material.HasValue) if (!Material.Value.IsNull) yield return Material.Value;
			if (Profile.HasValue) if (!Profile.Value.IsNull) yield return Profile.Value;
			if (Category.HasValue) if (!Category.Value.IsNull) yield return Category.Value;
		}

		/// <summary>Copies this object with its references to another database</summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id, including this entity's own, is translated through map before the copy is
			// built in other.
			var newId = IfcId.IfcIdCopy(map);
			var newName_1 = Name.IfcIdCopy(map);
			var newDescription_2 = Description.IfcIdCopy(map);
			var newMaterial_3 = Material.IfcIdCopy(map);
			var newProfile_4 = Profile.IfcIdCopy(map);
			var newCategory_6 = Category.IfcIdCopy(map);
			// Priority holds no reference and is reused unchanged. The public constructor calls
			// AddToDatabase on the other database, so nothing needs to be returned.
			new IfcMaterialProfile(other, newId, newName_1, newDescription_2, newMaterial_3, newProfile_4, Priority, newCategory_6);
		}

		/// <summary>Checks if two IfcObjects have the same data (i.e. ignoring IfcId)</summary>
		public override bool SameData(IIfcBase item) => SameContent(item);

		/// <summary>Checks if two IfcObjects have the same content (i.e. using Equals)</summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is null) return false;
			if (!(item is IfcMaterialProfile other)) return false;
			// Rejects an instance that passes the type test but reports a different ClassId.
			if (IfcClassId.IfcMaterialProfile != other.ClassId()) return false;
			// Fields are compared with the Entry inequality operator. They are the same six fields
			// that feed the content hash.
			if (Name != other.Name) return false;
			if (Description != other.Description) return false;
			if (Material != other.Material) return false;
			if (Profile != other.Profile) return false;
			if (Priority != other.Priority) return false;
			if (Category != other.Category) return false;
			return true;
		}

		/// <summary>Computes the ContentHash for this object</summary>
		static uint ComputeContentHash(Entry<IfcId> Name_1, Entry<IfcId> Description_2, Entry<IfcId> Material_3, Entry<IfcId> Profile_4, Entry<int> Priority_5, Entry<IfcId> Category_6)
		{
			// The order of these calls fixes the hash value. Reordering or adding fields changes
			// the hash of every profile, and with it what Spawn finds as existing.
			var crc32 = new Obtevia.Crc32();
			ImportIO.Add(crc32, Name_1);
			ImportIO.Add(crc32, Description_2);
			ImportIO.Add(crc32, Material_3);
			ImportIO.Add(crc32, Profile_4);
			ImportIO.Add(crc32, Priority_5);
			ImportIO.Add(crc32, Category_6);
			return crc32.Inverse;
		}
	}
}
