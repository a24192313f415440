/*
 * Represents one flow meter type record in an IfcDatabase. It can be built directly, through
 * Spawn, or from a list of parsed attribute strings, and it can write itself back out as a single
 * "#id= IFCFLOWMETERTYPE(...);" line. Every public construction path computes a CRC content hash
 * over the non-identity attributes and then registers the object in its database. Equality comes
 * at three levels: SameData adds GlobalId and OwnerHistory to SameContent, while DeepHash and
 * DeepEquals follow referenced entities and any add-on lists through the database.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcFlowMeterType : IfcFlowControllerType
	{
		/// <summary>
		/// Unlike the inherited attributes, this is a plain value rather than a reference to
		/// another entity. That is why it is copied unchanged, compared with != and hashed as raw
		/// bytes.
		/// </summary>
		public readonly Entry<IfcFlowMeterTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcFlowMeterType; }

		/// <summary>
		/// The content hash is computed before any base constructor runs and covers only the
		/// attributes from name_3 onward. GlobalId and OwnerHistory are left out, so two objects
		/// that differ only in those get equal hashes, which matches what SameContent compares.
		/// </summary>
		public IfcFlowMeterType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFlowMeterTypeEnum> predefinedType_10)
		 : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Registration happens last, after the chained constructor has assigned
			// PredefinedType, so the database only ever receives a fully initialised object.
			AddToDatabase();
		}
		/// <summary>
		/// This constructor does not call AddToDatabase, so only the public constructor makes a new
		/// object visible in the database.
		/// </summary>
		IfcFlowMeterType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFlowMeterTypeEnum> predefinedType_10, uint contentHash)
		 : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		public static IfcFlowMeterType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFlowMeterTypeEnum> predefinedType_10)
		{
			// Refuses a GlobalId that already maps to an id in this database, so a guid is never
			// registered twice through Spawn.
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new System.Exception("IfcFlowMeterType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one above the current maximum (for example, max 41 gives #42), and the
			// public constructor registers it.
			return new IfcFlowMeterType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Parses data[1] to data[9] independently. A field that fails to parse is logged, replaced
		/// by a Null entry and clears ok, but parsing goes on, so an object is always built and
		/// returned together with the flag.
		/// </summary>
		public static (bool, IfcBase) TryFlowMeterTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool ok = true;
			string ifc;
			// A list shorter than the attribute count is not indexed past its end: missing
			// positions are parsed as "$". Index 0 is not read here because the global id arrives
			// already parsed as globalId_1.
			ifc = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<IfcId> ownerHistory_2))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMeterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifc);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			ifc = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<IfcId> name_3))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMeterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifc);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			ifc = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<IfcId> description_4))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMeterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifc);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			ifc = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<IfcId> applicableOccurrence_5))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMeterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifc);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			ifc = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMeterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + ifc);
				// Collection attributes fall back to ImportIO.EmptyIfcIdCollection rather than to
				// a null reference, so later code that walks the collection still has one.
				hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			ifc = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMeterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + ifc);
				representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			ifc = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<IfcId> tag_8))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMeterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifc);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			ifc = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<IfcId> elementType_9))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMeterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifc);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			ifc = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<IfcFlowMeterTypeEnum> predefinedType_10))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMeterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcFlowMeterTypeEnum> from " + ifc);
				// The enum fallback pairs DataEntry.Null with IfcFlowMeterTypeEnum.NULL. The hash
				// and equality code ignore the stored value whenever the tag is not Value.
				predefinedType_10 = new Entry<IfcFlowMeterTypeEnum>(DataEntry.Null, IfcFlowMeterTypeEnum.NULL);
			}
			// The public constructor is used, so the object is added to the database even when ok
			// is false.
			return (ok, new IfcFlowMeterType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		public override string ToString()
		{
			// Fields are written in the same positional order that TryFlowMeterTypeFromIfcString
			// reads them. The attributes written with SelectToIfcString also receive the database,
			// while the others are written without it.
			return
				ImportIO.ToIfcString(IfcId) + "= IFCFLOWMETERTYPE(" +
				GlobalId.ToIfcString() + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
				ImportIO.ToIfcString(HasPropertySets) + "," +
				ImportIO.ToIfcString(RepresentationMaps) + "," +
				ImportIO.SelectToIfcString(Tag, Database) + "," +
				ImportIO.SelectToIfcString(ElementType, Database) + "," +
				ImportIO.ToIfcString(PredefinedType) +
				");";
		}

		/// <summary>
		/// This type adds no references of its own beyond those its base reports.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var idv in base.ReferencedIfcIds()) yield return idv;
		}

		/// <summary>
		/// Rebuilds this object in another database, remapping its own id and every reference
		/// through map. Entries whose targets have no mapping depend on how IfcIdCopy handles them.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId idc = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> ownerHistory = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name = Name.IfcIdCopy(map);
			Entry<IfcId> description = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets = HasPropertySets.IfcIdCopy(map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag = Tag.IfcIdCopy(map);
			Entry<IfcId> elementType = ElementType.IfcIdCopy(map);
			// GlobalId and PredefinedType are carried over as they are. The new object registers
			// itself in other, so the result is not returned.
			new IfcFlowMeterType(other, idc, GlobalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, PredefinedType);
		}

		/// <summary>
		/// Identity-level equality: it requires the same GlobalId and OwnerHistory, then defers the
		/// remaining attributes to SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
				if (item is IfcFlowMeterType it)
					if (GlobalId == it.GlobalId)
						if (OwnerHistory == it.OwnerHistory)
							return SameContent(item);
			return false;
		}

		/// <summary>
		/// The class is sealed, so the is test alone guarantees the exact type. HasPropertySets
		/// goes through the set-specific comparison while RepresentationMaps uses plain
		/// ContentEquals, the same split used in ComputeContentHash.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
				if (item is IfcFlowMeterType it)
					if (Name == it.Name)
						if (Description == it.Description)
							if (ApplicableOccurrence == it.ApplicableOccurrence)
								if (HasPropertySets.ContentEqualsExpressSet(it.HasPropertySets))
									if (RepresentationMaps.ContentEquals(it.RepresentationMaps))
										if (Tag == it.Tag)
											if (ElementType == it.ElementType)
												if (PredefinedType == it.PredefinedType)
													return true;
			return false;
		}

		/// <summary>
		/// Feeds the attributes into a CRC in a fixed order and returns its inverse. Changing the
		/// order, or adding a field here without adding it to SameContent, would make equal objects
		/// hash differently or unequal ones collide more often.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFlowMeterTypeEnum> predefinedType_10)
		{
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			crc.Add(tag_8);
			crc.Add(elementType_9);
			// The tag byte always goes in, but the enum byte is added only for a Value entry. Two
			// Null entries therefore hash the same whatever enum they carry, which matches entries
			// created by the parse fallback.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
			{
				crc.Add((byte)predefinedType_10.Value);
			}
			return crc.Inverse;
		}

		/// <summary>
		/// This entity attaches to no other entity as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Hashes the referenced entities' contents through the database rather than their ids, in
		/// the same field order as DeepEquals. It then folds in the hash of any add-on list keyed
		/// by this object's id.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
			crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc.AddDeepHash(Database, RepresentationMaps, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.AddDeepHash(Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				crc.Add((byte)PredefinedType.Value);
			}
			// A null dictionary or an absent key both yield a null list, which is passed on to
			// DeepHashExpressSet.
			var addOnList = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> hash)) ? hash : null;
			uint addOnHash = SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true);
			crc.Add(addOnHash);
			return crc.Inverse;
		}

		/// <summary>
		/// Structural equality across two databases: every reference is resolved on its own side.
		/// Comparison stops at the first attribute that differs, and the add-on lists of both
		/// objects must also match as sets.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) return false;
			if (!(item is IfcFlowMeterType typ)) return false;
			if (!Database.DeepEquals(Name, thisAddOns, typ.Database, typ.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, typ.Database, typ.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, typ.Database, typ.ApplicableOccurrence, itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, typ.Database, typ.HasPropertySets, itemAddOns)) return false;
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, typ.Database, typ.RepresentationMaps, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, typ.Database, typ.Tag, itemAddOns)) return false;
			if (!Database.DeepEquals(ElementType, thisAddOns, typ.Database, typ.ElementType, itemAddOns)) return false;
			// Compared directly because the enum is a value and not a reference into either
			// database.
			if (PredefinedType != typ.PredefinedType) return false;
			var thisAdded = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisHash)) ? thisHash : null;
			var thatAdded = (itemAddOns != null && itemAddOns.TryGetValue(typ.IfcId, out List<IfcId> thatHash)) ? thatHash : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAdded, thisAddOns, typ.Database, thatAdded, itemAddOns, true);
		}
	}
}
