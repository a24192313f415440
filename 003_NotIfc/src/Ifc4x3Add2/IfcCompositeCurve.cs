/*
 * Keeps a composite curve in an IfcDatabase as a list of segment ids plus a LOGICAL
 * self-intersection flag. A protected constructor lets subclasses chain to it. SameContent and
 * DeepEquals both require the other object's ClassId to be exactly IfcCompositeCurve, so no
 * subclass instance ever counts as equal to a plain curve. Spawn reuses the lowest-id object with
 * equal content or registers a new one. Parsing and copying go through the public constructor,
 * which registers.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
	using static SharedExtensions;
	using static ImportIO;
	public class IfcCompositeCurve : IfcBoundedCurve
	{
		public override IfcClassId ClassId() 
		{
			return IfcClassId.IfcCompositeCurve;
		}
		/// <summary>
		/// Segment ids are hashed with plain Add and compared with ContentEquals, not the set forms
		/// used for property lists elsewhere.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<NotIfc.IfcId>> Segments;
		/// <summary>
		/// A LOGICAL value, compared and hashed directly and copied unchanged.
		/// </summary>
		public readonly Entry<LOGICAL> SelfIntersect;
		public IfcCompositeCurve(IfcDatabase database, NotIfc.IfcId id, 
			Entry<ReadOnlyCollection<NotIfc.IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2) : 
				this(database, id, segments_1, selfIntersect_2, ComputeContentHash(segments_1, selfIntersect_2))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Protected so subclasses can chain to it with their own hash; it stores fields but does
		/// not register the object.
		/// </summary>
		protected IfcCompositeCurve(IfcDatabase database, NotIfc.IfcId id, 
			Entry<ReadOnlyCollection<NotIfc.IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2, uint contentHash) : base(database, id, contentHash)
		{
			Segments = segments_1;
			SelfIntersect = selfIntersect_2;
		}
		public static IfcCompositeCurve Spawn(IfcDatabase db, 
			Entry<ReadOnlyCollection<NotIfc.IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2)
		{
			uint contentHash = ComputeContentHash(segments_1, selfIntersect_2);
			// An unregistered probe with no database and a null id, used only to find an existing
			// curve with equal content.
			var existingList = db.ExistingIfcId(new IfcCompositeCurve(null, NotIfc.IfcId.Null, segments_1, selfIntersect_2, contentHash));
			if (existingList != null)
			{
				// The lowest existing id is reused, as in the other content-keyed Spawn methods.
				return (IfcCompositeCurve) db.GetObject(new NotIfc.IfcId(existingList.Select(x => x.Id).Min()));
			}
			else
			{
				// With MaxIfcId() at 40 the new curve gets 41 and is registered explicitly below.
				var newObject = new IfcCompositeCurve(db, new NotIfc.IfcId(db.MaxIfcId() + 1), segments_1, selfIntersect_2, contentHash);
				newObject.AddToDatabase();
				return newObject;
			}
		}
		public static (bool, IfcBase) TryCompositeCurveFromIfcString (IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid c, List<string> data)
		{
			bool success = true;
			string item;
			
			// A missing parameter reads as "$". Failures log an error, clear the flag and fall
			// back to an unset entry.
			item = 0 < data.Count ? data[0] : "$";
			if(!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<NotIfc.IfcId>> segments))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcCompositeCurve {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {item}");
				segments = new Entry<ReadOnlyCollection<NotIfc.IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			item = 1 < data.Count ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(item, out Entry<LOGICAL> selfIntersect))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcCompositeCurve {ImportIO.ToIfcString(id)} : Cannot parse Entry<LOGICAL> from {item}");
				selfIntersect = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
			}
			// Registered under id even when parsing failed.
			return (success, new IfcCompositeCurve(database, id, segments, selfIntersect));
			
		}
		public override string ToString()
		{ 
			return $"{ImportIO.ToIfcString(IfcId)}= IFCCOMPOSITECURVE({ImportIO.ToIfcString(Segments)},{ImportIO.ToIfcString(SelfIntersect)});"; 
		}
		/// <summary>
		/// Does not enumerate base references; only the non-null segment ids are yielded.
		/// </summary>
		public override IEnumerable<NotIfc.IfcId> ReferencedIfcIds() 
		{
			if(Segments.Data == DataEntry.Value && Segments.Value != null)
			{
				foreach(NotIfc.IfcId?item in Segments.Value.Where(id => !id.IsNull))
				{
					yield return item.Value;
				}
			}
			yield break;
		}
		public override void AddCopyTo(Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, IfcDatabase other)
		{
			NotIfc.IfcId newId = IfcId.IfcIdCopy(map);
			Entry<ReadOnlyCollection<NotIfc.IfcId>> newSegments = Segments.IfcIdCopy(map);
			// Only segment ids are remapped; SelfIntersect is passed through as is, and the
			// constructor registers the copy in other.
			IfcCompositeCurve newItem = new IfcCompositeCurve(other, newId, newSegments, SelfIntersect);
		}
		public override bool SameData(IIfcBase item) { return SameContent(item); }
		public override bool SameContent(IIfcBase item)
		{
			if(item == null) return false;
			if(!(item is IfcCompositeCurve aItem)) return false;
			// The ClassId check rejects subclass instances that pass the is test above.
			if(IfcClassId.IfcCompositeCurve != aItem.ClassId() || (!Segments.ContentEquals(aItem.Segments)) || (SelfIntersect != aItem.SelfIntersect)) return false;
			return true;
		}
		static uint ComputeContentHash(Entry<ReadOnlyCollection<NotIfc.IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2)
		{
			var result = new Obtevia.Crc32();
			result.Add(segments_1);
			result.Add(selfIntersect_2);
			return result.Inverse;
		}

		public override IEnumerable<NotIfc.IfcId> AddOnTo() { return Enumerable.Empty<NotIfc.IfcId>(); }

		/// <summary>
		/// Segments are hashed through their referenced structure and SelfIntersect by value, then
		/// the add-ons under this object's id are hashed as a set.
		/// </summary>
		public override uint DeepHash(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> addOns, bool callAsAddOn)
		{
			var result = new Obtevia.Crc32();
			result.AddDeepHash(Database, Segments, addOns);
			result.Add(SelfIntersect);
			var thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<NotIfc.IfcId> value)) ? value : null;
			result.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return result.Inverse;
		}

		public override bool DeepEquals(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> thisAddOns, NotIfc.IIfcBase item, Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcCompositeCurve aItem))
			{
				return false;
			}
			// The exact-class check keeps DeepEquals consistent with SameContent for subclasses.
			if (IfcClassId.IfcCompositeCurve != aItem.ClassId()) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Segments, thisAddOns, aItem.Database, aItem.Segments, itemAddOns)) return false;
			if (SelfIntersect != aItem.SelfIntersect) return false;
			var thisAddOnsX = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<NotIfc.IfcId> valueX)) ? valueX : null;
			var itemAddOnsX = (itemAddOns != null && itemAddOns.TryGetValue(aItem.IfcId, out List<NotIfc.IfcId> value)) ? value : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsX, thisAddOns, aItem.Database, itemAddOnsX, itemAddOns, true)) return false;
			return true;
		}

	}
}
