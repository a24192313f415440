/*
 * Represents one segment of a composite curve, made of a transition code, a same-sense flag and a
 * reference to its parent curve. Only ParentCurve points at another entity, so it alone is
 * remapped, followed and reported as a reference. Construction, Spawn deduplication, parsing, STEP
 * text output and copying follow the same flow as the complex property entity, with the content
 * hash fixed at construction. UsingCurves runs the relation the other way, finding composite
 * curves whose Segments list contains this segment's id.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
#pragma warning disable 1591 // Suppresses the warning about missing XML documentation


namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// All methods and properties of the Ifc class <see cref="IfcCompositeCurveSegment"/> are brought together in this class.
	/// </summary>
	public sealed class IfcCompositeCurveSegment : IfcGeometricRepresentationItem
	{
		/// <summary>
		/// This enum entry is hashed by hand as its DataEntry byte plus, only when the state is
		/// Value, the enum value cast to a byte.
		/// </summary>
		public readonly Entry<IfcTransitionCode> Transition;
		/// <summary>
		/// A plain flag: it is compared by value and copied unchanged, and a parse failure falls
		/// back to false with a Null state.
		/// </summary>
		public readonly Entry<bool> SameSense;
		/// <summary>
		/// The only reference this entity holds, which is why AddCopyTo remaps it and DeepHash and
		/// DeepEquals follow it.
		/// </summary>
		public readonly Entry<IfcId> ParentCurve;

		/// <summary>
		/// ClassId that identifies the class <see cref="IfcCompositeCurveSegment"/>.
		/// <para>This attribute allows comparison between the run time type of an <see cref="IIfcBase"/> object and the <see cref="IfcCompositeCurveSegment"/> class.</para>
		/// </summary>
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcCompositeCurveSegment;
		}

		/// <summary>
		/// Creates a <see cref="IfcCompositeCurveSegment"/>.
		/// <para>Use <see cref="Spawn"/> to create new non duplicate instances.</para>
		/// The constructor sets the content hash, but not the main feature hash (<see cref="IIfcBase.FeatureHash"/>).
		/// </summary>
		public IfcCompositeCurveSegment(IfcDatabase database, IfcId id, Entry<IfcTransitionCode> transition_1, Entry<bool> sameSense_2, Entry<IfcId> parentCurve_3)
			: this(database, id, transition_1, sameSense_2, parentCurve_3, ComputeContentHash(transition_1, sameSense_2, parentCurve_3))
		{
			// Registers the instance. The private constructor does not, and Spawn relies on that
			// for its detached probe.
			AddToDatabase();
		}

		private IfcCompositeCurveSegment(IfcDatabase database, IfcId id, Entry<IfcTransitionCode> transition_1, Entry<bool> sameSense_2, Entry<IfcId> parentCurve_3, uint contentHash)
			: base(database, id, contentHash)
		{
			Transition = transition_1;
			SameSense = sameSense_2;
			ParentCurve = parentCurve_3;
		}

		/// <summary>
		/// Creates a new object of <see cref="IfcCompositeCurveSegment"/> if no duplicate instance is already contained in the <paramref name="db"/>.
		/// The main feature hash (<see cref="IIfcBase.FeatureHash"/>) is not enough to exclude the possibility of object duplication.
		/// </summary>
		public static IfcCompositeCurveSegment Spawn(IfcDatabase db, Entry<IfcTransitionCode> transition_1, Entry<bool> sameSense_2, Entry<IfcId> parentCurve_3)
		{
			// Computed once and shared by the probe and any new instance.
			var contentHash = ComputeContentHash(transition_1, sameSense_2, parentCurve_3);

			// Is a matching instance already in the database?
			var existingIds = db.ExistingIfcId(new IfcCompositeCurveSegment(null, IfcId.Null, transition_1, sameSense_2, parentCurve_3, contentHash));
			// A non-null match list returns the stored instance with the smallest id. Otherwise
			// the new entity gets MaxIfcId() + 1 and is registered explicitly, because it was
			// built with the private constructor.
			if (existingIds != null)
				return (IfcCompositeCurveSegment)db.GetObject(new IfcId(existingIds.Min(x => x.Id)));

			// Otherwise add new instance
			var ifcCompositeCurveSegment = new IfcCompositeCurveSegment(db, new IfcId(db.MaxIfcId() + 1), transition_1, sameSense_2, parentCurve_3, contentHash);
			ifcCompositeCurveSegment.AddToDatabase();
			return ifcCompositeCurveSegment;
		}

		public static (bool success, IfcBase result) TryCompositeCurveSegmentFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			// See documentation of TryFromIfcString for details.
			var success = true;
			string str;
			// Missing positions are parsed from "$". For example, a single entry leaves SameSense
			// and ParentCurve to be parsed from "$".
			str = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcTransitionCode> transition_1))
			{
				// Each failed attribute sets success to false, logs the id and raw text, and
				// substitutes a Null-state default (IfcTransitionCode.NULL, false or IfcId.Null)
				// so construction can go on.
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcCompositeCurveSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcTransitionCode> from " + str);
				transition_1 = new Entry<IfcTransitionCode>(DataEntry.Null, IfcTransitionCode.NULL);
			}
			str = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<bool> sameSense_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcCompositeCurveSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + str);
				sameSense_2 = new Entry<bool>(DataEntry.Null, false);
			}
			str = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> parentCurve_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcCompositeCurveSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				parentCurve_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// Built with the public constructor, so the entity is registered even when some
			// attributes failed to parse.
			return (success, new IfcCompositeCurveSegment(database, id, transition_1, sameSense_2, parentCurve_3));
		}

		public override string ToString()
		{
			// Attributes are written in the same order the parser reads them.
			return ImportIO.ToIfcString(IfcId) + "= IFCCOMPOSITECURVESEGMENT("
				+ ImportIO.ToIfcString(Transition) + ","
				+ ImportIO.ToIfcString(SameSense) + ","
				+ ImportIO.ToIfcString(ParentCurve) + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Only a Value-state, non-null ParentCurve is reported.
			if (ParentCurve.Data == DataEntry.Value && !ParentCurve.Value.IsNull)
				yield return ParentCurve.Value;
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Transition and SameSense hold no ids and pass through unchanged; only the entity's
			// own id and ParentCurve go through map.
			var id = IfcId.IfcIdCopy(map);
			var parentCurve_3 = ParentCurve.IfcIdCopy(map);
			new IfcCompositeCurveSegment(other, id, Transition, SameSense, parentCurve_3);
		}

		public override bool SameData(IIfcBase item)
		{
			// Data equality and content equality are the same test here.
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			var obj = item as IfcCompositeCurveSegment;
			// The class is sealed, so the as cast alone ensures an exact type. ParentCurve is
			// compared by id here, not by the content of the referenced curve.
			return obj != null &&
				Transition == obj.Transition &&
				SameSense == obj.SameSense &&
				ParentCurve == obj.ParentCurve;
		}

		private static uint ComputeContentHash(Entry<IfcTransitionCode> transition_1, Entry<bool> sameSense_2, Entry<IfcId> parentCurve_3)
		{
			var crc = new Crc32();
			// The state byte is always added and the value byte only for Value. A Null transition
			// therefore adds one byte and a set one adds two, so two Null entries hash alike
			// whatever value they store.
			crc.Add((byte)transition_1.Data);
			if (transition_1.Data == DataEntry.Value)
				crc.Add((byte)transition_1.Value);
			ImportIO.Add(crc, sameSense_2);
			ImportIO.Add(crc, parentCurve_3);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			// Uses the same transition encoding as ComputeContentHash; of the three attributes,
			// only ParentCurve is followed deeply.
			crc.Add((byte)Transition.Data);
			if (Transition.Data == DataEntry.Value)
				crc.Add((byte)Transition.Value);
			ImportIO.Add(crc, SameSense);
			crc.AddDeepHash(Database, ParentCurve, addOns);

			// Add-ons stored under this id are hashed as a set, or null when there are none.
			var thisItems = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
			crc.Add(Database.DeepHashExpressSet(thisItems, addOns, true));

			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			var obj = item as IfcCompositeCurveSegment;
			if (obj == null)
				return false;
			// The value attributes are compared directly before the deeper reference check.
			if (Transition != obj.Transition)
				return false;
			if (SameSense != obj.SameSense)
				return false;
			if (!Database.DeepEquals(ParentCurve, thisAddOns, obj.Database, obj.ParentCurve, itemAddOns))
				return false;

			// Both add-on lists are compared as sets last; either may be null.
			var thisItems = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
			var itemItems = itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out list) ? list : null;
			return Database.DeepEqualsExpressSet(thisItems, thisAddOns, obj.Database, itemItems, itemAddOns, true);
		}

		/// <summary>
		/// Deferred LINQ, so every enumeration scans all composite curves in the database again and
		/// yields those whose Value-state Segments list contains this id. The cost grows with the
		/// number of composite curves.
		/// </summary>
		public IEnumerable<IfcCompositeCurve> UsingCurves => Database.GetAllEntitiesOfType(IfcClassId.IfcCompositeCurve).Select(x => (IfcCompositeCurve)x).Where(x => x.Segments.Data == DataEntry.Value && x.Segments.Value != null && x.Segments.Value.Contains(IfcId));
	}
}
#pragma warning restore 1591
