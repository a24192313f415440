/*
 * Represents one beam type record. Besides the base fields, it holds single references, two
 * reference collections and a predefined-type enum. It is parsed from STEP-style attribute
 * strings, written back by ToString and copied between databases by AddCopyTo, and all of these go
 * through the public constructor that hashes content and calls AddToDatabase. HasPropertySets goes
 * through the ExpressSet helpers in SameContent, ComputeContentHash, DeepHash and DeepEquals,
 * while RepresentationMaps uses the plain helpers in each of them. Any new comparison or hash must
 * keep that split, or equal records could hash or compare differently.
 */
#pragma warning disable CA1051, IDE0060, IDE1006
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcBeamType : IfcBuiltElementType
	{
		/// <summary>
		/// The single field added over the base. It is kept as an Entry so unset and set values
		/// stay apart.
		/// </summary>
		public readonly Entry<NotIfc.Ifc4x3Add2.IfcBeamTypeEnum> PredefinedType;
		public override IfcClassId ClassId() => IfcClassId.IfcBeamType;
		/// <summary>
		/// Hashes the eight content fields, delegates to the private constructor, then calls
		/// AddToDatabase. Spawn, TryBeamTypeFromIfcString and AddCopyTo all arrive here.
		/// </summary>
		public IfcBeamType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, 
			Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<NotIfc.Ifc4x3Add2.IfcBeamTypeEnum> predefinedType_10) : 
			this(database, id, globalId_1, ownerHistory_2, 
				name_3, description_4, applicableOccurrence_5, hasPropertySets_6, 
				representationMaps_7, tag_8, elementType_9, predefinedType_10, 
				ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Takes the hash already computed and skips AddToDatabase, which only the public
		/// constructor calls.
		/// </summary>
		private IfcBeamType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, 
			Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<NotIfc.Ifc4x3Add2.IfcBeamTypeEnum> predefinedType_10, uint contentHash) : 
			base(database, id, globalId_1, ownerHistory_2, 
				name_3, description_4, applicableOccurrence_5, hasPropertySets_6, 
				representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}
		public static IfcBeamType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, 
			Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<NotIfc.Ifc4x3Add2.IfcBeamTypeEnum> predefinedType_10)
		{
			// Throws when the guid is already mapped, so Spawn never adds a duplicate global id.
			if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcBeamType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// Takes the next id after the current maximum. For example, a maximum of 99 gives 100.
			return new IfcBeamType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, 
				name_3, description_4, applicableOccurrence_5, hasPropertySets_6, 
				representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Reads data[1] to data[9] in declaration order; data[0] is skipped because the global id
		/// is passed in already parsed. Any index past the end of data is read as "$", the STEP
		/// unset mark. Each failed field is reported and replaced by a null Entry, so the object is
		/// always constructed and the bool reports whether every field parsed.
		/// </summary>
		public static (bool,IfcBase) TryBeamTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			var success = true;
			Entry<NotIfc.IfcId> ownerHistory_2;
			var s_2 = 1 < data.Count ? data[1] : "$";
			if (!s_2.TryFromIfcString(out ownerHistory_2))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBeamType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_2);
				ownerHistory_2 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			Entry<NotIfc.IfcId> name_3;
			var s_3 = 2 < data.Count ? data[2] : "$";
			if (!s_3.TryFromIfcString(out name_3))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBeamType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_3);
				name_3 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			Entry<NotIfc.IfcId> description_4;
			var s_4 = 3 < data.Count ? data[3] : "$";
			if (!s_4.TryFromIfcString(out description_4))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBeamType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_4);
				description_4 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			Entry<NotIfc.IfcId> applicableOccurrence_5;
			var s_5 = 4 < data.Count ? data[4] : "$";
			if (!s_5.TryFromIfcString(out applicableOccurrence_5))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBeamType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_5);
				applicableOccurrence_5 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			Entry<ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6;
			var s_6 = 5 < data.Count ? data[5] : "$";
			if (!s_6.TryFromIfcString(out hasPropertySets_6))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBeamType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s_6);
				// A failed collection falls back to a null Entry holding the shared empty id
				// collection instead of a null reference.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<NotIfc.IfcId>>(NotIfc.DataEntry.Null, NotIfc.ImportIO.EmptyIfcIdCollection);
			}
			Entry<ReadOnlyCollection<NotIfc.IfcId>> representationMaps_7;
			var s_7 = 6 < data.Count ? data[6] : "$";
			if (!s_7.TryFromIfcString(out representationMaps_7))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBeamType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s_7);
				representationMaps_7 = new Entry<ReadOnlyCollection<NotIfc.IfcId>>(NotIfc.DataEntry.Null, NotIfc.ImportIO.EmptyIfcIdCollection);
			}
			Entry<NotIfc.IfcId> tag_8;
			var s_8 = 7 < data.Count ? data[7] : "$";
			if (!s_8.TryFromIfcString(out tag_8))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBeamType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_8);
				tag_8 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			Entry<NotIfc.IfcId> elementType_9;
			var s_9 = 8 < data.Count ? data[8] : "$";
			if (!s_9.TryFromIfcString(out elementType_9))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBeamType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_9);
				elementType_9 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			Entry<NotIfc.Ifc4x3Add2.IfcBeamTypeEnum> predefinedType_10;
			var s_10 = 9 < data.Count ? data[9] : "$";
			if (!s_10.TryFromIfcString(out predefinedType_10))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBeamType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcBeamTypeEnum> from " + s_10);
				predefinedType_10 = new Entry<NotIfc.Ifc4x3Add2.IfcBeamTypeEnum>(NotIfc.DataEntry.Null, NotIfc.Ifc4x3Add2.IfcBeamTypeEnum.NULL);
			}
			// Built through the public constructor, so even a partial parse calls AddToDatabase.
			return (success, new IfcBeamType(database, id, globalId_1, ownerHistory_2, 
				name_3, description_4, applicableOccurrence_5, hasPropertySets_6, 
				representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}
		/// <summary>
		/// Output order must match the parser's indices. The two collections are written with plain
		/// ToIfcString; the select-style single references are written with SelectToIfcString and
		/// the database.
		/// </summary>
		public override string ToString()
		{
			return this.IfcId.ToIfcString() + "= IFCBEAMTYPE(" + 
				GlobalId.ToIfcString() + "," + 
				OwnerHistory.ToIfcString() + "," + 
				Name.SelectToIfcString(Database) + "," + 
				Description.SelectToIfcString(Database) + "," + 
				ApplicableOccurrence.SelectToIfcString(Database) + "," + 
				HasPropertySets.ToIfcString() + "," + 
				RepresentationMaps.ToIfcString() + "," + 
				Tag.SelectToIfcString(Database) + "," + 
				ElementType.SelectToIfcString(Database) + "," + 
				PredefinedType.ToIfcString() + 
			");";
		}
		/// <summary>
		/// The enum refers to nothing, so no ids are added to the base's list.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Maps every reference, including each id inside the two collections, into other's id
		/// space through map. GlobalId and PredefinedType are copied unchanged. The constructed
		/// object is not kept, so the copy's presence in other relies on AddToDatabase.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id_10 = IfcId.IfcIdCopy(map);
			var ownerHistory_20 = OwnerHistory.IfcIdCopy(map);
			var name_30 = Name.IfcIdCopy(map);
			var description_40 = Description.IfcIdCopy(map);
			var applicableOccurrence_50 = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_60 = HasPropertySets.IfcIdCopy(map);
			var representationMaps_70 = RepresentationMaps.IfcIdCopy(map);
			var tag_80 = Tag.IfcIdCopy(map);
			var elementType_90 = ElementType.IfcIdCopy(map);
			new IfcBeamType(other, id_10, GlobalId, ownerHistory_20, 
				name_30, description_40, applicableOccurrence_50, hasPropertySets_60, 
				representationMaps_70, tag_80, elementType_90, PredefinedType);
		}
		/// <summary>
		/// Adds GlobalId and OwnerHistory to the content comparison.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return item is IfcBeamType kind &&
				this.GlobalId == kind.GlobalId && 
				this.OwnerHistory == kind.OwnerHistory &&
				SameContent(kind);
		}
		/// <summary>
		/// HasPropertySets is compared with ContentEqualsExpressSet and RepresentationMaps with
		/// ContentEquals, matching the helpers used for each in the hash methods.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			return item is IfcBeamType kind &&
				this.Name == kind.Name && 
				this.Description == kind.Description && 
				this.ApplicableOccurrence == kind.ApplicableOccurrence && 
				this.HasPropertySets.ContentEqualsExpressSet(kind.HasPropertySets) && 
				this.RepresentationMaps.ContentEquals(kind.RepresentationMaps) && 
				this.Tag == kind.Tag && 
				this.ElementType == kind.ElementType && 
				this.PredefinedType == kind.PredefinedType;
		}
		/// <summary>
		/// Hashes the same fields SameContent compares; GlobalId and OwnerHistory are left out.
		/// </summary>
		private static uint ComputeContentHash(Entry<NotIfc.IfcId> name_3, Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<NotIfc.IfcId>> representationMaps_7, Entry<NotIfc.IfcId> tag_8, Entry<NotIfc.IfcId> elementType_9, Entry<NotIfc.Ifc4x3Add2.IfcBeamTypeEnum> predefinedType_10)
		{
			var crc = new Obtevia.Crc32();
			crc.Add(name_3); 
			crc.Add(description_4); 
			crc.Add(applicableOccurrence_5); 
			// The set helper is used here to match ContentEqualsExpressSet in SameContent.
			crc.AddExpressSet(hasPropertySets_6); 
			crc.Add(representationMaps_7); 
			crc.Add(tag_8); 
			crc.Add(elementType_9); 
			// Writes the presence marker, then the value byte only if set. Unset contributes one
			// byte, set contributes two.
			crc.Add((byte)predefinedType_10.Data); if(predefinedType_10.Data == NotIfc.DataEntry.Value) crc.Add((byte)predefinedType_10.Value); 
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Follows each reference and collection into the database, using the set variant for
		/// HasPropertySets. It then adds the enum and finally the add-ons recorded under this
		/// type's id. DeepEquals walks the same fields in the same order.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns); 
			crc.AddDeepHash(Database, Description, addOns); 
			crc.AddDeepHash(Database, ApplicableOccurrence, addOns); 
			crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns); 
			crc.AddDeepHash(Database, RepresentationMaps, addOns); 
			crc.AddDeepHash(Database, Tag, addOns); 
			crc.AddDeepHash(Database, ElementType, addOns); 
			crc.Add((byte)PredefinedType.Data); if(PredefinedType.Data == NotIfc.DataEntry.Value) crc.Add((byte)PredefinedType.Value); 
			// Null when addOns is null or has no entry for this id.
			var thisAddOns = (addOns != null && addOns.TryGetValue(this.IfcId, out var AO1)) ? AO1 : null;
			crc.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Compares against a type that may sit in another database. Each side resolves its own
		/// references with its own database and add-on map, and the method stops at the first field
		/// that differs.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null) return false;
			if(!(item is IfcBeamType kind)) return false;
			if(!Database.DeepEquals(Name, thisAddOns, kind.Database, kind.Name, itemAddOns)) return false;
			if(!Database.DeepEquals(Description, thisAddOns, kind.Database, kind.Description, itemAddOns)) return false;
			if(!Database.DeepEquals(ApplicableOccurrence, thisAddOns, kind.Database, kind.ApplicableOccurrence, itemAddOns)) return false;
			// Set comparison, matching AddDeepHashExpressSet in DeepHash.
			if(!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, kind.Database, kind.HasPropertySets, itemAddOns)) return false;
			if(!Database.DeepEquals(RepresentationMaps, thisAddOns, kind.Database, kind.RepresentationMaps, itemAddOns)) return false;
			if(!Database.DeepEquals(Tag, thisAddOns, kind.Database, kind.Tag, itemAddOns)) return false;
			if(!Database.DeepEquals(ElementType, thisAddOns, kind.Database, kind.ElementType, itemAddOns)) return false;
			// Compared directly, since the enum needs no lookup.
			if(this.PredefinedType != kind.PredefinedType) return false;
			// Either list is null when its map is null or lacks the id. Both are passed on to the
			// final add-on set comparison.
			var AO1 = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var AO2)) ? AO2 : null;
			var AO3 = (itemAddOns != null && itemAddOns.TryGetValue(kind.IfcId, out var AO4)) ? AO4 : null;
			return Database.DeepEqualsExpressSet(AO1, thisAddOns, kind.Database, AO3, itemAddOns, true);
		}
	}
}
