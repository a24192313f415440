/*
 * Holds one entity that adds a single numeric attribute to the inherited linear-element
 * attributes, and moves it between text records, databases and comparisons. Every instance is
 * finished by the public constructor, which hashes the content attributes and then registers the
 * object; Spawn, the string parser and AddCopyTo all go through it. The shallow hash and
 * SameContent both leave out GlobalId and OwnerHistory, and SameData adds those two back on top.
 * DeepHash and DeepEquals follow id-valued attributes through the database and include any add-on
 * entities listed for this id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using ImportIO = NotIfc.ImportIO;
using NotIfc;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcAlignmentCant : IfcLinearElement
	{
		/// <summary>
		/// Optional numeric attribute and the only one this class adds; as a plain
		/// Entry&lt;double&gt; it is never remapped on copy and is compared and hashed as a value.
		/// </summary>
		public readonly Entry<double> RailHeadDistance;

		public override IfcClassId ClassId() { return IfcClassId.IfcAlignmentCant; }

		/// <summary>
		/// Hashes the six content attributes, leaving out GlobalId and OwnerHistory so that the
		/// hash covers the same set SameContent compares, and then registers the finished object.
		/// </summary>
		public IfcAlignmentCant(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<double> railHeadDistance_8) : this (database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, railHeadDistance_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, railHeadDistance_8)) 
		{
			// Runs only after the private constructor has set every field, so the database
			// receives a complete object together with its hash.
			AddToDatabase();
		}

		/// <summary>
		/// Assigns fields only and does not call AddToDatabase itself; the public constructor does
		/// that once this one returns.
		/// </summary>
		private IfcAlignmentCant(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<double> railHeadDistance_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash) 
		{
			RailHeadDistance = railHeadDistance_8;
		}

		/// <summary>
		/// Allocates the next id above the database's current maximum; with a maximum of 41, the
		/// new entity gets id 42.
		/// </summary>
		public static IfcAlignmentCant Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<double> railHeadDistance_8)
		{
			// A GlobalId may occur only once per database, so a duplicate throws instead of
			// creating a second entity with the same guid.
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception("IfcAlignmentCant.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcAlignmentCant(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, railHeadDistance_8);
		}

		/// <summary>
		/// Index 0 of data is not read, because the guid arrives already parsed in globalId_1;
		/// indices 1 to 7 map in order to the remaining seven attributes.
		/// </summary>
		public static (bool, IfcBase) TryAlignmentCantFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string str;
			bool ok = true;
			// A missing trailing attribute is read as "$", so a short record gives the same result
			// as an explicit "$" rather than an index error.
			str = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)) 
			{
				// A failed attribute is logged, replaced by a Null entry and clears ok, and
				// parsing carries on so the caller still gets an entity.
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlignmentCant " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3)) 
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlignmentCant " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4)) 
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlignmentCant " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5)) 
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlignmentCant " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = (5 < data.Count) ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6)) 
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlignmentCant " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7)) 
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlignmentCant " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = (7 < data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<double> railHeadDistance_8)) 
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlignmentCant " + id.ToIfcString() + " : Cannot parse Entry<double> from " + str);
				railHeadDistance_8 = new Entry<double>(DataEntry.Null, 0.0);
			}
			// Uses the public constructor, so the entity is registered even when ok is false.
			return (ok, new IfcAlignmentCant(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, railHeadDistance_8));
		}

		/// <summary>
		/// Writes the attributes in the order the parser reads them; Name, Description and
		/// ObjectType go through SelectToIfcString with the database, and the others are written
		/// from the entry alone.
		/// </summary>
		public override string ToString() { return this.IfcId.ToIfcString() + "= IFCALIGNMENTCANT(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.ToIfcString(RailHeadDistance) + ");"; }

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// RailHeadDistance holds no id, so only the references the base class reports are
			// returned.
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Translates this entity's id and each id-valued attribute through map; GlobalId and
		/// RailHeadDistance carry over unchanged, and the public constructor registers the copy in
		/// other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var copyId = this.IfcId.IfcIdCopy(map);
			var copyOwnerHistory = OwnerHistory.IfcIdCopy(map);
			var copyName = Name.IfcIdCopy(map);
			var copyDescription = Description.IfcIdCopy(map);
			var copyObjectType = ObjectType.IfcIdCopy(map);
			var copyObjectPlacement = ObjectPlacement.IfcIdCopy(map);
			var copyRepresentation = Representation.IfcIdCopy(map);
			new IfcAlignmentCant(other, copyId, GlobalId, copyOwnerHistory, copyName, copyDescription, copyObjectType, copyObjectPlacement, copyRepresentation, RailHeadDistance);
		}

		public override bool SameData(IIfcBase item) 
		{
			// Identity-level equality: the guid and the owner history must match as well as the
			// content.
			return item is IfcAlignmentCant castItem && GlobalId == castItem.GlobalId && OwnerHistory == castItem.OwnerHistory && SameContent(castItem);
		}

		public override bool SameContent(IIfcBase item) 
		{
			// Compares exactly the attributes ComputeContentHash hashes, so entities that compare
			// equal here also get equal content hashes.
			return item is IfcAlignmentCant castItem && Name == castItem.Name && Description == castItem.Description && ObjectType == castItem.ObjectType && ObjectPlacement == castItem.ObjectPlacement && Representation == castItem.Representation && RailHeadDistance == castItem.RailHeadDistance;
		}

		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<double> railHeadDistance_8)
		{
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(objectPlacement_6);
			crc.Add(representation_7);
			crc.Add(railHeadDistance_8);
			return crc.Inverse;
		}

		/// <summary>
		/// This entity attaches to no other entity, so it contributes no add-on targets.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// GlobalId and OwnerHistory are left out; the id-valued attributes are hashed through
		/// AddDeepHash with the database, and RailHeadDistance is hashed as a plain value.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ObjectType, addOns);
			crc.AddDeepHash(Database, ObjectPlacement, addOns);
			crc.AddDeepHash(Database, Representation, addOns);
			crc.Add(RailHeadDistance);
			// Add-ons listed for this id are hashed as one set and folded in; a null map or a
			// missing entry passes null instead.
			var cIfcProperties = (addOns != null && addOns.TryGetValue(this.IfcId, out var cIfcPropertiesStar)) ? cIfcPropertiesStar : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, cIfcProperties, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Checks the attributes in the same order as DeepHash and returns false at the first
		/// mismatch, then compares the add-on sets of both sides last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcAlignmentCant castItem))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, castItem.Database, castItem.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, castItem.Database, castItem.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, castItem.Database, castItem.ObjectType, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, castItem.Database, castItem.ObjectPlacement, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, castItem.Database, castItem.Representation, itemAddOns))
				return false;
			if (RailHeadDistance != castItem.RailHeadDistance)
				return false;
			// Each side looks up its add-ons in its own map under its own id, because the two
			// entities can sit in different databases with different ids.
			var cIfcProperties = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var cIfcPropertiesStar)) ? cIfcPropertiesStar : null;
			var cIfcPropertieT = (itemAddOns != null && itemAddOns.TryGetValue(castItem.IfcId, out var cIfcPropertieS)) ? cIfcPropertieS : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, cIfcProperties, thisAddOns, castItem.Database, cIfcPropertieT, itemAddOns, true);
		}
	}
}
