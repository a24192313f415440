/*
 * Defines the tendon anchor entity, which has nine attributes, and how it is created, parsed from
 * text, written back out, copied into another database, compared and hashed. Every construction
 * path ends in the public constructor, which computes a CRC-based content hash and registers the
 * object in its database. Spawn is the path for new objects: it rejects a global id that is
 * already in the database and takes the next free local id. The content hash, SameContent and
 * DeepEquals cover the same seven attributes. GlobalId and OwnerHistory are left out of all three
 * and are only checked by SameData.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// The class is sealed, so the `is IfcTendonAnchor` tests below are enough to exclude other
	/// classes, and no ClassId check is made.
	/// </summary>
	public sealed class IfcTendonAnchor : IfcReinforcingElement
	{
		public override IfcClassId ClassId() => IfcClassId.IfcTendonAnchor;
		#region Constructors

		/// <summary>
		/// The content hash is computed before the base constructor runs and uses every attribute
		/// except globalId and ownerHistory. AddToDatabase then registers the object, so import,
		/// Spawn and AddCopyTo all leave it in the given database.
		/// </summary>
		public IfcTendonAnchor(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9))
		{
			AddToDatabase();
		}
		/// <summary>
		/// This constructor only passes values to the base and does not register the object.
		/// </summary>
		private IfcTendonAnchor(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, contentHash)
		{
		}
		public static IfcTendonAnchor Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9)
		{
			// A global id that is already in the database is an error here. No existing object is
			// reused.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcTendonAnchor.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// The new local id is one past the current maximum; for example, if MaxIfcId() is 41,
			// the anchor gets 42.
			return new IfcTendonAnchor(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9);
		}

		#endregion Constructors
		#region Import

		/// <summary>
		/// data[0] is never read because the global id arrives already parsed in globalId_1.
		/// Positions 1 to 8 map in order to ownerHistory through steelGrade, and any position past
		/// the end of data is read as "$".
		/// </summary>
		public static (bool Parsed, IfcBase value) TryTendonAnchorFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool Parsed = true;
			string str = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(str, out ownerHistory_2))
			{
				// A parse failure does not stop the method. It logs the error, clears Parsed and
				// substitutes a Null entry, so every bad attribute is reported and the object is
				// still built and registered.
				Parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcTendonAnchor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(str, out name_3))
			{
				Parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcTendonAnchor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(str, out description_4))
			{
				Parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcTendonAnchor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> objectType_5;
			if (!ImportIO.TryFromIfcString(str, out objectType_5))
			{
				Parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcTendonAnchor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 5 < data.Count ? data[5] : "$";
			Entry<IfcId> objectPlacement_6;
			if (!ImportIO.TryFromIfcString(str, out objectPlacement_6))
			{
				Parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcTendonAnchor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 6 < data.Count ? data[6] : "$";
			Entry<IfcId> representation_7;
			if (!ImportIO.TryFromIfcString(str, out representation_7))
			{
				Parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcTendonAnchor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 7 < data.Count ? data[7] : "$";
			Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString(str, out tag_8))
			{
				Parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcTendonAnchor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 8 < data.Count ? data[8] : "$";
			Entry<IfcId> steelGrade_9;
			if (!ImportIO.TryFromIfcString(str, out steelGrade_9))
			{
				Parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcTendonAnchor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				steelGrade_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (Parsed, new IfcTendonAnchor(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9));
		}

		#endregion Import
		#region Export

		/// <summary>
		/// The attribute order matches the import indices. Select-typed attributes are resolved
		/// against Database, while OwnerHistory, ObjectPlacement and Representation are written as
		/// plain references.
		/// </summary>
		public override string ToString() => $"{IfcId.ToIfcString()}= IFCTENDONANCHOR({(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(ObjectType, Database)},{ImportIO.ToIfcString(ObjectPlacement)},{ImportIO.ToIfcString(Representation)},{ImportIO.SelectToIfcString(Tag, Database)},{ImportIO.SelectToIfcString(SteelGrade, Database)});";
		#endregion Export
		#region Properties
		/// <summary>
		/// This entity adds no references beyond those the base reports.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id, the entity's own and each referenced one, is translated through map.
			// GlobalId is carried over unchanged, and the public constructor registers the copy in
			// other.
			IfcId new_ifcId = IfcId.IfcIdCopy(map);
			Entry<IfcId> new_ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> new_name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> new_description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> new_objectType_5 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> new_objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> new_representation_7 = Representation.IfcIdCopy(map);
			Entry<IfcId> new_tag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> new_steelGrade_9 = SteelGrade.IfcIdCopy(map);
			new IfcTendonAnchor(other, new_ifcId, GlobalId, new_ownerHistory_2, new_name_3, new_description_4, new_objectType_5, new_objectPlacement_6, new_representation_7, new_tag_8, new_steelGrade_9);
		}

		#endregion Properties
		#region Compare
		/// <summary>
		/// Determines if this instance and another specified Class object have the same local ID, GlobalId and content.
		/// </summary>
		/// <param name="item">The Class object to compare to this instance.</param>
		/// <returns>true if the 2 instances have the same GlobalId and local ID and content ; otherwise, false.</returns>
		public override bool SameData(IIfcBase item)
		{
			// Both GlobalId and OwnerHistory must match before the content is compared.
			if (item is IfcTendonAnchor entity)
				if (GlobalId == entity.GlobalId)
					if (OwnerHistory == entity.OwnerHistory)
						return this.SameContent(entity);
			return false;
		}

		/// <summary>
		/// Determines if this instance and another specified Class object have the same content.
		/// </summary>
		/// <param name="item">The Class object to compare to this instance.</param>
		/// <returns>true if the 2 instances have the same content ; otherwise, false.</returns>
		public override bool SameContent(IIfcBase item)
		{
			// These are the same seven attributes that go into the content hash, so objects that
			// are equal here also share a content hash.
			if (item is IfcTendonAnchor entity)
				if (Name == entity.Name)
					if (Description == entity.Description)
						if (ObjectType == entity.ObjectType)
							if (ObjectPlacement == entity.ObjectPlacement)
								if (Representation == entity.Representation)
									if (Tag == entity.Tag)
										return SteelGrade == entity.SteelGrade;
			return false;
		}
		#endregion Compare
		#region Internals
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9)
		{
			// A CRC depends on input order, so attributes must be added in this fixed order for
			// equal content to give equal hashes.
			Crc32 contentHash = new Crc32();
			contentHash.Add(name_3);
			contentHash.Add(description_4);
			contentHash.Add(objectType_5);
			contentHash.Add(objectPlacement_6);
			contentHash.Add(representation_7);
			contentHash.Add(tag_8);
			contentHash.Add(steelGrade_9);
			return contentHash.Inverse;
		}
		/// <summary>
		/// A tendon anchor never attaches itself as an add-on to another entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// callAsAddOn is ignored here. Referenced attributes are hashed deeply through Database,
		/// and then the add-ons recorded for this IfcId are hashed as a set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 DSC = new Crc32();
			DSC.AddDeepHash(Database, Name, addOns);
			DSC.AddDeepHash(Database, Description, addOns);
			DSC.AddDeepHash(Database, ObjectType, addOns);
			DSC.AddDeepHash(Database, ObjectPlacement, addOns);
			DSC.AddDeepHash(Database, Representation, addOns);
			DSC.AddDeepHash(Database, Tag, addOns);
			DSC.AddDeepHash(Database, SteelGrade, addOns);
			// An object with no entry in addOns, or a null addOns, passes null, which is hashed as
			// its add-on set.
			List<IfcId> thisAddOn = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> _value) ? _value : null;
			DSC.Add(Database.DeepHashExpressSet(thisAddOn, addOns, true));
			return DSC.Inverse;
		}

		/// <summary>
		/// Both objects may live in different databases, so each reference is resolved in its own
		/// database before comparison. Add-ons are looked up under each side's own IfcId.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcTendonAnchor itemObject)) return false;
			if (!Database.DeepEquals(Name, thisAddOns, itemObject.Database, itemObject.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, itemObject.Database, itemObject.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, itemObject.Database, itemObject.ObjectType, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, itemObject.Database, itemObject.ObjectPlacement, itemAddOns)) return false;
			if (!Database.DeepEquals(Representation, thisAddOns, itemObject.Database, itemObject.Representation, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, itemObject.Database, itemObject.Tag, itemAddOns)) return false;
			if (!Database.DeepEquals(SteelGrade, thisAddOns, itemObject.Database, itemObject.SteelGrade, itemAddOns)) return false;
			List<IfcId> thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> _value) ? _value : null;
			List<IfcId> itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(itemObject.IfcId, out List<IfcId> _value2) ? _value2 : null;
			if (!Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, itemObject.Database, itemAddOn, itemAddOns, true)) return false;
			return true;
		}


		#endregion
	}
}
