/*
 * Models a pipe segment type record held in an IfcDatabase and covers its whole life there. It can
 * be created by the public constructor, by Spawn (which rejects a GlobalId the database already
 * holds), by TryPipeSegmentTypeFromIfcString from split field strings, or by AddCopyTo into
 * another database. ToString writes it back out in the same field order the parser reads. Equality
 * works on three levels: SameContent compares the attributes, SameData also requires the same
 * GlobalId and OwnerHistory, and DeepHash/DeepEquals follow referenced objects and add-on lists.
 * ComputeContentHash covers exactly the attributes that SameContent compares.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcPipeSegmentType : IfcFlowSegmentType
	{
		/// <summary>
		/// The only attribute this class adds to its base. It holds no id, so AddCopyTo passes it
		/// through unchanged and ReferencedIfcIds ignores it.
		/// </summary>
		public readonly Entry<IfcPipeSegmentTypeEnum> PredefinedType;

		public override IfcClassId ClassId() => IfcClassId.IfcPipeSegmentType;

		/// <summary>
		/// The content hash is built from every attribute except GlobalId and OwnerHistory, so it
		/// matches what SameContent compares. It is computed as an argument to the private
		/// constructor, which means it is ready before the base constructor runs.
		/// </summary>
		public IfcPipeSegmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPipeSegmentTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5,
				hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,
				ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6,
					representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Registration happens here and not in the private constructor, so an object built
			// only through the private path stays outside the database.
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash so that the hash is not worked out twice when constructors
		/// chain.
		/// </summary>
		private IfcPipeSegmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPipeSegmentTypeEnum> predefinedType_10,
			uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5,
				hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Creates a new record and adds it to the database through the public constructor. The id
		/// is one above the current maximum: if the largest id is 41, the new record gets 42.
		/// </summary>
		public static IfcPipeSegmentType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPipeSegmentTypeEnum> predefinedType_10)
		{
			// Throws on a duplicate GlobalId instead of returning the existing object.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcPipeSegmentType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcPipeSegmentType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3,
				description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8,
				elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Field 0 is not read here because the GlobalId arrives already parsed in globalId_1.
		/// Fields 1 to 9 are parsed in attribute order. If a field fails, the error is logged, the
		/// success flag is cleared and a Null entry is used in its place. The object is still built
		/// and registered, so callers must check the returned flag.
		/// </summary>
		public static (bool, IfcBase) TryPipeSegmentTypeFromIfcString(IfcDatabase database, IfcId id,
			QGuid globalId_1, List<string> data)
		{
			var success = true;
			// An index past the end of data is read as the string "$". For example, with only 6
			// strings, fields 6 to 9 all receive "$".
			string Field(int index) => index < data.Count ? data[index] : "$";
			// This closure clears the success flag shared by the whole method and logs the raw
			// field text, so one bad field does not stop the remaining fields from being parsed.
			void Report(string type, int index)
			{
				success = false;
				Messages.Handle(Messages.Type.Error,
					"IfcPipeSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse " + type + " from " + Field(index));
			}

			if (!ImportIO.TryFromIfcString(Field(1), out Entry<IfcId> ownerHistory_2))
			{
				Report("Entry<IfcId>", 1);
				// The fallback is marked DataEntry.Null, so later hashing and comparison treat it
				// as absent rather than as a real id.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			if (!ImportIO.TryFromIfcString(Field(2), out Entry<IfcId> name_3))
			{
				Report("Entry<IfcId>", 2);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			if (!ImportIO.TryFromIfcString(Field(3), out Entry<IfcId> description_4))
			{
				Report("Entry<IfcId>", 3);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			if (!ImportIO.TryFromIfcString(Field(4), out Entry<IfcId> applicableOccurrence_5))
			{
				Report("Entry<IfcId>", 4);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			if (!ImportIO.TryFromIfcString(Field(5), out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				Report("Entry<ReadOnlyCollection<IfcId>>", 5);
				// An empty collection is used instead of a null reference, so code that enumerates
				// Value does not meet null.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			if (!ImportIO.TryFromIfcString(Field(6), out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				Report("Entry<ReadOnlyCollection<IfcId>>", 6);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			if (!ImportIO.TryFromIfcString(Field(7), out Entry<IfcId> tag_8))
			{
				Report("Entry<IfcId>", 7);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			if (!ImportIO.TryFromIfcString(Field(8), out Entry<IfcId> elementType_9))
			{
				Report("Entry<IfcId>", 8);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			if (!ImportIO.TryFromIfcString(Field(9), out Entry<IfcPipeSegmentTypeEnum> predefinedType_10))
			{
				Report("Entry<Ifc4x3Add2.IfcPipeSegmentTypeEnum>", 9);
				predefinedType_10 = new Entry<IfcPipeSegmentTypeEnum>(DataEntry.Null, IfcPipeSegmentTypeEnum.NULL);
			}
			// The object is returned together with the flag. Construction through the public
			// constructor adds it to the database even when the flag is false.
			return (success, new IfcPipeSegmentType(database, id, globalId_1, ownerHistory_2, name_3, description_4,
				applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Attributes that may hold an id are written with SelectToIfcString against Database.
		/// OwnerHistory, the two collections and PredefinedType are written with plain ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(this.IfcId) + "= IFCPIPESEGMENTTYPE(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
				ImportIO.ToIfcString(HasPropertySets) + "," +
				ImportIO.ToIfcString(RepresentationMaps) + "," +
				ImportIO.SelectToIfcString(Tag, Database) + "," +
				ImportIO.SelectToIfcString(ElementType, Database) + "," +
				ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// This class adds no ids of its own, because PredefinedType is an enum value.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// The record's own id and every id-bearing attribute are translated through map. GlobalId
		/// and PredefinedType are copied as they are. The public constructor then registers the
		/// copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var copy = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			var elementType_9 = ElementType.IfcIdCopy(map);
			new IfcPipeSegmentType(other, copy, GlobalId, ownerHistory_2, name_3,
				description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7,
				tag_8, elementType_9, PredefinedType);
		}

		/// <summary>
		/// SameData adds identity (GlobalId, OwnerHistory) on top of the content checks.
		/// </summary>
		public override bool SameData(IIfcBase item) => item is IfcPipeSegmentType t && GlobalId == t.GlobalId && OwnerHistory == t.OwnerHistory && SameContent(t);

		/// <summary>
		/// HasPropertySets uses the express-set comparison while RepresentationMaps uses
		/// ContentEquals. The hash functions make the same split, which keeps equal content hashing
		/// equally.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcPipeSegmentType t &&
				Name == t.Name &&
				Description == t.Description &&
				ApplicableOccurrence == t.ApplicableOccurrence &&
				HasPropertySets.ContentEqualsExpressSet(t.HasPropertySets) &&
				RepresentationMaps.ContentEquals(t.RepresentationMaps) &&
				Tag == t.Tag &&
				ElementType == t.ElementType &&
				PredefinedType == t.PredefinedType)
				return true;
			return false;
		}

		/// <summary>
		/// Fields are fed to the hash in a fixed order. Reordering these calls changes every stored
		/// hash and would no longer match the pairing with SameContent.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9,
			Entry<IfcPipeSegmentTypeEnum> predefinedType_10)
		{
			var hash = new Crc32();
			ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportIO.Add(hash, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(hash, hasPropertySets_6);
			ImportExtensions.Add(hash, representationMaps_7);
			ImportIO.Add(hash, tag_8);
			ImportIO.Add(hash, elementType_9);
			// further encode null / HasValue<T>, then HasValue<T>.Value to avoid ambiguity
			hash.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				hash.Add((byte)predefinedType_10.Value);
			return hash.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Id-bearing attributes are hashed through Database, which resolves referenced objects and
		/// the add-ons. PredefinedType is hashed directly. Finally, the add-on list recorded for
		/// this id, or null when there is none, is hashed as a set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Crc32();
			ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ElementType, addOns);
			// further encode null / HasValue<T>, then HasValue<T>.Value to avoid ambiguity
			hash.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				hash.Add((byte)PredefinedType.Value);
			List<IfcId> add;
			// A null addOns map, or a missing entry for this id, both give null here.
			var addId = (addOns != null && addOns.TryGetValue(this.IfcId, out add)) ? add : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addId, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// The checks run in the same order and with the same set or list choice as DeepHash, and
		/// the method returns false at the first mismatch. If every attribute matches, the result
		/// depends only on the two objects' add-on lists.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
			Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcPipeSegmentType t))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, t.Database, t.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, t.Database, t.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, t.Database, t.ApplicableOccurrence, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, t.Database, t.HasPropertySets, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, t.Database, t.RepresentationMaps, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, t.Database, t.Tag, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, t.Database, t.ElementType, itemAddOns))
				return false;
			// This is compared by value, because the enum refers to no other object.
			if (PredefinedType != t.PredefinedType)
				return false;
			List<IfcId> add;
			var addId = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out add)) ? add : null;
			List<IfcId> addt;
			var addIdt = (itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out addt)) ? addt : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addId, thisAddOns, t.Database, addIdt, itemAddOns, true);
		}
	}
}
