/*
 * Defines the railing type entity: its predefined-type attribute plus the type attributes it
 * passes to its base class, with ways to create, parse, write, copy and compare it. Each instance
 * carries a content hash over every attribute except GlobalId and OwnerHistory. The public
 * constructor computes that hash and registers the object in its database. The private constructor
 * only fills fields. Spawn and the string parser build new objects. AddCopyTo and SpawnDeepCopyTo
 * move an object into another database, and SpawnDeepCopyTo reuses a deep-equal object there
 * instead of duplicating it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	public sealed class IfcRailingType : IfcBuildingElementType
	{
		/// <summary>
		/// The only attribute this type adds to its base. Unlike the id-valued attributes it holds
		/// an enum value, so the copy methods pass it through without remapping.
		/// </summary>
		public readonly Entry<IfcRailingTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcRailingType; }

		/// <summary>
		/// Computes the content hash from the same attributes that SameContent compares, then
		/// registers the new object through AddToDatabase; every public creation path ends up here.
		/// </summary>
		public IfcRailingType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRailingTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10
		)) { AddToDatabase(); }

		/// <summary>
		/// Does not register the object, so SpawnDeepCopyTo can use it with a null database to
		/// build a lookup probe from a precomputed hash.
		/// </summary>
		private IfcRailingType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRailingTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			this.PredefinedType = predefinedType_10;
		}

		public static IfcRailingType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRailingTypeEnum> predefinedType_10
		)
		{
			// A guid may identify only one object per database, so a duplicate throws instead of
			// being silently added.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcRailingType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one past the database's current maximum, e.g. a maximum of 41 gives id
			// 42.
			return new IfcRailingType( db,new IfcId( db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		
		/// <summary>
		/// Reads attributes from data at indices 1 to 9; index 0 is not read here because the guid
		/// arrives as globalId_1. A failed attribute is logged, set to a null entry, and success is
		/// cleared, while parsing continues. As a result every bad attribute is reported, and the
		/// object is still built and registered through the public constructor.
		/// </summary>
		public static (bool success, IfcBase item) TryRailingTypeFromIfcString (IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var success = true;
			string s;
			// A missing trailing index is read as "$", e.g. a list of 5 items leaves indices 5 to
			// 9 as "$".
			s = ( 1 < data.Count ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcRailingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = ( 2 < data.Count ? data[2] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcRailingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = ( 3 < data.Count ? data[3] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcRailingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = ( 4 < data.Count ? data[4] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcRailingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = ( 5 < data.Count ? data[5] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcRailingType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+s);
				// A failed collection falls back to an empty id collection rather than a null
				// reference, so later set operations still get a collection.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = ( 6 < data.Count ? data[6] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcRailingType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+s);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = ( 7 < data.Count ? data[7] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcRailingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = ( 8 < data.Count ? data[8] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcRailingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = ( 9 < data.Count ? data[9] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcRailingTypeEnum> predefinedType_10))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcRailingType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcRailingTypeEnum> from "+s);
				predefinedType_10 = new Entry<IfcRailingTypeEnum>(DataEntry.Null, IfcRailingTypeEnum.NULL);
			}
			return (success, new IfcRailingType(database,id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}
		public override string ToString()
		{
			// Attributes are written in the same order the parser reads them. Name, Description,
			// ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with the
			// database, because their id may have to be resolved to decide how it is written.
			return IfcId.ToIfcString()+"= IFCRAILINGTYPE(" +GlobalId.ToIfcString()+ "," +OwnerHistory.ToIfcString()+ "," +Name.SelectToIfcString(Database)+ "," +Description.SelectToIfcString(Database)+ "," +ApplicableOccurrence.SelectToIfcString(Database)+ "," +HasPropertySets.ToIfcString()+ "," +RepresentationMaps.ToIfcString()+ "," +Tag.SelectToIfcString(Database)+ "," +ElementType.SelectToIfcString(Database)+ "," + PredefinedType.ToIfcString()+ ");"
			;
		}

		/// <summary>
		/// PredefinedType holds no id, so the references are exactly those of the base attributes.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// This object's own id is looked up in map, and the result becomes the copy's id,
			// passed as the constructor's id argument.
			var globalId_1 = this.IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			var elementType_9 = ElementType.IfcIdCopy(map);
			// The public constructor registers the copy in other, so the result needs no storing.
			// GlobalId and PredefinedType are carried over unchanged.
			new	IfcRailingType(other,globalId_1,GlobalId,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,PredefinedType);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An id already in map has been copied or matched, so repeated visits through shared
			// references do nothing.
			if( !map.ContainsKey( IfcId)) {
					// Referenced objects are spawned first, so these variables hold ids that are
					// valid in target before the hash and probe are built.
					var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns,target,targetAddOns,map);
					var name_3 = Name.IfcIdSpawn(Database, thisAddOns,target,targetAddOns,map);
					var description_4 = Description.IfcIdSpawn(Database, thisAddOns,target,targetAddOns,map);
					var applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns,target,targetAddOns,map);
					var hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns,target,targetAddOns,map);
					var representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns,target,targetAddOns,map);
					var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns,target,targetAddOns,map);
					var elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns,target,targetAddOns,map);
					// Keeps the original guid unless target already uses it, in which case a fresh
					// one is generated.
					var globalId_1 = target.GetIfcIdForGuid( GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
					var hash = ComputeContentHash(name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,PredefinedType);
					// ExistingIfcId is given a probe with a null database and the precomputed
					// hash, and it yields candidate ids in target or null.
					var same = target.ExistingIfcId( new IfcRailingType(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, hash));
					if( same != null) {
						// Candidates are tried in ascending id order, so when several are
						// deep-equal the lowest id is always the one reused.
						foreach (var other in same.OrderBy(x => x.Id)) {
							var _other = (IfcRailingType) target.GetObject(other);
							if (DeepEquals(thisAddOns,_other,targetAddOns, false)){
							map.Add( IfcId, other);
							return;}
						}
					}
					// The private constructor is used because the hash is already known, which is
					// why AddToDatabase is called explicitly on the next line.
					var other_1 = new	IfcRailingType(target,new IfcId(target.MaxIfcId()+1),globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,PredefinedType, hash);
					other_1.AddToDatabase();
					// The mapping is recorded before add-ons are processed, and each add-on
					// receives the new id as its hook.
					map.Add( IfcId, other_1.IfcId);
					if( thisAddOns.TryGetValue( IfcId, out var addons)) {
						if( addons != null) {
							// Ids listed in thisAddOns that no longer resolve to an object are
							// skipped.
							foreach (var addOnTo in addons.Select(id => Database.GetObject(id)).Where(x => x != null )) addOnTo.SpawnAddOnTo(map, thisAddOns, target, targetAddOns,other_1.IfcId);
					}}}
		}

		/// <summary>
		/// Left empty: AddOnTo returns nothing for this type, so it never attaches to another
		/// object as an add-on.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId){
			}

		/// <summary>
		/// Identity comparison: the content check plus the two attributes that SameContent and the
		/// content hash leave out.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if (item == null) return false;
			if (!(item is IfcRailingType other)) return false;
			return 
			GlobalId == other.GlobalId &&
			OwnerHistory == other.OwnerHistory &&
			SameContent( other);
		}

		/// <summary>
		/// Compares exactly the attributes fed into ComputeContentHash, so objects with equal
		/// content also have equal hashes. HasPropertySets uses the set variant here, as it does in
		/// the hash.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item == null) return false;
			if (!(item is IfcRailingType other)) return false;
			return 
			Name == other.Name &&
			Description == other.Description &&
			ApplicableOccurrence == other.ApplicableOccurrence &&
			HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) &&
			RepresentationMaps.ContentEquals(other.RepresentationMaps) &&
			Tag == other.Tag &&
			ElementType == other.ElementType &&
			PredefinedType == other.PredefinedType;
		}

		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRailingTypeEnum> predefinedType_10
		)
		{
			
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			crc.Add(tag_8);
			crc.Add(elementType_9);
			// The data-state byte is always added and the enum byte only for a real value. A null
			// and an unset entry therefore hash differently, and neither state can collide with a
			// value.
			crc.Add( (byte)predefinedType_10.Data);
			if( predefinedType_10.Data == DataEntry.Value)
				crc.Add( (byte)predefinedType_10.Value);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Unlike the content hash, this follows referenced objects through the database and also
		/// covers this object's add-ons. It lets equal structures held under different ids in two
		/// databases hash alike.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash( Database, Name, addOns);
			crc.AddDeepHash( Database, Description, addOns);
			crc.AddDeepHash( Database, ApplicableOccurrence, addOns);
			crc.AddDeepHashExpressSet( Database, HasPropertySets, addOns);
			crc.AddDeepHash( Database, RepresentationMaps, addOns);
			crc.AddDeepHash( Database, Tag, addOns);
			crc.AddDeepHash( Database, ElementType, addOns);
			crc.Add( (byte)PredefinedType.Data);
			if( PredefinedType.Data == DataEntry.Value)
				crc.Add( (byte)PredefinedType.Value);
			List<IfcId> list1;
			// With no add-on dictionary, or no entry for this id, null is hashed, so an object
			// without add-ons still gets a defined hash.
			var _list1 = ( addOns != null && addOns.TryGetValue( IfcId, out list1)) ? list1 : null;
			crc.Add( Database.DeepHashExpressSet( _list1, addOns, true));
			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcRailingType other)) return false;
			// Each reference is compared by the structure it points to in its own database, not by
			// raw id. This is why Database and other.Database are both passed.
			if (!ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals( Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet( Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals( Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals( Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals( Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
			// Compared directly because the enum is a plain value with nothing to follow.
			if (PredefinedType != other.PredefinedType) return false;
			List<IfcId> thisList;
			var _thisList = ( thisAddOns != null && thisAddOns.TryGetValue( IfcId, out thisList)) ? thisList : null;
			List<IfcId> itemList;
			var _itemList = ( itemAddOns != null && itemAddOns.TryGetValue( other.IfcId, out itemList)) ? itemList : null;
			// Objects whose attributes match are still unequal if their add-on sets differ; a
			// missing entry on either side is passed as null.
			return Database.DeepEqualsExpressSet( _thisList, thisAddOns, other.Database, _itemList, itemAddOns, true);
		}
	}
}
