/*
 * Defines an entity made of a degree, a list of control point ids, a curve form, two logical
 * flags, knot multiplicities, knot values, a knot type and a list of weights, and keeps it
 * registered in an IfcDatabase. Instances come from the public constructor, from Spawn (which
 * reuses an entity with equal content), from the string parser, or from AddCopyTo into another
 * database. Each of these routes computes a CRC content hash from the same nine entries and hands
 * it to the base class through the private constructor. SameContent compares the entries
 * shallowly, while DeepHash and DeepEquals follow the control point references and add-on sets
 * across databases.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Obtevia;
using static Obtevia.Messages;
using static NotIfc.ImportExtensions;
using static NotIfc.ImportIO;

#pragma warning disable IDE1006 // Naming Styles

namespace NotIfc.Ifc4x3Add2
{
	public sealed partial class IfcRationalBSplineCurveWithKnots : IfcBSplineCurveWithKnots
	{
		/// <summary>
		/// The one entry added on top of the base class; it is the ninth attribute in parsing,
		/// printing, hashing and every comparison.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<double>> WeightsData;

		public override IfcClassId ClassId() { return IfcClassId.IfcRationalBSplineCurveWithKnots; }

		/// <summary>
		/// Computes the content hash from the nine entries, chains to the private constructor, then
		/// registers the object. It performs no duplicate check, unlike Spawn.
		/// </summary>
		public IfcRationalBSplineCurveWithKnots(IfcDatabase database, IfcId id, 
			Entry<int> degree_1, 
			Entry<ReadOnlyCollection<IfcId>> controlPointsList_2, 
			Entry<IfcBSplineCurveForm> curveForm_3, 
			Entry<LOGICAL> closedCurve_4, 
			Entry<LOGICAL> selfIntersect_5, 
			Entry<ReadOnlyCollection<int>> knotMultiplicities_6, 
			Entry<ReadOnlyCollection<double>> knots_7, 
			Entry<IfcKnotType> knotSpec_8, 
			Entry<ReadOnlyCollection<double>> weightsData_9)
		: this(database, id, degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8, weightsData_9, ComputeContentHash(degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8, weightsData_9))
		{
			// Runs only after both chained constructors have assigned every entry, so the database
			// receives a fully built object whose hash matches its fields.
			AddToDatabase();
		}

		/// <summary>
		/// Does not register the object, which lets Spawn build a lookup probe with a null
		/// database. Callers must pass a hash computed from these same entries, or hash-based
		/// lookups will disagree with the stored data.
		/// </summary>
		private IfcRationalBSplineCurveWithKnots(IfcDatabase database, IfcId id, 
			Entry<int> degree_1, 
			Entry<ReadOnlyCollection<IfcId>> controlPointsList_2, 
			Entry<IfcBSplineCurveForm> curveForm_3, 
			Entry<LOGICAL> closedCurve_4, 
			Entry<LOGICAL> selfIntersect_5, 
			Entry<ReadOnlyCollection<int>> knotMultiplicities_6, 
			Entry<ReadOnlyCollection<double>> knots_7, 
			Entry<IfcKnotType> knotSpec_8, 
			Entry<ReadOnlyCollection<double>> weightsData_9, uint contentHash)
		: base(database, id, degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8, contentHash)
		{
			this.WeightsData = weightsData_9;
		}

		/// <summary>
		/// Returns an existing entity whose content matches these entries, or else creates and
		/// registers a new one under a fresh id.
		/// </summary>
		public static IfcRationalBSplineCurveWithKnots Spawn(IfcDatabase db, 
			Entry<int> degree_1, 
			Entry<ReadOnlyCollection<IfcId>> controlPointsList_2, 
			Entry<IfcBSplineCurveForm> curveForm_3, 
			Entry<LOGICAL> closedCurve_4, 
			Entry<LOGICAL> selfIntersect_5, 
			Entry<ReadOnlyCollection<int>> knotMultiplicities_6, 
			Entry<ReadOnlyCollection<double>> knots_7, 
			Entry<IfcKnotType> knotSpec_8, 
			Entry<ReadOnlyCollection<double>> weightsData_9)
		{
			uint hash = ComputeContentHash(degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8, weightsData_9);
			// The probe is built only to be matched against existing entries and is never added,
			// so it uses a null database and IfcId.Null.
			var existingIds = db.ExistingIfcId(new IfcRationalBSplineCurveWithKnots(null, IfcId.Null, degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8, weightsData_9, hash));
			// When several ids match, the smallest one wins. For example, matches at ids 12 and 7
			// return the object at 7. The cast assumes that object is of this class.
			if (existingIds != null) return (IfcRationalBSplineCurveWithKnots)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
			// The new id is one above the current maximum, so a database whose highest id is 40
			// gives the new entity id 41.
			IfcRationalBSplineCurveWithKnots ent = new IfcRationalBSplineCurveWithKnots(db, new IfcId(db.MaxIfcId() + 1), degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8, weightsData_9, hash);
			ent.AddToDatabase();
			return ent;
		}

		/// <summary>
		/// Parses nine positional attribute strings in a fixed order. Each failed field logs an
		/// error, clears allOk, and falls back to a Null entry holding an empty collection or a
		/// NULL enum. The object is built in every case, so callers must check the returned flag.
		/// </summary>
		public static (bool, IfcBase) TryRationalBSplineCurveWithKnotsFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			string str; 
			bool allOk = true;
			// A short list is padded with "$", so data holding eight items parses the weights from
			// "$".
			str = data.Count > 0 ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<int> degree_1)) 
			{
				allOk = false;
				Handle(Messages.Type.Error, $"{nameof(IfcRationalBSplineCurveWithKnots)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<int> from {str}");
				degree_1 = new Entry<int>(DataEntry.Null, 0);
			}
			str = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> controlPointsList_2)) 
			{
				allOk = false;
				Handle(Messages.Type.Error, $"{nameof(IfcRationalBSplineCurveWithKnots)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {str}");
				controlPointsList_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			str = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcBSplineCurveForm> curveForm_3)) 
			{
				allOk = false;
				Handle(Messages.Type.Error, $"{nameof(IfcRationalBSplineCurveWithKnots)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcBSplineCurveForm> from {str}");
				curveForm_3 = new Entry<IfcBSplineCurveForm>(DataEntry.Null, IfcBSplineCurveForm.NULL);
			}
			str = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<LOGICAL> closedCurve_4)) 
			{
				allOk = false;
				Handle(Messages.Type.Error, $"{nameof(IfcRationalBSplineCurveWithKnots)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<LOGICAL> from {str}");
				closedCurve_4 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
			}
			str = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<LOGICAL> selfIntersect_5)) 
			{
				allOk = false;
				Handle(Messages.Type.Error, $"{nameof(IfcRationalBSplineCurveWithKnots)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<LOGICAL> from {str}");
				selfIntersect_5 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
			}
			str = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<int>> knotMultiplicities_6)) 
			{
				allOk = false;
				Handle(Messages.Type.Error, $"{nameof(IfcRationalBSplineCurveWithKnots)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<int>> from {str}");
				knotMultiplicities_6 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
			}
			str = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<double>> knots_7)) 
			{
				allOk = false;
				Handle(Messages.Type.Error, $"{nameof(IfcRationalBSplineCurveWithKnots)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<double>> from {str}");
				knots_7 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
			}
			str = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcKnotType> knotSpec_8)) 
			{
				allOk = false;
				Handle(Messages.Type.Error, $"{nameof(IfcRationalBSplineCurveWithKnots)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcKnotType> from {str}");
				knotSpec_8 = new Entry<IfcKnotType>(DataEntry.Null, IfcKnotType.NULL);
			}
			str = data.Count > 8 ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<double>> weightsData_9)) 
			{
				allOk = false;
				Handle(Messages.Type.Error, $"{nameof(IfcRationalBSplineCurveWithKnots)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<double>> from {str}");
				weightsData_9 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
			}
			// The public constructor is used here, so the parsed entity is added to the database
			// even when allOk is false.
			return (allOk, new IfcRationalBSplineCurveWithKnots(database, id, degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8, weightsData_9));
		}

		/// <summary>
		/// Writes the id's text form, then "= IFCRATIONALBSPLINECURVEWITHKNOTS(", the nine
		/// attributes in the order the parser reads them, and ");".
		/// </summary>
		public override string ToString()
		{
			return (ImportIO.ToIfcString(this.IfcId) 
			+ "= IFCRATIONALBSPLINECURVEWITHKNOTS(" 
			+ ImportIO.ToIfcString(Degree) + "," 
			+ ImportIO.ToIfcString(ControlPointsList) + "," 
			+ ImportIO.ToIfcString(CurveForm) + "," 
			+ ImportIO.ToIfcString(ClosedCurve) + "," 
			+ ImportIO.ToIfcString(SelfIntersect) + "," 
			+ ImportIO.ToIfcString(KnotMultiplicities) + "," 
			+ ImportIO.ToIfcString(Knots) + "," 
			+ ImportIO.ToIfcString(KnotSpec) + "," 
			+ ImportIO.ToIfcString(WeightsData)
			+ ");");
		}

		/// <summary>
		/// Weights are plain numbers, so this class adds no references beyond those the base class
		/// reports.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Translates this entity's own id and its control point ids through map, and passes every
		/// other entry along unchanged. The public constructor recomputes the hash from the
		/// translated ids and registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = SharedExtensions.IfcIdCopy(this.IfcId, map);
			var controlPointsList_2 = ImportExtensions.IfcIdCopy(ControlPointsList, map);
			new IfcRationalBSplineCurveWithKnots(other, id, 
				Degree, 
				controlPointsList_2, 
				CurveForm, 
				ClosedCurve, 
				SelfIntersect, 
				KnotMultiplicities, 
				Knots, 
				KnotSpec, 
				WeightsData);
		}

		/// <summary>
		/// Data equality here is identical to content equality.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		/// <summary>
		/// A shallow comparison: control points match only when their id lists are equal, not when
		/// the points they refer to are equal.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null || !(item is IfcRationalBSplineCurveWithKnots x)) return false;
			if (Degree != x.Degree) return false;
			if (!ImportExtensions.ContentEquals(ControlPointsList, x.ControlPointsList)) return false;
			if (CurveForm != x.CurveForm) return false;
			if (ClosedCurve != x.ClosedCurve) return false;
			if (SelfIntersect != x.SelfIntersect) return false;
			if (!ImportExtensions.ContentEquals(KnotMultiplicities, x.KnotMultiplicities)) return false;
			if (!ImportExtensions.ContentEquals(Knots, x.Knots)) return false;
			if (KnotSpec != x.KnotSpec) return false;
			if (!ImportExtensions.ContentEquals(WeightsData, x.WeightsData)) return false;
			return true;
		}

		/// <summary>
		/// Feeds each entry into a CRC in attribute order, so reordering these calls changes every
		/// hash. Enum entries add their Data state byte and add the value byte only in the Value
		/// state, so a Null entry and a Value entry never contribute the same bytes.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<int> degree_1, 
			Entry<ReadOnlyCollection<IfcId>> controlPointsList_2, 
			Entry<IfcBSplineCurveForm> curveForm_3, 
			Entry<LOGICAL> closedCurve_4, 
			Entry<LOGICAL> selfIntersect_5, 
			Entry<ReadOnlyCollection<int>> knotMultiplicities_6, 
			Entry<ReadOnlyCollection<double>> knots_7, 
			Entry<IfcKnotType> knotSpec_8, 
			Entry<ReadOnlyCollection<double>> weightsData_9)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, degree_1); 
			ImportExtensions.Add(crc, controlPointsList_2); 
			crc.Add((byte)curveForm_3.Data);
			if (curveForm_3.Data == DataEntry.Value) crc.Add((byte)curveForm_3.Value);
			ImportIO.Add(crc, closedCurve_4); 
			ImportIO.Add(crc, selfIntersect_5); 
			ImportExtensions.Add(crc, knotMultiplicities_6); 
			ImportExtensions.Add(crc, knots_7); 
			crc.Add((byte)knotSpec_8.Data);
			if (knotSpec_8.Data == DataEntry.Value) crc.Add((byte)knotSpec_8.Value);
			ImportExtensions.Add(crc, weightsData_9); 
			return crc.Inverse;
		}

		/// <summary>
		/// No add-on targets, so this entity attaches to nothing.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Mirrors ComputeContentHash, except that control points are hashed through the objects
		/// they reference. Equal geometry held under different ids in two databases therefore
		/// hashes alike. The add-on set recorded for this id is then mixed in.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, Degree);
			ImportDeepComparison.AddDeepHash(crc, Database, ControlPointsList, addOns);
			crc.Add((byte)CurveForm.Data);
			if (CurveForm.Data == DataEntry.Value) crc.Add((byte)CurveForm.Value);
			ImportIO.Add(crc, ClosedCurve); 
			ImportIO.Add(crc, SelfIntersect); 
			ImportExtensions.Add(crc, KnotMultiplicities); 
			ImportExtensions.Add(crc, Knots); 
			crc.Add((byte)KnotSpec.Data);
			if (KnotSpec.Data == DataEntry.Value) crc.Add((byte)KnotSpec.Value);
			ImportExtensions.Add(crc, WeightsData); 
			// If addOns is null or has no entry for this id, a null set is passed on.
			var thisAddOn = addOns != null && addOns.TryGetValue(this.IfcId, out var foundAddOn) ? foundAddOn : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOn, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Checks the fields in hash order and returns false at the first difference. Control
		/// points are compared deeply across the two databases, and the add-on sets of both ids are
		/// compared last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) { return false; }
			if (!(item is IfcRationalBSplineCurveWithKnots x)) { return false; }
			if (this.Degree != x.Degree) { return false; }
			if (!ImportDeepComparison.DeepEquals(this.Database, this.ControlPointsList, thisAddOns, x.Database, x.ControlPointsList, itemAddOns)) { return false; }
			if (this.CurveForm != x.CurveForm) { return false; }
			if (this.ClosedCurve != x.ClosedCurve) { return false; }
			if (this.SelfIntersect != x.SelfIntersect) { return false; }
			if (!ImportExtensions.ContentEquals(this.KnotMultiplicities, x.KnotMultiplicities)) { return false; }
			if (!ImportExtensions.ContentEquals(this.Knots, x.Knots)) { return false; }
			if (this.KnotSpec != x.KnotSpec) { return false; }
			if (!ImportExtensions.ContentEquals(this.WeightsData, x.WeightsData)) { return false; }
			// Each side's add-on set is looked up in its own dictionary; a missing dictionary or a
			// missing entry yields null.
			var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var foundThisAddOn) ? foundThisAddOn : null;
			var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var foundItemAddOn) ? foundItemAddOn : null;
			return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOn, thisAddOns, x.Database, itemAddOn, itemAddOns, true);
		}

	}
}

#pragma warning restore IDE1006 // Naming Styles
