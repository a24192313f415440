/*
 * Defines two IFC 2x3 entity classes, IfcPermit and IfcPerson, whose fields are Entry wrappers
 * holding references to other records in an IfcDatabase. Each class is built by parsing a list of
 * attribute strings, by a Spawn factory or by copying into another database, and its public
 * constructor computes a CRC32 content hash before registering the entity through AddToDatabase.
 * ToString writes the attributes back in the same positional order the parser reads them.
 * ReferencedIfcIds, SameData, SameContent, DeepHash and DeepEquals let the database walk
 * references and compare entities within one database or across two. Spawn differs between the
 * two: IfcPermit refuses a duplicate GlobalId, while IfcPerson returns an existing entity whose
 * content is equal.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static ImportIO;
using static NotIfc.ImportExtensions;
using static NotIfc.SharedExtensions;
using static NotIfc.ImportDeepComparison;
using static NotIfc.SharedDeepComparison;
namespace NotIfc.Ifc2x3
{
	// Type: PERMIT
	// ENTITY IfcPermit
	//  SUBTYPE OF(IfcControl);
	//    PermitID : IfcIdentifier;
	public sealed class IfcPermit : IfcControl
	{
		/// <summary>
		/// Entry holding the identifier reference, which counts as content: it feeds the content
		/// hash, SameContent, DeepHash and DeepEquals, and ReferencedIfcIds yields it only when
		/// Data is Value and the id is not null.
		/// </summary>
		public readonly Entry<IfcId> PermitID;/*IfcIdentifier*/
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcPermit;
		}
		/// <summary>
		/// The content hash covers only name, description, objectType and permitID, so two permits
		/// that differ only in GlobalId or OwnerHistory hash the same. AddToDatabase runs in the
		/// body, after the private constructor has assigned every field.
		/// </summary>
		public IfcPermit(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> permitID_6)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, permitID_6, ComputeContentHash(name_3, description_4, objectType_5, permitID_6)) { AddToDatabase(); }

		/// <summary>
		/// Assigns fields and passes the precomputed hash to IfcControl but does not register the
		/// entity; only the public constructor calls AddToDatabase.
		/// </summary>
		private IfcPermit(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> permitID_6, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
		{
			PermitID = permitID_6;
		}
		public static IfcPermit Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> permitID_6)
		{
			// A GlobalId already mapped to an id in db makes Spawn throw instead of creating a
			// second entity with the same guid.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcPermit.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			// The new id is one above the current maximum, for example 42 when MaxIfcId returns
			// 41.
			var id = new IfcId(db.MaxIfcId() + 1);
			return new IfcPermit(db, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, permitID_6);
		}

		/// <summary>
		/// Attribute positions start at 1 because position 0 is the GlobalId the caller has already
		/// parsed into globalId_1. The entity is always built and returned; the bool only reports
		/// whether every field parsed.
		/// </summary>
		public static (bool,IfcBase) TryPermitFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var separateSuccess = true;
			// A position beyond the end of data is read as "$", the STEP unset marker, so short
			// attribute lists are accepted. With three strings, positions 3, 4 and 5 all become
			// "$".
			var str = (1 < data.Count ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)) {
				separateSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcPermit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				// On a parse error the field becomes a Null entry and the error is sent to
				// Messages. Parsing then continues with the next field, so one call can report
				// several errors.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = (2 < data.Count ? data[2] : "$");
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3)) {
				separateSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcPermit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = (3 < data.Count ? data[3] : "$");
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4)) {
				separateSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcPermit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = (4 < data.Count ? data[4] : "$");
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5)) {
				separateSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcPermit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = (5 < data.Count ? data[5] : "$");
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> permitID_6)) {
				separateSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcPermit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				permitID_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// The public constructor registers the entity in database even when separateSuccess is
			// false.
			return (separateSuccess, new IfcPermit(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, permitID_6));
		}

		public override string ToString()
		{
			// Attributes are written in the same order the parser reads them. OwnerHistory uses
			// plain ToIfcString, while the label-like fields go through SelectToIfcString with
			// Database. The global:: qualifier resolves ImportIO from the global namespace.
			return ImportIO.ToIfcString(IfcId) + "= IFCPERMIT(" + global::ImportIO.ToIfcString(GlobalId)
				+ "," + ImportIO.ToIfcString(OwnerHistory)
				+ "," + ImportIO.SelectToIfcString(Name,Database)
				+ "," + ImportIO.SelectToIfcString(Description,Database)
				+ "," + ImportIO.SelectToIfcString(ObjectType,Database)
				+ "," + ImportIO.SelectToIfcString(PermitID,Database)
				+ ");";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Inherited references come first, then PermitID, so the order of the yielded ids
			// follows the attribute order.
			foreach (var id in base.ReferencedIfcIds()) { yield return id; }
			if(PermitID.Data == DataEntry.Value && !PermitID.Value.IsNull) { yield return PermitID.Value; }
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id, including this entity's own IfcId, is translated through map so the copy
			// refers to ids in other. GlobalId is passed on unchanged.
			var newIfcId = IfcId.IfcIdCopy(map);
			var newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var newName_3 = Name.IfcIdCopy(map);
			var newDescription_4 = Description.IfcIdCopy(map);
			var newObjectType_5 = ObjectType.IfcIdCopy(map);
			var newPermitID_6 = PermitID.IfcIdCopy(map);
			// The public constructor registers the copy in other, so nothing further is done with
			// it here.
			var c = new IfcPermit(other, newIfcId, GlobalId, newOwnerHistory_2, newName_3, newDescription_4, newObjectType_5, newPermitID_6);
		}
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcPermit item_Permit) {
				// Equal data means equal content plus the same GlobalId and OwnerHistory.
				return GlobalId == item_Permit.GlobalId && OwnerHistory == item_Permit.OwnerHistory && SameContent(item_Permit);
			} else { return false; }
		} /*If this IfcPermit  and specified IfcPermit are the same entity, but may have different content. */
		public override bool SameContent(IIfcBase item)
		{
			if(item is IfcPermit item_Permit) {
				// Entries are compared with ==. Because GlobalId and OwnerHistory are left out,
				// two distinct permits can have the same content.
				return Name == item_Permit.Name && Description == item_Permit.Description && ObjectType == item_Permit.ObjectType && PermitID == item_Permit.PermitID;
			} else { return false; }
		} /*If this IfcPermit  and specified IfcPermit IfcBase have the same content, but may differ in GlobalId. */
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> permitID_6)
		{
			// The four content fields are fed to the CRC in a fixed order. Reordering them changes
			// every stored hash.
			var crc32 = new Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(objectType_5);
			crc32.Add(permitID_6);
			return crc32.Inverse;
		}
		/// <summary>
		/// A permit never attaches itself to another entity, so it yields no ids.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Unlike ComputeContentHash, this follows each referenced entity into Database, so
		/// entities whose id numbering differs but whose referenced structure is equal can hash
		/// alike.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			crc32.AddDeepHash(Database, ObjectType, addOns);
			crc32.AddDeepHash(Database, PermitID, addOns);
			// addOns maps an entity id to the ids attached to it. When addOns is null or has no
			// entry for this IfcId, null is hashed as the add-on set.
			var addOn = (null != addOns && addOns.TryGetValue(IfcId, out List<IfcId> a)) ? a : null;
			crc32.Add(Database.DeepHashExpressSet(addOn, addOns, true));
			return crc32.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) { return false; }
			if (!(item is IfcPermit item_Permit)) { return false; }
			// Each field is resolved in its own entity's database, which lets a permit be compared
			// with one from another database. The method returns false at the first field that
			// differs.
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item_Permit.Database, item_Permit.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, item_Permit.Database, item_Permit.Description, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, item_Permit.Database, item_Permit.ObjectType, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, PermitID, thisAddOns, item_Permit.Database, item_Permit.PermitID, itemAddOns)) { return false; }
			// Each side looks up its add-ons under its own IfcId in its own map. A null map or a
			// missing key gives null for that side.
			var thisAddOn = (null != thisAddOns && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisA)) ? thisA : null; var itemAddOn = (null != itemAddOns && itemAddOns.TryGetValue(item_Permit.IfcId, out List<IfcId> itemA)) ? itemA : null;
			return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, item_Permit.Database, itemAddOn, itemAddOns, true);
		}
	} //IfcPermit

	// Type: PERSON
	//    Id : OPTIONAL IfcIdentifier;
	//   FamilyName : OPTIONAL IfcLabel;
	//   GivenName : OPTIONAL IfcLabel;
	//   MiddleNames : OPTIONAL LIST[1:?] OF IfcLabel;
	//   PrefixTitles : OPTIONAL LIST[1:?] OF IfcLabel;
	//   SuffixTitles : OPTIONAL LIST[1:?] OF IfcLabel;
	//   Roles : OPTIONAL LIST[1:?] OF IfcActorRole;
	//   Addresses : OPTIONAL SET[1:?] OF IfcAddress;
	public sealed class IfcPerson :  IfcBase, IIfcActorSelect, IIfcObjectReferenceSelect
	{
		/// <summary>
		/// This is the IFC Id attribute, a reference entry, and is distinct from IfcId, the
		/// entity's own record id in the database.
		/// </summary>
		public readonly Entry<IfcId> Id;/*IfcIdentifier*/
		public readonly Entry<IfcId> FamilyName;/*IfcLabel*/
		public readonly Entry<IfcId> GivenName;/*IfcLabel*/
		/// <summary>
		/// The four label lists, Roles and Addresses are entries wrapping read-only id collections.
		/// A parse failure stores EmptyIfcIdCollection with Data set to Null.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> MiddleNames;/*IfcLabel*/ // LIST [1:?] OF
		public readonly Entry<ReadOnlyCollection<IfcId>> PrefixTitles;/*IfcLabel*/ // LIST [1:?] OF
		public readonly Entry<ReadOnlyCollection<IfcId>> SuffixTitles;/*IfcLabel*/ // LIST [1:?] OF
		public readonly Entry<ReadOnlyCollection<IfcId>> Roles;/*IfcActorRole*/ // LIST [1:?] OF
		public readonly Entry<ReadOnlyCollection<IfcId>> Addresses;/*IfcAddress*/ // SET [1:?] OF
		public override IfcClassId ClassId() { return IfcClassId.IfcPerson; }
		/// <summary>
		/// The hash covers all eight attributes, because a person has no GlobalId. The public
		/// constructor registers itself through AddToDatabase.
		/// </summary>
		public IfcPerson(IfcDatabase database, IfcId id, Entry<IfcId> id_1, Entry<IfcId> familyName_2, Entry<IfcId> givenName_3, Entry<ReadOnlyCollection<IfcId>> middleNames_4, Entry<ReadOnlyCollection<IfcId>> prefixTitles_5, Entry<ReadOnlyCollection<IfcId>> suffixTitles_6, Entry<ReadOnlyCollection<IfcId>> roles_7, Entry<ReadOnlyCollection<IfcId>> addresses_8)
			: this(database, id, id_1, familyName_2, givenName_3, middleNames_4, prefixTitles_5, suffixTitles_6, roles_7, addresses_8, ComputeContentHash(id_1, familyName_2, givenName_3, middleNames_4, prefixTitles_5, suffixTitles_6, roles_7, addresses_8)) { AddToDatabase(); }

		/// <summary>
		/// This constructor does not register the entity. Spawn uses it both for an unregistered
		/// probe with a null database and for a new entity that it registers itself.
		/// </summary>
		private IfcPerson(IfcDatabase database, IfcId id, Entry<IfcId> id_1, Entry<IfcId> familyName_2, Entry<IfcId> givenName_3, Entry<ReadOnlyCollection<IfcId>> middleNames_4, Entry<ReadOnlyCollection<IfcId>> prefixTitles_5, Entry<ReadOnlyCollection<IfcId>> suffixTitles_6, Entry<ReadOnlyCollection<IfcId>> roles_7, Entry<ReadOnlyCollection<IfcId>> addresses_8, uint contentHash)
			: base(database, id, contentHash)
		{
			Id = id_1;
			FamilyName = familyName_2;
			GivenName = givenName_3;
			MiddleNames = middleNames_4;
			PrefixTitles = prefixTitles_5;
			SuffixTitles = suffixTitles_6;
			Roles = roles_7;
			Addresses = addresses_8;
		}
		public static IfcPerson Spawn(IfcDatabase db, Entry<IfcId> id_1, Entry<IfcId> familyName_2, Entry<IfcId> givenName_3, Entry<ReadOnlyCollection<IfcId>> middleNames_4, Entry<ReadOnlyCollection<IfcId>> prefixTitles_5, Entry<ReadOnlyCollection<IfcId>> suffixTitles_6, Entry<ReadOnlyCollection<IfcId>> roles_7, Entry<ReadOnlyCollection<IfcId>> addresses_8)
		{
			// The hash is computed once and shared by the probe and any new entity, so it is not
			// recomputed.
			var contentHash = ComputeContentHash(id_1, familyName_2, givenName_3, middleNames_4, prefixTitles_5, suffixTitles_6, roles_7, addresses_8);
			// The probe carries only content and IfcId.Null, so db.ExistingIfcId can look for an
			// equal entity without the probe joining db.
			var existing = db.ExistingIfcId(new IfcPerson(null, IfcId.Null, id_1, familyName_2, givenName_3, middleNames_4, prefixTitles_5, suffixTitles_6, roles_7, addresses_8, contentHash));
			// With no match, a new person gets MaxIfcId()+1. AddToDatabase is called explicitly
			// because the private constructor does not call it.
			if (existing is null) {
				var ifcId = new IfcId(db.MaxIfcId() + 1);
				var ifc = new IfcPerson(db, ifcId, id_1, familyName_2, givenName_3, middleNames_4, prefixTitles_5, suffixTitles_6, roles_7, addresses_8, contentHash);
				ifc.AddToDatabase();
				return ifc;
			}
			// When several entities match, the one with the smallest id is returned; for ids 12
			// and 7, Spawn returns entity 7.
			var ifcId2 = new IfcId(existing.Select(x => x.Id).Min());
			return (IfcPerson)db.GetObject(ifcId2);
		}

		/// <summary>
		/// A person has no GlobalId, so its attributes start at position 0. Missing positions are
		/// read as "$", and a failed field is logged and set to Null while parsing continues.
		/// </summary>
		public static (bool,IfcBase) TryPersonFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
		{
			var separateSuccess = true;
			var str = (0 < data.Count ? data[0] : "$");
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> v_id_1)) {
				separateSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcPerson " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				v_id_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = (1 < data.Count ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> v_familyName_2)) {
				separateSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcPerson " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				v_familyName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = (2 < data.Count ? data[2] : "$");
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> v_givenName_3)) {
				separateSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcPerson " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				v_givenName_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = (3 < data.Count ? data[3] : "$");
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> v_middleNames_4)) {
				separateSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcPerson " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				// A failed collection field keeps an empty collection rather than null as its
				// value, with Data set to Null.
				v_middleNames_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
			}
			str = (4 < data.Count ? data[4] : "$");
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> v_prefixTitles_5)) {
				separateSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcPerson " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				v_prefixTitles_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
			}
			str = (5 < data.Count ? data[5] : "$");
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> v_suffixTitles_6)) {
				separateSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcPerson " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				v_suffixTitles_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
			}
			str = (6 < data.Count ? data[6] : "$");
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> v_roles_7)) {
				separateSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcPerson " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				v_roles_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
			}
			str = (7 < data.Count ? data[7] : "$");
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> v_addresses_8)) {
				separateSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcPerson " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				v_addresses_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
			}
			return (separateSuccess, new IfcPerson(database, id, v_id_1, v_familyName_2, v_givenName_3, v_middleNames_4, v_prefixTitles_5, v_suffixTitles_6, v_roles_7, v_addresses_8));
		}

		public override string ToString()
		{
			// Roles and Addresses are written with ToIfcString, while the other fields go through
			// SelectToIfcString with Database.
			return ImportIO.ToIfcString(IfcId) + "= IFCPERSON(" + ImportIO.SelectToIfcString(Id,Database)
				+ "," + ImportIO.SelectToIfcString(FamilyName,Database)
				+ "," + ImportIO.SelectToIfcString(GivenName,Database)
				+ "," + ImportIO.SelectToIfcString(MiddleNames,Database)
				+ "," + ImportIO.SelectToIfcString(PrefixTitles,Database)
				+ "," + ImportIO.SelectToIfcString(SuffixTitles,Database)
				+ "," + ImportIO.ToIfcString(Roles)
				+ "," + ImportIO.ToIfcString(Addresses)
				+ ");";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// References are yielded in attribute order. Single entries count only when Data is
			// Value and the id is not null, collection entries only when the collection is not
			// null, and null ids inside a collection are skipped.
			if(Id.Data == DataEntry.Value && !Id.Value.IsNull) { yield return Id.Value; }
			if(FamilyName.Data == DataEntry.Value && !FamilyName.Value.IsNull) { yield return FamilyName.Value; }
			if(GivenName.Data == DataEntry.Value && !GivenName.Value.IsNull) { yield return GivenName.Value; }
			if(MiddleNames.Data == DataEntry.Value && MiddleNames.Value  != null) { foreach( var id in MiddleNames.Value.Where(id => !id.IsNull)) { yield return id; } }
			if(PrefixTitles.Data == DataEntry.Value && PrefixTitles.Value  != null) { foreach( var id in PrefixTitles.Value.Where(id => !id.IsNull)) { yield return id; } }
			if(SuffixTitles.Data == DataEntry.Value && SuffixTitles.Value  != null) { foreach( var id in SuffixTitles.Value.Where(id => !id.IsNull)) { yield return id; } }
			if(Roles.Data == DataEntry.Value && Roles.Value  != null) { foreach( var id in Roles.Value.Where(id => !id.IsNull)) { yield return id; } }
			if(Addresses.Data == DataEntry.Value && Addresses.Value  != null) { foreach( var id in Addresses.Value.Where(id => !id.IsNull)) { yield return id; } }
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Collections are translated through map along with the single references, so every id
			// the copy holds belongs to other. The constructor registers the copy there.
			var newIfcId = IfcId.IfcIdCopy(map);
			var newId = Id.IfcIdCopy(map);
			var newFamilyName_2 = FamilyName.IfcIdCopy(map);
			var newGivenName_3 = GivenName.IfcIdCopy(map);
			var newMiddleNames_4 = MiddleNames.IfcIdCopy(map);
			var newPrefixTitles_5 = PrefixTitles.IfcIdCopy(map);
			var newSuffixTitles_6 = SuffixTitles.IfcIdCopy(map);
			var newRoles_7 = Roles.IfcIdCopy(map);
			var newAddresses_8 = Addresses.IfcIdCopy(map);
			var c = new IfcPerson(other, newIfcId, newId, newFamilyName_2, newGivenName_3, newMiddleNames_4, newPrefixTitles_5, newSuffixTitles_6, newRoles_7, newAddresses_8);
		}
		public override bool SameData(IIfcBase item)
		{
			// With no GlobalId or OwnerHistory to tell two persons apart, equal data reduces to
			// equal content.
			return SameContent(item);
		} /*If this IfcPerson  and specified IfcPerson are the same entity, but may have different content. */
		public override bool SameContent(IIfcBase item)
		{
			if(item is IfcPerson item_Person) {
				// Single references are compared with ==, while the six collections use
				// ContentEquals.
				return Id == item_Person.Id && FamilyName == item_Person.FamilyName && GivenName == item_Person.GivenName && MiddleNames.ContentEquals(item_Person.MiddleNames) && PrefixTitles.ContentEquals(item_Person.PrefixTitles) && SuffixTitles.ContentEquals(item_Person.SuffixTitles) && Roles.ContentEquals(item_Person.Roles) && Addresses.ContentEquals(item_Person.Addresses);
			} else { return false; }
		} /*If this IfcPerson  and specified IfcPerson IfcBase have the same content, but may differ in GlobalId. */
		private static uint ComputeContentHash(Entry<IfcId> id_1, Entry<IfcId> familyName_2, Entry<IfcId> givenName_3, Entry<ReadOnlyCollection<IfcId>> middleNames_4, Entry<ReadOnlyCollection<IfcId>> prefixTitles_5, Entry<ReadOnlyCollection<IfcId>> suffixTitles_6, Entry<ReadOnlyCollection<IfcId>> roles_7, Entry<ReadOnlyCollection<IfcId>> addresses_8)
		{
			// All eight attributes are fed in a fixed order. This is the same hash Spawn gives the
			// probe, so a change here also changes duplicate detection.
			var crc32 = new Crc32();
			crc32.Add(id_1);
			crc32.Add(familyName_2);
			crc32.Add(givenName_3);
			crc32.Add(middleNames_4);
			crc32.Add(prefixTitles_5);
			crc32.Add(suffixTitles_6);
			crc32.Add(roles_7);
			crc32.Add(addresses_8);
			return crc32.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			crc32.AddDeepHash(Database, Id, addOns);
			crc32.AddDeepHash(Database, FamilyName, addOns);
			crc32.AddDeepHash(Database, GivenName, addOns);
			crc32.AddDeepHash(Database, MiddleNames, addOns);
			crc32.AddDeepHash(Database, PrefixTitles, addOns);
			crc32.AddDeepHash(Database, SuffixTitles, addOns);
			crc32.AddDeepHash(Database, Roles, addOns);
			crc32.AddDeepHash(Database, Addresses, addOns);
			// The add-on set stored under this person's IfcId is hashed after the attributes; null
			// addOns or a missing key hashes null.
			var addOn = (null != addOns && addOns.TryGetValue(IfcId, out List<IfcId> a)) ? a : null;
			crc32.Add(Database.DeepHashExpressSet(addOn, addOns, true));
			return crc32.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) { return false; }
			if (!(item is IfcPerson item_Person)) { return false; }
			// Each attribute is resolved in its own side's database, and the first mismatch
			// returns false before the add-on sets are compared.
			if (!ImportDeepComparison.DeepEquals(Database, Id, thisAddOns, item_Person.Database, item_Person.Id, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, FamilyName, thisAddOns, item_Person.Database, item_Person.FamilyName, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, GivenName, thisAddOns, item_Person.Database, item_Person.GivenName, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, MiddleNames, thisAddOns, item_Person.Database, item_Person.MiddleNames, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, PrefixTitles, thisAddOns, item_Person.Database, item_Person.PrefixTitles, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, SuffixTitles, thisAddOns, item_Person.Database, item_Person.SuffixTitles, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Roles, thisAddOns, item_Person.Database, item_Person.Roles, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Addresses, thisAddOns, item_Person.Database, item_Person.Addresses, itemAddOns)) { return false; }
			var thisAddOn = (null != thisAddOns && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisA)) ? thisA : null; var itemAddOn = (null != itemAddOns && itemAddOns.TryGetValue(item_Person.IfcId, out List<IfcId> itemA)) ? itemA : null;
			return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, item_Person.Database, itemAddOn, itemAddOns, true);
		}
		/// <summary>
		/// Each enumeration scans every IfcPersonAndOrganization in Database and keeps those whose
		/// ThePerson has a Value equal to this IfcId. The cost grows with the number of such
		/// entities, and the result is not cached.
		/// </summary>
		public IEnumerable<IfcPersonAndOrganization> EngagedIn { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcPersonAndOrganization).Select(x => (IfcPersonAndOrganization)x).Where(x => x.ThePerson.Data == DataEntry.Value && x.ThePerson.Value == IfcId); } } //Inverse SET [0:?] OF IfcPersonAndOrganization FOR ThePerson
	} //IfcPerson
} //NotIfc
