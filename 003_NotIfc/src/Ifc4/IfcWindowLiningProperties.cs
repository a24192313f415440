/*
 * Holds one window-lining property set record inside an IfcDatabase and moves it between text,
 * databases and comparisons. Records come in through Spawn, which picks a fresh id, through the
 * text parser, which turns a list of attribute strings into typed entries, or through the copy
 * paths, which remap references into another database. The public constructor computes a CRC
 * content hash over every attribute except the GlobalId and owner history, then registers the
 * object. The private constructor only stores fields, so the deep-copy path can build an
 * unregistered probe. Equality comes in three strengths: SameData, SameContent, and DeepEquals,
 * which follows references by content rather than by id.
 */
using Obtevia;
using System;
using System.Linq;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// Sealed, so every cast in the comparison and copy methods either matches this exact type or
	/// fails; there are no subclasses to consider.
	/// </summary>
	public sealed class IfcWindowLiningProperties : IfcPreDefinedPropertySet
	{
		/// <summary>
		/// Each attribute is an Entry that pairs a DataEntry state with a value, so an absent
		/// attribute is told apart from a stored 0 by its state, not by the number.
		/// </summary>
		public readonly Entry<Double> LiningDepth;
		public readonly Entry<Double> LiningThickness;
		public readonly Entry<Double> TransomThickness;
		public readonly Entry<Double> MullionThickness;
		public readonly Entry<Double> FirstTransomOffset;
		public readonly Entry<Double> SecondTransomOffset;
		public readonly Entry<Double> FirstMullionOffset;
		public readonly Entry<Double> SecondMullionOffset;
		/// <summary>
		/// The only attribute declared here that holds an id into the database rather than a plain
		/// number, so it is the one this class remaps when copying and follows when comparing
		/// deeply.
		/// </summary>
		public readonly Entry<IfcId> ShapeAspectStyle; // [OPT] IfcShapeAspect
		public readonly Entry<Double> LiningOffset;
		public readonly Entry<Double> LiningToPanelOffsetX;
		public readonly Entry<Double> LiningToPanelOffsetY;

		/// <summary>
		/// Lets code that holds only the base type find out the concrete entity kind without a type
		/// test.
		/// </summary>
		public override IfcClassId ClassId() { return IfcClassId.IfcWindowLiningProperties; }

		/// <summary>
		/// The chained private constructor runs first and assigns every field, so AddToDatabase in
		/// this body registers an object that is already fully populated. Both Spawn and AddCopyTo
		/// go through here, so each object built this way is added to the database it was given.
		/// </summary>
		public IfcWindowLiningProperties(IfcDatabase database, IfcId id, QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3, // [OPT] IfcLabel
			Entry<IfcId> description_4, // [OPT] IfcText
			Entry<Double> liningDepth_5, // [OPT] IfcPositiveLengthMeasure
			Entry<Double> liningThickness_6, // [OPT] IfcPositiveLengthMeasure
			Entry<Double> transomThickness_7, // [OPT] IfcPositiveLengthMeasure
			Entry<Double> mullionThickness_8, // [OPT] IfcPositiveLengthMeasure
			Entry<Double> firstTransomOffset_9, // [OPT] IfcNonNegativeLengthMeasure
			Entry<Double> secondTransomOffset_10, // [OPT] IfcNonNegativeLengthMeasure
			Entry<Double> firstMullionOffset_11, // [OPT] IfcNonNegativeLengthMeasure
			Entry<Double> secondMullionOffset_12, // [OPT] IfcNonNegativeLengthMeasure
			Entry<IfcId> shapeAspectStyle_13, // [OPT] IfcShapeAspect
			Entry<Double> liningOffset_14, // [OPT] IfcLengthMeasure
			Entry<Double> liningToPanelOffsetX_15, // [OPT] IfcLengthMeasure
			Entry<Double> liningToPanelOffsetY_16) // [OPT] IfcLengthMeasure
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, liningDepth_5, liningThickness_6,
				transomThickness_7, mullionThickness_8, firstTransomOffset_9, secondTransomOffset_10,
				firstMullionOffset_11, secondMullionOffset_12, shapeAspectStyle_13, liningOffset_14,
				liningToPanelOffsetX_15, liningToPanelOffsetY_16,
				ComputeContentHash(name_3, description_4, liningDepth_5, liningThickness_6,
				transomThickness_7, mullionThickness_8, firstTransomOffset_9, secondTransomOffset_10,
				firstMullionOffset_11, secondMullionOffset_12, shapeAspectStyle_13, liningOffset_14,
				liningToPanelOffsetX_15, liningToPanelOffsetY_16)) { AddToDatabase(); }

		/// <summary>
		/// Stores fields and the given hash without registering anything. SpawnDeepCopyTo relies on
		/// this to build a lookup probe with a null database, and to build its clone before calling
		/// AddToDatabase itself.
		/// </summary>
		private IfcWindowLiningProperties(IfcDatabase database, IfcId id, QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3, // [OPT] IfcLabel
			Entry<IfcId> description_4, // [OPT] IfcText
			Entry<Double> liningDepth_5, // [OPT] IfcPositiveLengthMeasure
			Entry<Double> liningThickness_6, // [OPT] IfcPositiveLengthMeasure
			Entry<Double> transomThickness_7, // [OPT] IfcPositiveLengthMeasure
			Entry<Double> mullionThickness_8, // [OPT] IfcPositiveLengthMeasure
			Entry<Double> firstTransomOffset_9, // [OPT] IfcNonNegativeLengthMeasure
			Entry<Double> secondTransomOffset_10, // [OPT] IfcNonNegativeLengthMeasure
			Entry<Double> firstMullionOffset_11, // [OPT] IfcNonNegativeLengthMeasure
			Entry<Double> secondMullionOffset_12, // [OPT] IfcNonNegativeLengthMeasure
			Entry<IfcId> shapeAspectStyle_13, // [OPT] IfcShapeAspect
			Entry<Double> liningOffset_14, // [OPT] IfcLengthMeasure
			Entry<Double> liningToPanelOffsetX_15, // [OPT] IfcLengthMeasure
			Entry<Double> liningToPanelOffsetY_16, // [OPT] IfcLengthMeasure
			UInt32 contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			// Entries are stored as given; no range check on positive or non-negative measures is
			// made here.
			LiningDepth = liningDepth_5;
			LiningThickness = liningThickness_6;
			TransomThickness = transomThickness_7;
			MullionThickness = mullionThickness_8;
			FirstTransomOffset = firstTransomOffset_9;
			SecondTransomOffset = secondTransomOffset_10;
			FirstMullionOffset = firstMullionOffset_11;
			SecondMullionOffset = secondMullionOffset_12;
			ShapeAspectStyle = shapeAspectStyle_13;
			LiningOffset = liningOffset_14;
			LiningToPanelOffsetX = liningToPanelOffsetX_15;
			LiningToPanelOffsetY = liningToPanelOffsetY_16;
		}

		/// <summary>
		/// Creates a new record in db under a guid that must not already be present. The id is one
		/// above the current maximum: if MaxIfcId returns 41, the new object gets id 42.
		/// Registration happens inside the public constructor, so the caller gets back an object
		/// that is already in db.
		/// </summary>
		public static IfcWindowLiningProperties Spawn(IfcDatabase db, QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3, // [OPT] IfcLabel
			Entry<IfcId> description_4, // [OPT] IfcText
			Entry<Double> liningDepth_5, // [OPT] IfcPositiveLengthMeasure
			Entry<Double> liningThickness_6, // [OPT] IfcPositiveLengthMeasure
			Entry<Double> transomThickness_7, // [OPT] IfcPositiveLengthMeasure
			Entry<Double> mullionThickness_8, // [OPT] IfcPositiveLengthMeasure
			Entry<Double> firstTransomOffset_9, // [OPT] IfcNonNegativeLengthMeasure
			Entry<Double> secondTransomOffset_10, // [OPT] IfcNonNegativeLengthMeasure
			Entry<Double> firstMullionOffset_11, // [OPT] IfcNonNegativeLengthMeasure
			Entry<Double> secondMullionOffset_12, // [OPT] IfcNonNegativeLengthMeasure
			Entry<IfcId> shapeAspectStyle_13, // [OPT] IfcShapeAspect
			Entry<Double> liningOffset_14, // [OPT] IfcLengthMeasure
			Entry<Double> liningToPanelOffsetX_15, // [OPT] IfcLengthMeasure
			Entry<Double> liningToPanelOffsetY_16) // [OPT] IfcLengthMeasure
		{
			// A guid already mapped to an id ends the call with an exception before any id is
			// allocated, so a failed Spawn leaves db unchanged.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcWindowLiningProperties.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcWindowLiningProperties(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4,
				liningDepth_5, liningThickness_6, transomThickness_7, mullionThickness_8, firstTransomOffset_9,
				secondTransomOffset_10, firstMullionOffset_11, secondMullionOffset_12, shapeAspectStyle_13,
				liningOffset_14, liningToPanelOffsetX_15, liningToPanelOffsetY_16);
		}

		/// <summary>
		/// Parses attribute strings at positions 1 to 15 in a fixed order; position 0 is never read
		/// and the GlobalId comes in as a separate argument. Every field is tried even after an
		/// earlier one fails, so one call logs every bad field. The object is always built, and it
		/// is returned together with the overall success flag.
		/// </summary>
		public static ValueTuple<Boolean, IfcBase> TryWindowLiningPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, System.Collections.Generic.List<string> data)
		{
			string str;
			// Starts true and is only ever set to false, so a single failed field makes the whole
			// result report failure.
			Boolean status = true;
			// A list shorter than the position needed yields "$" for that position. For example,
			// with 10 strings, positions 10 to 15 all read "$" and no index goes out of range.
			str = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			// On failure the entry falls back to a Null state with a neutral value, so
			// construction can still go ahead with a consistent object.
			if (!ImportIO.TryFromIfcString(str, out ownerHistory_2))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3; // [OPT] IfcLabel
			if (!ImportIO.TryFromIfcString(str, out name_3))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4; // [OPT] IfcText
			if (!ImportIO.TryFromIfcString(str, out description_4))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 4 < data.Count ? data[4] : "$";
			Entry<Double> liningDepth_5; // [OPT] IfcPositiveLengthMeasure
			if (!ImportIO.TryFromIfcString(str, out liningDepth_5))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
				// Numeric fields fall back to a Null entry holding 0, and id fields fall back to
				// IfcId.Null. Either way the Null state, not the value, marks the field as
				// missing.
				liningDepth_5 = new Entry<double>(DataEntry.Null, 0);
			}
			str = 5 < data.Count ? data[5] : "$";
			Entry<Double> liningThickness_6; // [OPT] IfcPositiveLengthMeasure
			if (!ImportIO.TryFromIfcString(str, out liningThickness_6))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
				liningThickness_6 = new Entry<double>(DataEntry.Null, 0);
			}
			str = 6 < data.Count ? data[6] : "$";
			Entry<Double> transomThickness_7; // [OPT] IfcPositiveLengthMeasure
			if (!ImportIO.TryFromIfcString(str, out transomThickness_7))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
				transomThickness_7 = new Entry<double>(DataEntry.Null, 0);
			}
			str = 7 < data.Count ? data[7] : "$";
			Entry<Double> mullionThickness_8; // [OPT] IfcPositiveLengthMeasure
			if (!ImportIO.TryFromIfcString(str, out mullionThickness_8))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
				mullionThickness_8 = new Entry<double>(DataEntry.Null, 0);
			}
			str = 8 < data.Count ? data[8] : "$";
			Entry<Double> firstTransomOffset_9; // [OPT] IfcNonNegativeLengthMeasure
			if (!ImportIO.TryFromIfcString(str, out firstTransomOffset_9))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
				firstTransomOffset_9 = new Entry<double>(DataEntry.Null, 0);
			}
			str = 9 < data.Count ? data[9] : "$";
			Entry<Double> secondTransomOffset_10; // [OPT] IfcNonNegativeLengthMeasure
			if (!ImportIO.TryFromIfcString(str, out secondTransomOffset_10))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
				secondTransomOffset_10 = new Entry<double>(DataEntry.Null, 0);
			}
			str = 10 < data.Count ? data[10] : "$";
			Entry<Double> firstMullionOffset_11; // [OPT] IfcNonNegativeLengthMeasure
			if (!ImportIO.TryFromIfcString(str, out firstMullionOffset_11))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
				firstMullionOffset_11 = new Entry<double>(DataEntry.Null, 0);
			}
			str = 11 < data.Count ? data[11] : "$";
			Entry<Double> secondMullionOffset_12; // [OPT] IfcNonNegativeLengthMeasure
			if (!ImportIO.TryFromIfcString(str, out secondMullionOffset_12))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
				secondMullionOffset_12 = new Entry<double>(DataEntry.Null, 0);
			}
			// Position 12 is the one id-valued field among this type's own attributes; it is
			// parsed into an id entry like the inherited references at positions 1 to 3.
			str = 12 < data.Count ? data[12] : "$";
			Entry<IfcId> shapeAspectStyle_13; // [OPT] IfcShapeAspect
			if (!ImportIO.TryFromIfcString(str, out shapeAspectStyle_13))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				shapeAspectStyle_13 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 13 < data.Count ? data[13] : "$";
			Entry<Double> liningOffset_14; // [OPT] IfcLengthMeasure
			if (!ImportIO.TryFromIfcString(str, out liningOffset_14))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
				liningOffset_14 = new Entry<double>(DataEntry.Null, 0);
			}
			str = 14 < data.Count ? data[14] : "$";
			Entry<Double> liningToPanelOffsetX_15; // [OPT] IfcLengthMeasure
			if (!ImportIO.TryFromIfcString(str, out liningToPanelOffsetX_15))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
				liningToPanelOffsetX_15 = new Entry<double>(DataEntry.Null, 0);
			}
			str = 15 < data.Count ? data[15] : "$";
			Entry<Double> liningToPanelOffsetY_16; // [OPT] IfcLengthMeasure
			if (!ImportIO.TryFromIfcString(str, out liningToPanelOffsetY_16))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
				liningToPanelOffsetY_16 = new Entry<double>(DataEntry.Null, 0);
			}
			// The public constructor is used, so a parsed object is registered in the database
			// even when status is false.
			return new ValueTuple<Boolean, IfcBase>(status, new IfcWindowLiningProperties(database, id, globalId_1, ownerHistory_2, name_3, description_4, liningDepth_5, liningThickness_6,
				transomThickness_7, mullionThickness_8, firstTransomOffset_9, secondTransomOffset_10, firstMullionOffset_11,
				secondMullionOffset_12, shapeAspectStyle_13, liningOffset_14, liningToPanelOffsetX_15, liningToPanelOffsetY_16));
		}

		/// <summary>
		/// Writes the attributes in the same order the parser reads them: the GlobalId first, then
		/// the values at parser positions 1 to 15. Output from here can therefore go back through
		/// TryWindowLiningPropertiesFromIfcString.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCWINDOWLININGPROPERTIES(" +
			global::ImportIO.ToIfcString(GlobalId) + "," +
			ImportIO.ToIfcString(OwnerHistory) + "," +
			ImportIO.SelectToIfcString(Name, Database) + "," +
			ImportIO.SelectToIfcString(Description, Database) + "," +
			ImportIO.ToIfcString(LiningDepth) + "," +
			ImportIO.ToIfcString(LiningThickness) + "," +
			ImportIO.ToIfcString(TransomThickness) + "," +
			ImportIO.ToIfcString(MullionThickness) + "," +
			ImportIO.ToIfcString(FirstTransomOffset) + "," +
			ImportIO.ToIfcString(SecondTransomOffset) + "," +
			ImportIO.ToIfcString(FirstMullionOffset) + "," +
			ImportIO.ToIfcString(SecondMullionOffset) + "," +
			ImportIO.ToIfcString(ShapeAspectStyle) + "," +
			ImportIO.ToIfcString(LiningOffset) + "," +
			ImportIO.ToIfcString(LiningToPanelOffsetX) + "," +
			ImportIO.ToIfcString(LiningToPanelOffsetY) + ");";
		}

		/// <summary>
		/// Yields whatever the base reports first, then the shape aspect id only when its entry
		/// holds a value and that value is not the null id.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var result in base.ReferencedIfcIds())
				yield return result;
			// Both checks are needed: an entry in the Value state can still carry IfcId.Null, and
			// that must not be reported as a reference.
			if (ShapeAspectStyle.Data == DataEntry.Value)
			{
				IfcId id = ShapeAspectStyle.Value;
				if (!id.IsNull)
					yield return ShapeAspectStyle.Value;
			}
		}

		/// <summary>
		/// Copies this object into other under the id that map gives for it, with every id-valued
		/// entry translated through map. Numeric entries and the GlobalId are passed on unchanged.
		/// Since the public constructor is used, the content hash is recomputed from the translated
		/// ids and the copy registers itself in other.
		/// </summary>
		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId thisId = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> shapeAspectStyle_13 = ImportExtensions.IfcIdCopy(ShapeAspectStyle, map);
			_ = new IfcWindowLiningProperties(other, thisId, GlobalId, ownerHistory_2, name_3, description_4, LiningDepth, LiningThickness,
				TransomThickness, MullionThickness, FirstTransomOffset, SecondTransomOffset, FirstMullionOffset,
				SecondMullionOffset, shapeAspectStyle_13, LiningOffset, LiningToPanelOffsetX, LiningToPanelOffsetY);
		}

		/// <summary>
		/// Copies this object into target only if no equal object is already there, and records the
		/// result in map either way. Referenced objects are spawned first so their target ids are
		/// known before the hash and the lookup probe are built. The hash therefore covers
		/// target-side ids, which is what the lookup in target compares against.
		/// </summary>
		public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map,
			System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
			IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns)
		{
			if (map.ContainsKey(IfcId)) return; // Has already been spawned.

			// Each spawn call may add entries to map for the referenced object and for anything it
			// references in turn.
			Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> name_3 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> description_4 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> shapeAspectStyle_13 = ImportExtensions.IfcIdSpawn(ShapeAspectStyle, Database, thisAddOns, target, targetAddOns, map);
			QGuid thisGlobalId = target.GetIfcIdForGuid(GlobalId).HasValue
				? target.SpawnGuid() // database already contains this GlobalId
				: GlobalId;

			// Hashed from the remapped references and this object's numbers, so a match found in
			// target agrees with this object on the fields that SameContent checks.
			UInt32 contentHash = ComputeContentHash(name_3, description_4, LiningDepth, LiningThickness, TransomThickness,
				MullionThickness, FirstTransomOffset, SecondTransomOffset, FirstMullionOffset, SecondMullionOffset,
				shapeAspectStyle_13, LiningOffset, LiningToPanelOffsetX, LiningToPanelOffsetY);
			// The probe has a null database and IfcId.Null and is built with the private
			// constructor, so it is never registered; it only carries the hash and fields that
			// ExistingIfcId looks up by.
			var found = target.ExistingIfcId(new IfcWindowLiningProperties(null, IfcId.Null, thisGlobalId, ownerHistory_2, name_3,
				description_4, LiningDepth, LiningThickness, TransomThickness, MullionThickness, FirstTransomOffset,
				SecondTransomOffset, FirstMullionOffset, SecondMullionOffset, shapeAspectStyle_13, LiningOffset,
				LiningToPanelOffsetX, LiningToPanelOffsetY, contentHash));
			if (found != null)
			{
				// Candidates are tried in ascending id order, so when several are deeply equal,
				// the one with the lowest id is always the one reused.
				foreach (IfcId testId in (from id in found orderby id.Id select id))
				{
					var found_item = (IfcWindowLiningProperties)target.GetObject(testId);
					// Hash matches are confirmed with DeepEquals, because equal CRC values do not
					// prove equal content.
					if (DeepEquals(thisAddOns, found_item, targetAddOns, false))
					{
						map.Add(IfcId, testId);
						return;
					}
				}
			}

			// DEEP CLONE
			var thisResult = new IfcWindowLiningProperties(target, new IfcId(target.MaxIfcId() + 1), thisGlobalId, ownerHistory_2,
				name_3, description_4, LiningDepth, LiningThickness, TransomThickness, MullionThickness, FirstTransomOffset,
				SecondTransomOffset, FirstMullionOffset, SecondMullionOffset, shapeAspectStyle_13, LiningOffset, LiningToPanelOffsetX,
				LiningToPanelOffsetY, contentHash);
			// Explicit registration is needed here because the private constructor does not
			// register.
			thisResult.AddToDatabase();
			// The mapping is recorded before add-ons are spawned, so add-ons that point back to
			// this object resolve to the new id instead of spawning it again.
			map.Add(IfcId, thisResult.IfcId);
			// With no add-on list, or a null one, the copy ends here.
			if (!thisAddOns.TryGetValue(IfcId, out System.Collections.Generic.List<IfcId> addOn) || addOn == null) return;
			// Add-on ids that no longer resolve to an object in the source database are skipped;
			// each one that does resolve is spawned with the new object's id as its hook.
			foreach (var _add_ in (from id in addOn select Database.GetObject(id)).Where(x => x != null))
				_add_.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, thisResult.IfcId);
		}

		/// <summary>
		/// Has an empty body: this type attaches nothing to a hook, which matches AddOnTo returning
		/// no ids.
		/// </summary>
		public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId) { }

		/// <summary>
		/// The strictest comparison: identity attributes (GlobalId and owner history) must match as
		/// well as the content. References are compared by id, so the two objects are expected to
		/// live in the same database.
		/// </summary>
		public override Boolean SameData(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcWindowLiningProperties cast_item)) return false;
			if (GlobalId != cast_item.GlobalId) return false;
			if (OwnerHistory != cast_item.OwnerHistory) return false;
			return SameContent(cast_item);
		}

		/// <summary>
		/// Compares the same fourteen attributes that ComputeContentHash covers, and leaves out
		/// GlobalId and owner history. Two records that differ only in guid compare equal here, and
		/// they also get the same content hash.
		/// </summary>
		public override Boolean SameContent(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcWindowLiningProperties cast_item)) return false;
			if (Name != cast_item.Name) return false;
			if (Description != cast_item.Description) return false;
			if (LiningDepth != cast_item.LiningDepth) return false;
			if (LiningThickness != cast_item.LiningThickness) return false;
			if (TransomThickness != cast_item.TransomThickness) return false;
			if (MullionThickness != cast_item.MullionThickness) return false;
			if (FirstTransomOffset != cast_item.FirstTransomOffset) return false;
			if (SecondTransomOffset != cast_item.SecondTransomOffset) return false;
			if (FirstMullionOffset != cast_item.FirstMullionOffset) return false;
			if (SecondMullionOffset != cast_item.SecondMullionOffset) return false;
			if (ShapeAspectStyle != cast_item.ShapeAspectStyle) return false;
			if (LiningOffset != cast_item.LiningOffset) return false;
			if (LiningToPanelOffsetX != cast_item.LiningToPanelOffsetX) return false;
			if (LiningToPanelOffsetY != cast_item.LiningToPanelOffsetY) return false;
			return true;
		}

		/// <summary>
		/// The order in which attributes are added fixes the hash value, so changing that order or
		/// the set of attributes changes every stored hash. This list must stay in step with the
		/// fields compared in SameContent.
		/// </summary>
		private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<Double> liningDepth_5, Entry<Double> liningThickness_6,
			Entry<Double> transomThickness_7, Entry<Double> mullionThickness_8, Entry<Double> firstTransomOffset_9,
			Entry<Double> secondTransomOffset_10, Entry<Double> firstMullionOffset_11, Entry<Double> secondMullionOffset_12,
			Entry<IfcId> shapeAspectStyle_13, Entry<Double> liningOffset_14, Entry<Double> liningToPanelOffsetX_15, Entry<Double> liningToPanelOffsetY_16)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, liningDepth_5);
			ImportIO.Add(crc, liningThickness_6);
			ImportIO.Add(crc, transomThickness_7);
			ImportIO.Add(crc, mullionThickness_8);
			ImportIO.Add(crc, firstTransomOffset_9);
			ImportIO.Add(crc, secondTransomOffset_10);
			ImportIO.Add(crc, firstMullionOffset_11);
			ImportIO.Add(crc, secondMullionOffset_12);
			ImportIO.Add(crc, shapeAspectStyle_13);
			ImportIO.Add(crc, liningOffset_14);
			ImportIO.Add(crc, liningToPanelOffsetX_15);
			ImportIO.Add(crc, liningToPanelOffsetY_16);
			return crc.Inverse;
		}

		/// <summary>
		/// Returns no ids, because this type is never an add-on attached to another object.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Unlike the content hash, each reference is hashed through the content of the object it
		/// points to, so equal structures in different databases hash alike even when their ids
		/// differ. Numbers are hashed directly, in the same order that DeepEquals checks them. The
		/// add-on list kept for this id, if any, is folded in last.
		/// </summary>
		public override UInt32 DeepHash(
			System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns,
			Boolean callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Description, addOns);
			ImportIO.Add(crc, LiningDepth);
			ImportIO.Add(crc, LiningThickness);
			ImportIO.Add(crc, TransomThickness);
			ImportIO.Add(crc, MullionThickness);
			ImportIO.Add(crc, FirstTransomOffset);
			ImportIO.Add(crc, SecondTransomOffset);
			ImportIO.Add(crc, FirstMullionOffset);
			ImportIO.Add(crc, SecondMullionOffset);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ShapeAspectStyle, addOns);
			ImportIO.Add(crc, LiningOffset);
			ImportIO.Add(crc, LiningToPanelOffsetX);
			ImportIO.Add(crc, LiningToPanelOffsetY);

			System.Collections.Generic.List<IfcId> set, set2;
			// A null dictionary, or a missing key, gives a null set, which is passed on to
			// DeepHashExpressSet as it is.
			set = addOns != null && addOns.TryGetValue(IfcId, out set2) ? set2 : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, set, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Reference attributes are compared through the objects they point to in each side's own
		/// database, numbers are compared by value, and the add-on sets for both ids are compared
		/// last. This is the check that SpawnDeepCopyTo uses to accept an existing object in place
		/// of a new copy.
		/// </summary>
		public override Boolean DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
			IIfcBase item,
			System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, Boolean callAsAddOn)
		{
			if (item == null) return false;
			var cast_item = item as IfcWindowLiningProperties;
			if (cast_item == null) return false;

			// Name and Description are compared through their referenced objects, so objects in
			// two databases can be equal even when their ids differ.
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)cast_item.Database, cast_item.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)cast_item.Database, cast_item.Description, itemAddOns)) return false;
			if (LiningDepth != cast_item.LiningDepth) return false;
			if (LiningThickness != cast_item.LiningThickness) return false;
			if (TransomThickness != cast_item.TransomThickness) return false;
			if (MullionThickness != cast_item.MullionThickness) return false;
			if (FirstTransomOffset != cast_item.FirstTransomOffset) return false;
			if (SecondTransomOffset != cast_item.SecondTransomOffset) return false;
			if (FirstMullionOffset != cast_item.FirstMullionOffset) return false;
			if (SecondMullionOffset != cast_item.SecondMullionOffset) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ShapeAspectStyle, thisAddOns, (IfcDataStorage)cast_item.Database, cast_item.ShapeAspectStyle, itemAddOns)) return false;
			if (LiningOffset != cast_item.LiningOffset) return false;
			if (LiningToPanelOffsetX != cast_item.LiningToPanelOffsetX) return false;
			if (LiningToPanelOffsetY != cast_item.LiningToPanelOffsetY) return false;

			// Each side's add-on list is looked up under that side's own id and dictionary, so the
			// two sets may come from different databases.
			System.Collections.Generic.List<IfcId> set, set2;
			set = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out set2) ? set2 : null;
			System.Collections.Generic.List<IfcId> cast_item_set, cast_item_set2;
			cast_item_set = itemAddOns != null && itemAddOns.TryGetValue(cast_item.IfcId, out cast_item_set2) ? cast_item_set2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, set, thisAddOns, cast_item.Database, cast_item_set, itemAddOns, true);
		}
	}
}
