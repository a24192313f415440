/*
 * Holds one stair flight in an IfcDatabase: ten attributes handled by the base class, plus five
 * stair attributes held here. A flight is created in three ways. Spawn gives it the next free id
 * after checking its guid. TryStairFlightFromIfcString builds it from a parsed attribute list.
 * AddCopyTo rebuilds it in another database with remapped ids. All three go through the public
 * constructor, which computes a CRC32 content hash from every attribute except GlobalId and
 * OwnerHistory, hands it to the base, then calls AddToDatabase. ToString writes the entity back
 * out in the same attribute order that the import reads, while SameData, SameContent, DeepHash and
 * DeepEquals compare flights shallowly or by following referenced ids and add-on lists.
 */
using System.Collections.Generic;
using System.Linq;
using NotIfc;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// The five stair attributes are numbered 9 to 13 in the constructors and the import, and
	/// follow the eight inherited ones, so their positions in data and in ToString stay aligned.
	/// </summary>
	public sealed class IfcStairFlight : IfcBuiltElement
	{
		// Schema

		public readonly Entry<int> NumberOfRisers;
		/// <summary>
		/// Like NumberOfRisers, each attribute is an Entry that pairs a DataEntry state with a
		/// value; a failed import leaves the state DataEntry.Null with the value 0, 0.0 or
		/// IfcStairFlightTypeEnum.NULL.
		/// </summary>
		public readonly Entry<int> NumberOfTreads;
		public readonly Entry<double> RiserHeight;
		public readonly Entry<double> TreadLength;
		public readonly Entry<IfcStairFlightTypeEnum> PredefinedType;

		// Type identifier

		public override IfcClassId ClassId() { return IfcClassId.IfcStairFlight; }

		// Constructing and serializing

		public IfcStairFlight(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<int> numberOfRisers_9, Entry<int> numberOfTreads_10, Entry<double> riserHeight_11, Entry<double> treadLength_12, Entry<IfcStairFlightTypeEnum> predefinedType_13) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, numberOfRisers_9, numberOfTreads_10, riserHeight_11, treadLength_12, predefinedType_13, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, numberOfRisers_9, numberOfTreads_10, riserHeight_11, treadLength_12, predefinedType_13))
		{
			// Registration happens only here, after the chained private constructor has set every
			// field and the base has received the hash, so the database never holds a half-built
			// flight; calling the private constructor alone registers nothing.
			AddToDatabase();
		}

		/// <summary>
		/// Takes the hash precomputed by ComputeContentHash, because the hash must exist before the
		/// base constructor runs and the fields are not yet assigned at that point.
		/// </summary>
		private IfcStairFlight(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<int> numberOfRisers_9, Entry<int> numberOfTreads_10, Entry<double> riserHeight_11, Entry<double> treadLength_12, Entry<IfcStairFlightTypeEnum> predefinedType_13, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			// The readonly fields are set after the base constructor returns, so the base cannot
			// read them during its own construction.
			NumberOfRisers = numberOfRisers_9;
			NumberOfTreads = numberOfTreads_10;
			RiserHeight = riserHeight_11;
			TreadLength = treadLength_12;
			PredefinedType = predefinedType_13;
		}

		/// <summary>
		/// Creates and registers a new flight with id MaxIfcId() + 1; for example, if the largest
		/// id in db is 41, the new flight gets 42.
		/// </summary>
		public static IfcStairFlight Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<int> numberOfRisers_9, Entry<int> numberOfTreads_10, Entry<double> riserHeight_11, Entry<double> treadLength_12, Entry<IfcStairFlightTypeEnum> predefinedType_13)
		{
			// A guid may map to only one entity, so a duplicate throws before any id is used or
			// any object is built.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new System.Exception("IfcStairFlight.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcStairFlight(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, numberOfRisers_9, numberOfTreads_10, riserHeight_11, treadLength_12, predefinedType_13);
		}

		/// <summary>
		/// data holds attributes by position, with index i holding attribute i + 1, so data[1] is
		/// OwnerHistory (attribute 2) and data[12] is PredefinedType (attribute 13). The guid
		/// arrives already parsed in globalId_1, so data[0] is not read here.
		/// </summary>
		public static (bool ,IfcBase) TryStairFlightFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var ok = true;

			string s;
			// A list that is too short is padded with "$", the STEP unset marker; with data.Count
			// of 9, indices 9 to 12 all read "$".
			s = (1 < data.Count) ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(s, out ownerHistory_2))
			{
				// A bad attribute does not stop the import: ok turns false, a Debug message names
				// the entity id and the raw text, a Null entry takes its place, and parsing goes
				// on with the next attribute.
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Debug, "IfcStairFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (2 < data.Count) ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(s, out name_3))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Debug, "IfcStairFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (3 < data.Count) ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(s, out description_4))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Debug, "IfcStairFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (4 < data.Count) ? data[4] : "$";
			Entry<IfcId> objectType_5;
			if (!ImportIO.TryFromIfcString(s, out objectType_5))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Debug, "IfcStairFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (5 < data.Count) ? data[5] : "$";
			Entry<IfcId> objectPlacement_6;
			if (!ImportIO.TryFromIfcString(s, out objectPlacement_6))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Debug, "IfcStairFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (6 < data.Count) ? data[6] : "$";
			Entry<IfcId> representation_7;
			if (!ImportIO.TryFromIfcString(s, out representation_7))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Debug, "IfcStairFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (7 < data.Count) ? data[7] : "$";
			Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString(s, out tag_8))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Debug, "IfcStairFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (8 < data.Count) ? data[8] : "$";
			Entry<int> numberOfRisers_9;
			if (!ImportIO.TryFromIfcString(s, out numberOfRisers_9))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Debug, "IfcStairFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + s);
				// For an int or a double the fallback value is default, which is 0 or 0.0, with
				// the state DataEntry.Null.
				numberOfRisers_9 = new Entry<int>(DataEntry.Null, default);
			}

			s = (9 < data.Count) ? data[9] : "$";
			Entry<int> numberOfTreads_10;
			if (!ImportIO.TryFromIfcString(s, out numberOfTreads_10))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Debug, "IfcStairFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + s);
				numberOfTreads_10 = new Entry<int>(DataEntry.Null, default);
			}

			s = (10 < data.Count) ? data[10] : "$";
			Entry<double> riserHeight_11;
			if (!ImportIO.TryFromIfcString(s, out riserHeight_11))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Debug, "IfcStairFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
				riserHeight_11 = new Entry<double>(DataEntry.Null, default);
			}

			s = (11 < data.Count) ? data[11] : "$";
			Entry<double> treadLength_12;
			if (!ImportIO.TryFromIfcString(s, out treadLength_12))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Debug, "IfcStairFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
				treadLength_12 = new Entry<double>(DataEntry.Null, default);
			}

			s = (12 < data.Count) ? data[12] : "$";
			Entry<IfcStairFlightTypeEnum> predefinedType_13;
			if (!ImportIO.TryFromIfcString(s, out predefinedType_13))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Debug, "IfcStairFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcStairFlightTypeEnum> from " + s);
				// The enum fallback uses the NULL member explicitly instead of default.
				predefinedType_13 = new Entry<IfcStairFlightTypeEnum>(DataEntry.Null, IfcStairFlightTypeEnum.NULL);
			}

			// The flight is built even when ok is false, and the public constructor adds it to
			// database in that case too, so the caller must check the flag to learn that some
			// attributes were replaced.
			return (ok, new IfcStairFlight(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, numberOfRisers_9, numberOfTreads_10, riserHeight_11, treadLength_12, predefinedType_13));
		}

		/// <summary>
		/// Writes the attributes in numbering order 1 to 13. Name, Description, ObjectType and Tag
		/// go through SelectToIfcString with Database, while every other attribute is written with
		/// plain ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCSTAIRFLIGHT("
				+ global::ImportIO.ToIfcString(GlobalId) + ","
				+ ImportIO.ToIfcString(OwnerHistory) + ","
				+ ImportIO.SelectToIfcString(Name, Database) + ","
				+ ImportIO.SelectToIfcString(Description, Database) + ","
				+ ImportIO.SelectToIfcString(ObjectType, Database) + ","
				+ ImportIO.ToIfcString(ObjectPlacement) + ","
				+ ImportIO.ToIfcString(Representation) + ","
				+ ImportIO.SelectToIfcString(Tag, Database) + ","
				+ ImportIO.ToIfcString(NumberOfRisers) + ","
				+ ImportIO.ToIfcString(NumberOfTreads) + ","
				+ ImportIO.ToIfcString(RiserHeight) + ","
				+ ImportIO.ToIfcString(TreadLength) + ","
				+ ImportIO.ToIfcString(PredefinedType) + ");";
		}

		// Referencing

		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

		// Copying and comparing

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The flight's own id and each referenced id are translated through map into ids for
			// other, whereas GlobalId and the five stair values are passed unchanged.
			var ifcId_0 = SharedExtensions.IfcIdCopy(IfcId, map);
			var ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var name_3 = ImportExtensions.IfcIdCopy(Name, map);
			var description_4 = ImportExtensions.IfcIdCopy(Description, map);
			var objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
			var objectPlacement_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
			var representation_7 = ImportExtensions.IfcIdCopy(Representation, map);
			var tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
			// The public constructor adds the new flight to other, so nothing more is needed after
			// this line.
			var result = new IfcStairFlight(other, ifcId_0, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, NumberOfRisers, NumberOfTreads, RiserHeight, TreadLength, PredefinedType);
		}

		/// <summary>
		/// Adds GlobalId and OwnerHistory, the two attributes left out of the content hash, to the
		/// SameContent checks.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcStairFlight IfcStairFlight_0)) return false;
			if (GlobalId != IfcStairFlight_0.GlobalId) return false;
			if (OwnerHistory != IfcStairFlight_0.OwnerHistory) return false;
			return SameContent(IfcStairFlight_0);
		}

		/// <summary>
		/// Compares referenced attributes by id using Entry's != operator, not by what they point
		/// to; for that, use DeepEquals.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcStairFlight IfcStairFlight_0)) return false;
			if (Name != IfcStairFlight_0.Name) return false;
			if (Description != IfcStairFlight_0.Description) return false;
			if (ObjectType != IfcStairFlight_0.ObjectType) return false;
			if (ObjectPlacement != IfcStairFlight_0.ObjectPlacement) return false;
			if (Representation != IfcStairFlight_0.Representation) return false;
			if (Tag != IfcStairFlight_0.Tag) return false;
			if (NumberOfRisers != IfcStairFlight_0.NumberOfRisers) return false;
			if (NumberOfTreads != IfcStairFlight_0.NumberOfTreads) return false;
			if (RiserHeight != IfcStairFlight_0.RiserHeight) return false;
			if (TreadLength != IfcStairFlight_0.TreadLength) return false;
			if (PredefinedType != IfcStairFlight_0.PredefinedType) return false;
			return true;
		}

		/// <summary>
		/// Feeds the attributes into the CRC32 in numbering order, so reordering these calls
		/// changes every stored hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<int> numberOfRisers_9, Entry<int> numberOfTreads_10, Entry<double> riserHeight_11, Entry<double> treadLength_12, Entry<IfcStairFlightTypeEnum> predefinedType_13)
		{
			var hash = new Crc32();
			ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportIO.Add(hash, objectType_5);
			ImportIO.Add(hash, objectPlacement_6);
			ImportIO.Add(hash, representation_7);
			ImportIO.Add(hash, tag_8);
			ImportIO.Add(hash, numberOfRisers_9);
			ImportIO.Add(hash, numberOfTreads_10);
			ImportIO.Add(hash, riserHeight_11);
			ImportIO.Add(hash, treadLength_12);
			// The enum is hashed as its DataEntry state byte, followed by its value byte only when
			// the state is Value, so a Null entry and a set entry hash differently even if their
			// stored values match.
			hash.Add((byte)predefinedType_13.Data);
			if (predefinedType_13.Data == DataEntry.Value) hash.Add((byte)predefinedType_13.Value);
			return hash.Inverse;
		}

		// Deep comparison

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Referenced attributes are hashed by their content through AddDeepHash, while the plain
		/// values are hashed directly, as in ComputeContentHash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Crc32();
			ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
			ImportIO.Add(hash, NumberOfRisers);
			ImportIO.Add(hash, NumberOfTreads);
			ImportIO.Add(hash, RiserHeight);
			ImportIO.Add(hash, TreadLength);
			hash.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
			List<IfcId> fromAddOns;
			// This flight's add-on list is looked up under its own IfcId and is null when addOns
			// is null or has no entry, and that list is then folded into the hash as a set.
			var thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out fromAddOns)) ? fromAddOns : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// Follows the same attribute order as DeepHash; each side is resolved in its own Database
		/// with its own add-on dictionary.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcStairFlight IfcStairFlight_0)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, IfcStairFlight_0.Database, IfcStairFlight_0.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, IfcStairFlight_0.Database, IfcStairFlight_0.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, IfcStairFlight_0.Database, IfcStairFlight_0.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, IfcStairFlight_0.Database, IfcStairFlight_0.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, IfcStairFlight_0.Database, IfcStairFlight_0.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, IfcStairFlight_0.Database, IfcStairFlight_0.Tag, itemAddOns)) return false;
			if (NumberOfRisers != IfcStairFlight_0.NumberOfRisers) return false;
			if (NumberOfTreads != IfcStairFlight_0.NumberOfTreads) return false;
			if (RiserHeight != IfcStairFlight_0.RiserHeight) return false;
			if (TreadLength != IfcStairFlight_0.TreadLength) return false;
			if (PredefinedType != IfcStairFlight_0.PredefinedType) return false;
			List<IfcId> fromThisAddOns;
			var thisOwnAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out fromThisAddOns)) ? fromThisAddOns : null;
			List<IfcId> fromItemAddOns;
			// The item's add-on list is keyed by the item's IfcId, not this flight's, because the
			// two flights may sit in different databases with different ids.
			var itemOwnAddOns = (itemAddOns != null && itemAddOns.TryGetValue(IfcStairFlight_0.IfcId, out fromItemAddOns)) ? fromItemAddOns : null;
			// Once every attribute has matched, the result depends on the two add-on lists being
			// equal as sets.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisOwnAddOns, thisAddOns, IfcStairFlight_0.Database, itemOwnAddOns, itemAddOns, true);
		}
	}
}
