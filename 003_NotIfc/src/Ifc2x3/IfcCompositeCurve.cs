using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
#pragma warning disable 1591 // Suppresses the warning about missing XML documentation


namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// All methods and properties of the Ifc class <see cref="IfcCompositeCurve"/> are brought together in this class.
	/// </summary>
	public class IfcCompositeCurve : IfcBoundedCurve
	{
		/// <summary>
		/// Hashed and compared with ContentEquals and plain Add, not with the set helpers that
		/// IfcComplexProperty uses for its list.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> Segments;
		public readonly Entry<LOGICAL> SelfIntersect;

		/// <summary>
		/// ClassId that identifies the class <see cref="IfcCompositeCurve"/>.
		/// <para>This attribute allows comparison between the run time type of an <see cref="IIfcBase"/> object and the <see cref="IfcCompositeCurve"/> class.</para>
		/// </summary>
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcCompositeCurve;
		}

		/// <summary>
		/// Creates a <see cref="IfcCompositeCurve"/>.
		/// <para>Use <see cref="Spawn"/> to create new non duplicate instances.</para>
		/// The constructor sets the content hash, but not the main feature hash (<see cref="IIfcBase.FeatureHash"/>).
		/// </summary>
		public IfcCompositeCurve(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2)
			: this(database, id, segments_1, selfIntersect_2, ComputeContentHash(segments_1, selfIntersect_2))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Protected rather than private because the class is not sealed and subclasses build
		/// through it. Does not register the object.
		/// </summary>
		protected IfcCompositeCurve(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2, uint contentHash)
			: base(database, id, contentHash)
		{
			Segments = segments_1;
			SelfIntersect = selfIntersect_2;
		}

		/// <summary>
		/// Creates a new object of <see cref="IfcCompositeCurve"/> if no duplicate instance is already contained in the <paramref name="db"/>.
		/// The main feature hash (<see cref="IIfcBase.FeatureHash"/>) is not enough to exclude the possibility of object duplication.
		/// </summary>
		public static IfcCompositeCurve Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2)
		{
			var contentHash = ComputeContentHash(segments_1, selfIntersect_2);

			// Is a matching instance already in the database?
			var existingIds = db.ExistingIfcId(new IfcCompositeCurve(null, IfcId.Null, segments_1, selfIntersect_2, contentHash));
			// The lowest matching id wins, so the result is the same each time.
			if (existingIds != null)
				return (IfcCompositeCurve)db.GetObject(new IfcId(existingIds.Min(x => x.Id)));

			// Otherwise add new instance
			var ifcCompositeCurve = new IfcCompositeCurve(db, new IfcId(db.MaxIfcId() + 1), segments_1, selfIntersect_2, contentHash);
			ifcCompositeCurve.AddToDatabase();
			return ifcCompositeCurve;
		}

		public static (bool success, IfcBase result) TryCompositeCurveFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			// See documentation of TryFromIfcString for details.
			var success = true;
			string str;
			// A missing field is read as "$". When a field fails to parse, it is logged and
			// replaced by a Null entry, but the object is still created.
			str = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> segments_1))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcCompositeCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				segments_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			str = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<LOGICAL> selfIntersect_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcCompositeCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + str);
				selfIntersect_2 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
			}

			return (success, new IfcCompositeCurve(database, id, segments_1, selfIntersect_2));
		}

		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCCOMPOSITECURVE("
				+ ImportIO.ToIfcString(Segments) + ","
				+ ImportIO.ToIfcString(SelfIntersect) + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Only segment ids are references. SelfIntersect is a plain value.
			if (Segments.Data == DataEntry.Value && Segments.Value != null)
			{
				foreach (var id in Segments.Value.Where(id => !id.IsNull))
					yield return id;
			}
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var segments_1 = Segments.IfcIdCopy(map);
			// SelfIntersect holds no ids, so it is copied unchanged. Only the object id and the
			// segments need mapping.
			new IfcCompositeCurve(other, id, segments_1, SelfIntersect);
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			var obj = item as IfcCompositeCurve;
			// The class id check rejects subclass instances, which the as-cast alone would let
			// through.
			return obj != null &&
				IfcClassId.IfcCompositeCurve == obj.ClassId() &&
				Segments.ContentEquals(obj.Segments) &&
				SelfIntersect == obj.SelfIntersect;
		}

		private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2)
		{
			var crc = new Crc32();
			// This must stay aligned with the comparison used in SameContent for the duplicate
			// check in Spawn to hold.
			ImportExtensions.Add(crc, segments_1);
			ImportIO.Add(crc, selfIntersect_2);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Segments, addOns);
			// A value field, so it is hashed directly, with no database lookup.
			ImportIO.Add(crc, SelfIntersect);

			var thisItems = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
			crc.Add(Database.DeepHashExpressSet(thisItems, addOns, true));

			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			var obj = item as IfcCompositeCurve;
			if (obj == null)
				return false;
			// Mirrors SameContent: a subclass never deep-equals a plain composite curve.
			if (IfcClassId.IfcCompositeCurve != obj.ClassId())
				return false;
			if (!Database.DeepEquals(Segments, thisAddOns, obj.Database, obj.Segments, itemAddOns))
				return false;
			if (SelfIntersect != obj.SelfIntersect)
				return false;

			var thisItems = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
			var itemItems = itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out list) ? list : null;
			// Add-ons of both objects must match as sets for the objects to be deep-equal.
			return Database.DeepEqualsExpressSet(thisItems, thisAddOns, obj.Database, itemItems, itemAddOns, true);
		}
	}
}
#pragma warning restore 1591
