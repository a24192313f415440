/*
 * Defines a material profile set, which holds a name, a description, a list of profile ids and a
 * composite profile id, and covers its construction, parsing, printing, copying and comparison. It
 * follows the single profile's pattern. A private helper stores the fields and passes a CRC32
 * content hash to the base, and the public constructor then calls AddToDatabase. Spawn first asks
 * the database for matching ids and returns the lowest before it creates a new set. The class is
 * sealed, so a type test alone identifies it.
 */
using System.Collections.Generic; // for IEnumerable<>
using System.Collections.ObjectModel; // for ReadOnlyCollection<>
using System.Linq; // for Cast<>

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>IfcMaterialProfileSet</summary>
	public sealed partial class IfcMaterialProfileSet
	{
		/// <summary>Name</summary>
		public readonly Entry<IfcId> Name;
		/// <summary>Description</summary>
		public readonly Entry<IfcId> Description;
		/// <summary>MaterialProfiles</summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> MaterialProfiles;
		/// <summary>CompositeProfile</summary>
		public readonly Entry<IfcId> CompositeProfile;

		/// <summary>Constructor</summary>
		public IfcMaterialProfileSet(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> materialProfiles_3, Entry<IfcId> compositeProfile_4) : this(database, id, name_1, description_2, materialProfiles_3, compositeProfile_4, ComputeContentHash(name_1, description_2, materialProfiles_3, compositeProfile_4))
		{
			// Runs only after all four fields are stored, so AddToDatabase sees a complete object.
			// Parsing and copying both rely on this.
			AddToDatabase();
		}

		/// <summary>Constructor helper</summary>
		IfcMaterialProfileSet(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> materialProfiles_3, Entry<IfcId> compositeProfile_4, uint contentHash) : base(database, id, contentHash)
		{
			Name = name_1; Description = description_2; MaterialProfiles = materialProfiles_3; CompositeProfile = compositeProfile_4;
		}


		/// <summary>Auto-completing constructor</summary>
		public static IfcMaterialProfileSet Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> materialProfiles_3, Entry<IfcId> compositeProfile_4)
		{
			// Computed once and shared by the probe and any new object.
			var contentHash = ComputeContentHash(name_1, description_2, materialProfiles_3, compositeProfile_4);
			// The probe goes through the helper with no database and IfcId.Null, so it never
			// reaches AddToDatabase.
			var existing = db.ExistingIfcId(new IfcMaterialProfileSet(null, IfcId.Null, name_1, description_2, materialProfiles_3, compositeProfile_4, contentHash));
			if (existing != null)
				return db.GetObject(new IfcId(existing.Select(x => x.Id).Min())) as IfcMaterialProfileSet;
			// The new id is one above the current maximum.
			var newObject = new IfcMaterialProfileSet(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, materialProfiles_3, compositeProfile_4, contentHash);
			newObject.AddToDatabase();
			return newObject;
		}

		/// <summary>Auto-completing constructor helper</summary>
		public static (bool success, IfcBase entity) TryMaterialProfileSetFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
		{
			// Reads the four positional fields in order. Positions beyond the end of data are read
			// as "$".
			var success = true; string temp;
			temp = 0 < data.Count ? data[0] : "$"; Entry<IfcId> name_1; if (!ImportIO.TryFromIfcString(temp, out name_1)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfileSet " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			temp = 1 < data.Count ? data[1] : "$"; Entry<IfcId> description_2; if (!ImportIO.TryFromIfcString(temp, out description_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfileSet " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp); description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// A list that fails to parse falls back to EmptyIfcIdCollection under a Null marker
			// instead of a null collection.
			temp = 2 < data.Count ? data[2] : "$"; Entry<ReadOnlyCollection<IfcId>> materialProfiles_3; if (!ImportIO.TryFromIfcString(temp, out materialProfiles_3)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfileSet " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + temp); materialProfiles_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			temp = 3 < data.Count ? data[3] : "$"; Entry<IfcId> compositeProfile_4; if (!ImportIO.TryFromIfcString(temp, out compositeProfile_4)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfileSet " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp); compositeProfile_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// Built with the public constructor, so the set is added even if success is false.
			return (success, new IfcMaterialProfileSet(database, id, name_1, description_2, materialProfiles_3, compositeProfile_4));
		}

		/// <summary>ToString</summary>
		public override string ToString()
		{
			// Writes the fields in the order the parser reads them. Only Name and Description use
			// SelectToIfcString.
			return IfcId.ToIfcString() + "= IFCMATERIALPROFILESET(" + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + MaterialProfiles.ToIfcString() + "," + CompositeProfile.ToIfcString() + ");";
		}

		/// <summary>Referenced IfcIds (used for data integrity checks)</summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (Name.HasValue) if (!Name.Value.IsNull) yield return Name.Value;
			if (Description.HasValue) if (!Description.Value.IsNull) yield return Description.Value;
			// The list is flattened, skipping a null collection and null ids. For example, a set
			// holding profiles 5 and 9 yields 5 and then 9.
			if (MaterialProfiles.HasValue) if (null != MaterialProfiles.Value) foreach (var id in MaterialProfiles.Value.Where(id => !id.IsNull)) yield return id;
			if (CompositeProfile.HasValue) if (!CompositeProfile.Value.IsNull) yield return CompositeProfile.Value;
		}

		/// <summary>Copies this object with its references to another database</summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newId = IfcId.IfcIdCopy(map);
			var newName_1 = Name.IfcIdCopy(map);
			var newDescription_2 = Description.IfcIdCopy(map);
			// The whole list is mapped in one call, which covers every member id.
			var newMaterialProfiles_3 = MaterialProfiles.IfcIdCopy(map);
			var newCompositeProfile_4 = CompositeProfile.IfcIdCopy(map);
			new IfcMaterialProfileSet(other, newId, newName_1, newDescription_2, newMaterialProfiles_3, newCompositeProfile_4);
		}

		/// <summary>Checks if two IfcObjects have the same data (i.e. ignoring IfcId)</summary>
		public override bool SameData(IIfcBase item) => SameContent(item);

		/// <summary>Checks if two IfcObjects have the same content (i.e. using Equals)</summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is null) return false;
			if (!(item is IfcMaterialProfileSet other)) return false;
			// Assumed same class to ClassId is irrelevant
			if (Name != other.Name) return false;
			if (Description != other.Description) return false;
			// The list is compared with ContentEquals, while the single-id fields use the Entry
			// inequality operator.
			if (!MaterialProfiles.ContentEquals(other.MaterialProfiles)) return false;
			if (CompositeProfile != other.CompositeProfile) return false;
			return true;
		}

		/// <summary>Computes the ContentHash for this object</summary>
		static uint ComputeContentHash(Entry<IfcId> Name_1, Entry<IfcId> Description_2, Entry<ReadOnlyCollection<IfcId>> MaterialProfiles_3, Entry<IfcId> CompositeProfile_4)
		{
			var crc32 = new Obtevia.Crc32();
			ImportIO.Add(crc32, Name_1);
			ImportIO.Add(crc32, Description_2);
			// The list goes through ImportExtensions.Add rather than ImportIO.Add. The call order
			// fixes the hash that Spawn's lookup relies on.
			ImportExtensions.Add(crc32, MaterialProfiles_3);
			ImportIO.Add(crc32, CompositeProfile_4);
			return crc32.Inverse;
		}
	}
}
