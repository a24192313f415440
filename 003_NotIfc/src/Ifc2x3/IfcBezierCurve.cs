/*
 * Holds one IFC2x3 Bezier curve in an IfcDatabase, adding no attributes to the five kept by
 * IfcBSplineCurve. The class is open to subclassing through a protected constructor, and its
 * comparisons check ClassId() so a subclass instance is not treated as equal. Spawn deduplicates
 * by content: it hashes the attributes, probes the database with an unregistered instance, and
 * reuses a matching object before creating a new one. Unlike IfcBeamType there is no GlobalId, so
 * the content hash covers every attribute.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	public class IfcBezierCurve : IfcBSplineCurve
	{
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcBezierCurve;
		}

		/// <summary>
		/// Hashes all five attributes, then registers the object. The parser and AddCopyTo use this
		/// constructor, so their results always land in the database.
		/// </summary>
		public IfcBezierCurve(IfcDatabase database, IfcId id, Entry<int> degree_1, Entry<ReadOnlyCollection<IfcId>> controlPointsList_2, Entry<IfcBSplineCurveForm> curveForm_3, Entry<LOGICAL> closedCurve_4, Entry<LOGICAL> selfIntersect_5)
				: this(database, id, degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5,
					ComputeContentHash(degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and does not register the object. Spawn relies on this both for
		/// its probe and for the object it adds explicitly.
		/// </summary>
		protected IfcBezierCurve(IfcDatabase database, IfcId id, Entry<int> degree_1, Entry<ReadOnlyCollection<IfcId>> controlPointsList_2, Entry<IfcBSplineCurveForm> curveForm_3, Entry<LOGICAL> closedCurve_4, Entry<LOGICAL> selfIntersect_5, uint contentHash)
				: base(database, id, degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5,
					contentHash)
		{
		}

		/// <summary>
		/// If the database already holds curves with equal content, the one with the lowest id is
		/// returned instead of a new object. For example, matches with ids 17 and 9 return 9.
		/// Otherwise the new id is one past the current maximum.
		/// </summary>
		public static IfcBezierCurve Spawn(IfcDatabase db, Entry<int> degree_1, Entry<ReadOnlyCollection<IfcId>> controlPointsList_2, Entry<IfcBSplineCurveForm> curveForm_3, Entry<LOGICAL> closedCurve_4, Entry<LOGICAL> selfIntersect_5)
		{
			var contentHash = ComputeContentHash(degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5);
			// The probe is built with a null database and IfcId.Null and is never registered. It
			// only carries the attributes and hash that ExistingIfcId needs for the lookup.
			var existingId = db.ExistingIfcId(new IfcBezierCurve(null, IfcId.Null, degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, contentHash));
			if (existingId != null) return (IfcBezierCurve)db.GetObject(new IfcId(existingId.Select(x => x.Id).Min()));
			var spawned = new IfcBezierCurve(db, new IfcId(db.MaxIfcId() + 1), degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, contentHash);
			// Registration is explicit here because the protected constructor used above does not
			// register.
			spawned.AddToDatabase();
			return spawned;
		}

		/// <summary>
		/// Parsing starts at data[0], because this type has no GlobalId or OwnerHistory attributes.
		/// A missing index reads as "$", and failures log an error, clear ok_1 and substitute a
		/// Null entry.
		/// </summary>
		public static (bool,IfcBase) TryBezierCurveFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
		{
			var ok_1 = true;
			var degree_2 = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(degree_2, out Entry<int> degree_3))
			{
				ok_1 = false;
				Messages.Handle(Messages.Type.Error, "IfcBezierCurve " + id.ToIfcString() + " : Cannot parse Entry<int> from " + degree_2);
				// The Null fallback keeps default(int), 0, as a placeholder value.
				degree_3 = new Entry<int>(DataEntry.Null, default);
			}
			var controlPointsList_5 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(controlPointsList_5, out Entry<ReadOnlyCollection<IfcId>> controlPointsList_6))
			{
				ok_1 = false;
				Messages.Handle(Messages.Type.Error, "IfcBezierCurve " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + controlPointsList_5);
				controlPointsList_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			var curveForm_8 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(curveForm_8, out Entry<IfcBSplineCurveForm> curveForm_9))
			{
				ok_1 = false;
				Messages.Handle(Messages.Type.Error, "IfcBezierCurve " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcBSplineCurveForm> from " + curveForm_8);
				curveForm_9 = new Entry<IfcBSplineCurveForm>(DataEntry.Null, IfcBSplineCurveForm.NULL);
			}
			var closedCurve_11 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(closedCurve_11, out Entry<LOGICAL> closedCurve_12))
			{
				ok_1 = false;
				Messages.Handle(Messages.Type.Error, "IfcBezierCurve " + id.ToIfcString() + " : Cannot parse Entry<LOGICAL> from " + closedCurve_11);
				closedCurve_12 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
			}
			var selfIntersect_14 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(selfIntersect_14, out Entry<LOGICAL> selfIntersect_15))
			{
				ok_1 = false;
				Messages.Handle(Messages.Type.Error, "IfcBezierCurve " + id.ToIfcString() + " : Cannot parse Entry<LOGICAL> from " + selfIntersect_14);
				selfIntersect_15 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
			}
			// The object is built and registered whether or not every attribute parsed.
			return (ok_1, new IfcBezierCurve(database, id, 
				degree_3, controlPointsList_6, curveForm_9, closedCurve_12, selfIntersect_15)
			);
		}

		/// <summary>
		/// Attributes are written in the same order the parser reads data[0] to data[4].
		/// </summary>
		public override string ToString()
		{
			return IfcId.ToIfcString()+"= IFCBEZIERCURVE("
				+ Degree.ToIfcString()+","
				+ ControlPointsList.ToIfcString()+","
				+ CurveForm.ToIfcString()+","
				+ ClosedCurve.ToIfcString()+","
				+ SelfIntersect.ToIfcString()+");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Only ControlPointsList holds references, so it is the only attribute remapped. Degree,
		/// CurveForm and the two logical flags are copied as they are.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newId_13 = SharedExtensions.IfcIdCopy(IfcId, map);
			var controlPointsList_14 = ControlPointsList.IfcIdCopy(map);
			new IfcBezierCurve(other, newId_13, Degree, controlPointsList_14, CurveForm, ClosedCurve, SelfIntersect);
		}

		/// <summary>
		/// With no GlobalId or OwnerHistory, full data equality reduces to content equality.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcBezierCurve typedItem)
				{
					// The is-pattern also matches subclasses, so the ClassId check rejects any
					// instance whose ClassId() reports a different class.
					return IfcClassId.IfcBezierCurve == typedItem.ClassId()
						&& Degree == typedItem.Degree
						&& ControlPointsList.ContentEquals(typedItem.ControlPointsList)
						&& CurveForm == typedItem.CurveForm
						&& ClosedCurve == typedItem.ClosedCurve
						&& SelfIntersect == typedItem.SelfIntersect;
				}
			}
			return false;
		}

		/// <summary>
		/// The CurveForm enum is hashed as a state byte plus a value byte only when set. This
		/// mirrors the scheme used for PredefinedType in IfcBeamType.
		/// </summary>
		static uint ComputeContentHash(Entry<int> degree_1, Entry<ReadOnlyCollection<IfcId>> controlPointsList_2, Entry<IfcBSplineCurveForm> curveForm_3, Entry<LOGICAL> closedCurve_4, Entry<LOGICAL> selfIntersect_5)
		{
			var hashCode_1 = new Crc32();
			ImportIO.Add(hashCode_1, degree_1);
			ImportExtensions.Add(hashCode_1, controlPointsList_2);
			hashCode_1.Add((byte)curveForm_3.Data);
			if (curveForm_3.Data == DataEntry.Value) hashCode_1.Add((byte)curveForm_3.Value);
			ImportIO.Add(hashCode_1, closedCurve_4);
			ImportIO.Add(hashCode_1, selfIntersect_5);
			return hashCode_1.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Only ControlPointsList is followed into the database for the deep hash; the other
		/// attributes are hashed by value. The add-on list for this IfcId, or null when there is
		/// none, is hashed as a set and added last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hashCode_13 = new Crc32();
			ImportIO.Add(hashCode_13, Degree);
			ImportDeepComparison.AddDeepHash(hashCode_13, (IfcDataStorage)Database, ControlPointsList, addOns);
			hashCode_13.Add((byte)CurveForm.Data);
			if (CurveForm.Data == DataEntry.Value) hashCode_13.Add((byte)CurveForm.Value);
			ImportIO.Add(hashCode_13, ClosedCurve);
			ImportIO.Add(hashCode_13, SelfIntersect);
			List<IfcId> elems_16;
			elems_16 = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> id_17) ? id_17 : null;
			hashCode_13.Add(SharedDeepComparison.DeepHashExpressSet(Database, elems_16, addOns, true));
			return hashCode_13.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash's order and returns false at the first mismatch. ControlPointsList is
		/// compared by resolved content in each object's own database.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) return false;
			if (!(item is IfcBezierCurve typedItem)) return false;
			// Uses the same subclass exclusion as SameContent, so a subclass instance never
			// deep-equals a plain Bezier curve.
			if (IfcClassId.IfcBezierCurve != typedItem.ClassId()) return false;
			if (Degree != typedItem.Degree) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ControlPointsList, thisAddOns, (IfcDataStorage)typedItem.Database, typedItem.ControlPointsList, itemAddOns)) return false;
			if (CurveForm != typedItem.CurveForm) return false;
			if (ClosedCurve != typedItem.ClosedCurve) return false;
			if (SelfIntersect != typedItem.SelfIntersect) return false;
			List<IfcId> elems_16;
			elems_16 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> id_17) ? id_17 : null;
			List<IfcId> elems_18;
			// The other object's add-on list is looked up by its own IfcId in its own map.
			elems_18 = itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> id_19) ? id_19 : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, elems_16, thisAddOns, typedItem.Database, elems_18, itemAddOns, true)) return false;
			return true;
		}
	}
}
