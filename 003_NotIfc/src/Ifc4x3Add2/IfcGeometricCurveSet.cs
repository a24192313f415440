/*
 * Models a geometric curve set whose only data, the Elements collection, is held by the base
 * class. Spawn reuses an existing record with the same content rather than adding a duplicate. The
 * parser and AddCopyTo create records directly through the public constructor, which computes the
 * content hash and calls AddToDatabase. Elements is treated as a set in every comparison and hash,
 * and with no global id, SameData and SameContent give the same answer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcGeometricCurveSet : IfcGeometricSet
	{
			
			public override IfcClassId ClassId()
			{
				return IfcClassId.IfcGeometricCurveSet;
			}
			
			public IfcGeometricCurveSet(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> elements_1) : this(database, id, elements_1, ComputeContentHash(elements_1))
			{
				AddToDatabase();
			}
			
			private IfcGeometricCurveSet(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> elements_1, uint contentHash) : base(database, id, elements_1, contentHash)
			{
			}
			
			/// <summary>
			/// Builds a throwaway instance with no database and a Null id only so the database can
			/// look up records with matching content. If several match, the smallest id wins, so
			/// matches 12 and 7 return record 7.
			/// </summary>
			public static IfcGeometricCurveSet Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> elements_1)
			{
				var contentHash = ComputeContentHash(elements_1);
				var existingId = db.ExistingIfcId(new IfcGeometricCurveSet(null, IfcId.Null, elements_1, contentHash));
				if (existingId is not null)
				{
					var minId = new IfcId(existingId.Select(x => x.Id).Min());
					return (IfcGeometricCurveSet)db.GetObject(minId);
				}
				// Otherwise the new id is one above the current maximum. AddToDatabase is called
				// explicitly because the private constructor does not call it.
				var result = new IfcGeometricCurveSet(db, new IfcId(db.MaxIfcId() + 1), elements_1, contentHash);
				result.AddToDatabase();
				return result;
			}

			/// <summary>
			/// This type has no global id, so globalId_1 is not read and Elements comes from index
			/// 0. On failure a Null entry holding the empty collection is used, and the record is
			/// still created.
			/// </summary>
			[ModelCreationMethod]
			public static (bool succeeded, IfcBase ifcBase) TryGeometricCurveSetFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
			{
				bool succeeded = true;
				string item;
				item = data.Count > 0 ? data[0] : "$";
				Entry<ReadOnlyCollection<IfcId>> elements_1;
				if (!ImportIO.TrySelectFromIfcString(item, database, out elements_1))
				{
						succeeded = false;
						Messages.Handle(Messages.Type.Error, "IfcGeometricCurveSet " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + item);
						elements_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
				}
				return (succeeded, new IfcGeometricCurveSet(database, id, elements_1));
			}
			
			public override string ToString()
			{
				return IfcId.ToIfcString() + "= IFCGEOMETRICCURVESET(" +
					ImportIO.SelectToIfcString(Elements, Database) + ");";
			}
			
			public override IEnumerable<IfcId> ReferencedIfcIds()
			{
				return base.ReferencedIfcIds();
			}

			public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
			{
				// Both this record's id and every element id are translated through map before the
				// copy is created in other.
				var newIfcId = IfcId.IfcIdCopy(map);
				var newElements_1 = Elements.IfcIdCopy(map);
				_ = new IfcGeometricCurveSet(other, newIfcId, newElements_1);
			}

			/// <summary>
			/// With no GlobalId or OwnerHistory to check, same data reduces to same content.
			/// </summary>
			public override bool SameData(IIfcBase item)
			{
				return SameContent(item);
			}

			public override bool SameContent(IIfcBase item)
			{
				if (item is not null)
				{
					if (item is IfcGeometricCurveSet item2)
					{
						return Elements.ContentEqualsExpressSet(item2.Elements);
					}
				}
				return false;
			}
			
			/// <summary>
			/// Uses AddExpressSet, matching the set comparison in SameContent.
			/// </summary>
			private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> elements_1)
			{
				var crc32 = new Crc32();
				ImportExtensions.AddExpressSet(crc32, elements_1);
				return crc32.Inverse;
			}

			public override IEnumerable<IfcId> AddOnTo()
			{
				return Enumerable.Empty<IfcId>();
			}

			/// <summary>
			/// Elements are hashed through the records they reference, then the records attached to
			/// this id are added as one set hash.
			/// </summary>
			public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
			{
				var crc32 = new Crc32();
				ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, Elements, addOns);
				var thisAddOns = addOns is not null && addOns.TryGetValue(IfcId, out var vthisAddOns) ? vthisAddOns : null;
				crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
				return crc32.Inverse;
			}
			
			public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
			{
				if (item is null)
				{
					return false;
				}
				if (item is not IfcGeometricCurveSet item2)
				{
					return false;
				}
				// Elements are compared as sets across the two databases before the attached
				// records are looked up under each side's own id.
				if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Elements, thisAddOns, item2.Database, item2.Elements, itemAddOns))
				{
					return false;
				}
				var thisAddOns2 = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var vthisAddOns) ? vthisAddOns : null;
				var itemAddOns2 = itemAddOns is not null && itemAddOns.TryGetValue(item2.IfcId, out var vitemAddOns) ? vitemAddOns : null;
				return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns2, thisAddOns, item2.Database, itemAddOns2, itemAddOns, true);
			}
	}
}
