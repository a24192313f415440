/*
 * Holds one segment entity with two tag references, six numeric attributes and one enumerated
 * attribute, and no guid or owner history. Spawn deduplicates by content: it probes the database
 * with an unregistered copy and returns the lowest-id match before it creates anything new. The
 * content hash covers all nine attributes, so SameData and SameContent coincide. Parsing, text
 * output, copying into another database, DeepHash and DeepEquals all handle the attributes one by
 * one in the same fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using ImportIO = NotIfc.ImportIO;
using NotIfc;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// The constructors pass only the two tags and the hash to the base class, and the other seven
	/// attributes are kept in this class.
	/// </summary>
	public sealed class IfcAlignmentCantSegment : IfcAlignmentParameterSegment
	{
		/// <summary>
		/// Numeric attributes stored as entries, so each one can be null as well as a value; they
		/// are hashed and compared directly and carried over unchanged on copy.
		/// </summary>
		public readonly Entry<double> StartDistAlong;
		public readonly Entry<double> HorizontalLength;
		public readonly Entry<double> StartCantLeft;
		public readonly Entry<double> EndCantLeft;
		public readonly Entry<double> StartCantRight;
		public readonly Entry<double> EndCantRight;
		/// <summary>
		/// Enumerated attribute; the hashes include its Value only when Data marks a value as
		/// present.
		/// </summary>
		public readonly Entry<IfcAlignmentCantSegmentTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcAlignmentCantSegment; }

		/// <summary>
		/// Hashes all nine attributes, including both tags, and registers the object after every
		/// field has been set.
		/// </summary>
		public IfcAlignmentCantSegment(IfcDatabase database, IfcId id, Entry<IfcId> startTag_1, Entry<IfcId> endTag_2, Entry<double> startDistAlong_3, Entry<double> horizontalLength_4, Entry<double> startCantLeft_5, Entry<double> endCantLeft_6, Entry<double> startCantRight_7, Entry<double> endCantRight_8, Entry<IfcAlignmentCantSegmentTypeEnum> predefinedType_9) : this (database, id, startTag_1, endTag_2, startDistAlong_3, horizontalLength_4, startCantLeft_5, endCantLeft_6, startCantRight_7, endCantRight_8, predefinedType_9, ComputeContentHash(startTag_1, endTag_2, startDistAlong_3, horizontalLength_4, startCantLeft_5, endCantLeft_6, startCantRight_7, endCantRight_8, predefinedType_9)) 
		{
			AddToDatabase();
		}

		/// <summary>
		/// Sets fields without registering, which lets Spawn build a throwaway probe with a null
		/// database and a null id.
		/// </summary>
		private IfcAlignmentCantSegment(IfcDatabase database, IfcId id, Entry<IfcId> startTag_1, Entry<IfcId> endTag_2, Entry<double> startDistAlong_3, Entry<double> horizontalLength_4, Entry<double> startCantLeft_5, Entry<double> endCantLeft_6, Entry<double> startCantRight_7, Entry<double> endCantRight_8, Entry<IfcAlignmentCantSegmentTypeEnum> predefinedType_9, uint contentHash) : base(database, id, startTag_1, endTag_2, contentHash) 
		{
			StartDistAlong = startDistAlong_3;
			HorizontalLength = horizontalLength_4;
			StartCantLeft = startCantLeft_5;
			EndCantLeft = endCantLeft_6;
			StartCantRight = startCantRight_7;
			EndCantRight = endCantRight_8;
			PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// Returns an existing entity with identical content if there is one; otherwise it creates
		/// and registers a new one under the id one above the current maximum.
		/// </summary>
		public static IfcAlignmentCantSegment Spawn(IfcDatabase db, Entry<IfcId> startTag_1, Entry<IfcId> endTag_2, Entry<double> startDistAlong_3, Entry<double> horizontalLength_4, Entry<double> startCantLeft_5, Entry<double> endCantLeft_6, Entry<double> startCantRight_7, Entry<double> endCantRight_8, Entry<IfcAlignmentCantSegmentTypeEnum> predefinedType_9)
		{
			// Computed once and reused for both the probe and any new entity.
			uint hash = ComputeContentHash(startTag_1, endTag_2, startDistAlong_3, horizontalLength_4, startCantLeft_5, endCantLeft_6, startCantRight_7, endCantRight_8, predefinedType_9);
			// The probe is never added to db; it only carries the fields and the hash for
			// ExistingIfcId to match against.
			var existing = db.ExistingIfcId(new IfcAlignmentCantSegment(null, NotIfc.IfcId.Null, startTag_1, endTag_2, startDistAlong_3, horizontalLength_4, startCantLeft_5, endCantLeft_6, startCantRight_7, endCantRight_8, predefinedType_9, hash));
			// If several stored entities match, the lowest id wins; with matches 17 and 9 the
			// result is entity 9, so repeated calls return the same object.
			if (existing != null)
				return (IfcAlignmentCantSegment)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			// The private constructor skips registration, so AddToDatabase has to follow; without
			// it the entity would be returned but not stored.
			var entity = new IfcAlignmentCantSegment(db, new IfcId(db.MaxIfcId() + 1), startTag_1, endTag_2, startDistAlong_3, horizontalLength_4, startCantLeft_5, endCantLeft_6, startCantRight_7, endCantRight_8, predefinedType_9, hash);
			entity.AddToDatabase();
			return entity;
		}

		/// <summary>
		/// Reads strings 0 to 8 in declaration order; a missing index becomes "$", and each failed
		/// attribute is logged, set to a Null entry and clears ok while parsing continues.
		/// </summary>
		public static (bool, IfcBase) TryAlignmentCantSegmentFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
		{
			var str = (0 < data.Count) ? data[0] : "$";
			var ok = true;
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> startTag_1)) 
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlignmentCantSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				startTag_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> endTag_2)) 
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlignmentCantSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				endTag_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<double> startDistAlong_3)) 
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlignmentCantSegment " + id.ToIfcString() + " : Cannot parse Entry<double> from " + str);
				startDistAlong_3 = new Entry<double>(DataEntry.Null, 0.0);
			}
			str = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<double> horizontalLength_4)) 
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlignmentCantSegment " + id.ToIfcString() + " : Cannot parse Entry<double> from " + str);
				horizontalLength_4 = new Entry<double>(DataEntry.Null, 0.0);
			}
			str = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<double> startCantLeft_5)) 
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlignmentCantSegment " + id.ToIfcString() + " : Cannot parse Entry<double> from " + str);
				startCantLeft_5 = new Entry<double>(DataEntry.Null, 0.0);
			}
			str = (5 < data.Count) ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<double> endCantLeft_6)) 
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlignmentCantSegment " + id.ToIfcString() + " : Cannot parse Entry<double> from " + str);
				endCantLeft_6 = new Entry<double>(DataEntry.Null, 0.0);
			}
			str = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<double> startCantRight_7)) 
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlignmentCantSegment " + id.ToIfcString() + " : Cannot parse Entry<double> from " + str);
				startCantRight_7 = new Entry<double>(DataEntry.Null, 0.0);
			}
			str = (7 < data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<double> endCantRight_8)) 
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlignmentCantSegment " + id.ToIfcString() + " : Cannot parse Entry<double> from " + str);
				endCantRight_8 = new Entry<double>(DataEntry.Null, 0.0);
			}
			str = (8 < data.Count) ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcAlignmentCantSegmentTypeEnum> predefinedType_9)) 
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlignmentCantSegment " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcAlignmentCantSegmentTypeEnum> from " + str);
				// The fallback Value is the enum's NULL member, which the hashes ignore because
				// Data is not Value.
				predefinedType_9 = new Entry<IfcAlignmentCantSegmentTypeEnum>(DataEntry.Null, IfcAlignmentCantSegmentTypeEnum.NULL);
			}
			// Built through the public constructor, so the entity is registered even when ok is
			// false.
			return (ok, new IfcAlignmentCantSegment(database, id, startTag_1, endTag_2, startDistAlong_3, horizontalLength_4, startCantLeft_5, endCantLeft_6, startCantRight_7, endCantRight_8, predefinedType_9));
		}

		/// <summary>
		/// Writes attributes in parse order; the two tags go through SelectToIfcString with the
		/// database, and all the others are written from their entries alone.
		/// </summary>
		public override string ToString() { return this.IfcId.ToIfcString() + "= IFCALIGNMENTCANTSEGMENT(" + ImportIO.SelectToIfcString(StartTag, Database) + "," + ImportIO.SelectToIfcString(EndTag, Database) + "," + ImportIO.ToIfcString(StartDistAlong) + "," + ImportIO.ToIfcString(HorizontalLength) + "," + ImportIO.ToIfcString(StartCantLeft) + "," + ImportIO.ToIfcString(EndCantLeft) + "," + ImportIO.ToIfcString(StartCantRight) + "," + ImportIO.ToIfcString(EndCantRight) + "," + ImportIO.ToIfcString(PredefinedType) + ");"; }

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// None of the seven attributes added here hold ids, so the base class references are
			// returned unchanged.
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Only the entity id and the two tags are translated through map; the numeric and
		/// enumerated attributes are copied as they are, and the public constructor registers the
		/// copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var copyId = this.IfcId.IfcIdCopy(map);
			var copyStartTag = StartTag.IfcIdCopy(map);
			var copyEndTag = EndTag.IfcIdCopy(map);
			new IfcAlignmentCantSegment(other, copyId, copyStartTag, copyEndTag, StartDistAlong, HorizontalLength, StartCantLeft, EndCantLeft, StartCantRight, EndCantRight, PredefinedType);
		}

		/// <summary>
		/// With no guid or owner history, full data equality is the same as content equality.
		/// </summary>
		public override bool SameData(IIfcBase item) { return SameContent(item); }

		public override bool SameContent(IIfcBase item) 
		{
			return item is IfcAlignmentCantSegment castItem && StartTag == castItem.StartTag && EndTag == castItem.EndTag && StartDistAlong == castItem.StartDistAlong && HorizontalLength == castItem.HorizontalLength && StartCantLeft == castItem.StartCantLeft && EndCantLeft == castItem.EndCantLeft && StartCantRight == castItem.StartCantRight && EndCantRight == castItem.EndCantRight && PredefinedType == castItem.PredefinedType;
		}

		/// <summary>
		/// Hashes the same nine attributes SameContent compares, so entities that are equal in
		/// content get equal hashes.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> startTag_1, Entry<IfcId> endTag_2, Entry<double> startDistAlong_3, Entry<double> horizontalLength_4, Entry<double> startCantLeft_5, Entry<double> endCantLeft_6, Entry<double> startCantRight_7, Entry<double> endCantRight_8, Entry<IfcAlignmentCantSegmentTypeEnum> predefinedType_9)
		{
			var crc = new Crc32();
			crc.Add(startTag_1);
			crc.Add(endTag_2);
			crc.Add(startDistAlong_3);
			crc.Add(horizontalLength_4);
			crc.Add(startCantLeft_5);
			crc.Add(endCantLeft_6);
			crc.Add(startCantRight_7);
			crc.Add(endCantRight_8);
			// Hashes the Data byte first and then the Value byte only when Data is Value; a Null
			// entry therefore hashes the same whatever Value it holds.
			crc.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value)
				crc.Add((byte)predefinedType_9.Value);
			return crc.Inverse;
		}

		/// <summary>
		/// Attaches to no other entity, so it returns no add-on targets.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Tags are hashed through AddDeepHash with the database, and the numeric and enumerated
		/// attributes are hashed as plain values in the same order as ComputeContentHash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, StartTag, addOns);
			crc.AddDeepHash(Database, EndTag, addOns);
			crc.Add(StartDistAlong);
			crc.Add(HorizontalLength);
			crc.Add(StartCantLeft);
			crc.Add(EndCantLeft);
			crc.Add(StartCantRight);
			crc.Add(EndCantRight);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				crc.Add((byte)PredefinedType.Value);
			// Add-ons listed under this id are folded in as one set; a null map or a missing entry
			// passes null.
			var cIfcProperties = (addOns != null && addOns.TryGetValue(this.IfcId, out var cIfcPropertiesStar)) ? cIfcPropertiesStar : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, cIfcProperties, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash: tags are compared across the two databases through
		/// ImportDeepComparison and the other attributes by direct inequality, stopping at the
		/// first mismatch before comparing both add-on sets.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcAlignmentCantSegment castItem))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, StartTag, thisAddOns, castItem.Database, castItem.StartTag, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, EndTag, thisAddOns, castItem.Database, castItem.EndTag, itemAddOns))
				return false;
			if (StartDistAlong != castItem.StartDistAlong)
				return false;
			if (HorizontalLength != castItem.HorizontalLength)
				return false;
			if (StartCantLeft != castItem.StartCantLeft)
				return false;
			if (EndCantLeft != castItem.EndCantLeft)
				return false;
			if (StartCantRight != castItem.StartCantRight)
				return false;
			if (EndCantRight != castItem.EndCantRight)
				return false;
			if (PredefinedType != castItem.PredefinedType)
				return false;
			// Each side takes its add-ons from its own map under its own id, since the two
			// entities can belong to different databases.
			var cIfcProperties = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var cIfcPropertiesStar)) ? cIfcPropertiesStar : null;
			var cIfcPropertieT = (itemAddOns != null && itemAddOns.TryGetValue(castItem.IfcId, out var cIfcPropertieS)) ? cIfcPropertieS : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, cIfcProperties, thisAddOns, castItem.Database, cIfcPropertieT, itemAddOns, true);
		}
	}
}
