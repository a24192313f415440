/*
 * Represents an IFC 2x3 two-direction repeat factor, which adds a second id reference to the
 * repeat factor reference inherited from its base and has no GUID. With no GUID, identity rests on
 * content. Spawn hashes the two references and returns an existing record with equal content
 * before creating a new one. Parsing, copying, writing and the shallow and deep comparisons all
 * handle RepeatFactor first and SecondRepeatFactor second.
 */
using System;
using System.Linq;
using System.Collections.Generic;





using Obtevia;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcTwoDirectionRepeatFactor : IfcOneDirectionRepeatFactor
	{
		
		/// <summary>
		/// An id reference that may be Null. ReferencedIfcIds reports it only when it holds a
		/// non-null id.
		/// </summary>
		public readonly Entry<IfcId> SecondRepeatFactor;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcTwoDirectionRepeatFactor;
		}

		
		/// <summary>
		/// Registers the record right after construction. The parser and AddCopyTo rely on this.
		/// </summary>
		public IfcTwoDirectionRepeatFactor(IfcDatabase database, IfcId id, Entry<IfcId>
 repeatFactor_1, Entry<IfcId>
 secondRepeatFactor_2)
			: this(database, id, repeatFactor_1, secondRepeatFactor_2, ComputeContentHash(repeatFactor_1, secondRepeatFactor_2))
		{
			AddToDatabase();
		}

		
		/// <summary>
		/// Leaves registration to the caller, which lets Spawn build an unregistered probe.
		/// </summary>
		private IfcTwoDirectionRepeatFactor(IfcDatabase database, IfcId id, Entry<IfcId>
 repeatFactor_1, Entry<IfcId>
 secondRepeatFactor_2, uint contentHash)
			: base(database, id, repeatFactor_1, contentHash)
		{
			SecondRepeatFactor = secondRepeatFactor_2;
		}

		
		public static IfcTwoDirectionRepeatFactor Spawn(IfcDatabase db, Entry<IfcId>
 repeatFactor_1, Entry<IfcId>
 secondRepeatFactor_2)
		{
			uint contentHash = ComputeContentHash(repeatFactor_1, secondRepeatFactor_2);
			// The probe has no database and IfcId.Null. It is built through the private
			// constructor so it is not registered, and exists only to be matched by content.
			var existingIds = db.ExistingIfcId( new IfcTwoDirectionRepeatFactor(null, IfcId.Null, repeatFactor_1, secondRepeatFactor_2, contentHash));
			if(existingIds != null)
				return (IfcTwoDirectionRepeatFactor)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
			else
			{
				// Reuses the hash already computed instead of recomputing it in the public
				// constructor, so AddToDatabase must be called explicitly here.
				var newItem = new IfcTwoDirectionRepeatFactor(db, new IfcId(db.MaxIfcId() + 1), repeatFactor_1, secondRepeatFactor_2, contentHash);
				newItem.AddToDatabase();
				return newItem;
			}
		}

		
		/// <summary>
		/// The GUID argument is ignored and parsing starts at index 0, since this entity has no
		/// GUID attribute. Missing positions read as "$", and attributes that fail to parse become
		/// Null entries with success cleared.
		/// </summary>
		public static (bool, IfcBase) TryTwoDirectionRepeatFactorFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data)
		{
			bool success = true;
			string text;
			text = 0 < data.Count ? data[0] : "$";
			Entry<IfcId>
 repeatFactor_1;
			if (!ImportIO.TryFromIfcString( text, out repeatFactor_1)) { success = false; Messages.Handle(Messages.Type.Error, "IfcTwoDirectionRepeatFactor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text); repeatFactor_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			text = 1 < data.Count ? data[1] : "$";
			Entry<IfcId>
 secondRepeatFactor_2;
			if (!ImportIO.TryFromIfcString( text, out secondRepeatFactor_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcTwoDirectionRepeatFactor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text); secondRepeatFactor_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			return new(success, new IfcTwoDirectionRepeatFactor(database, id, repeatFactor_1, secondRepeatFactor_2));
		}

		public override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCTWODIRECTIONREPEATFACTOR("
 + RepeatFactor.ToIfcString() + ","
 + SecondRepeatFactor.ToIfcString() + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach(var item in base.ReferencedIfcIds()) yield return item;
			// Only a present, non-null id counts as a reference.
			if(SecondRepeatFactor.Data == DataEntry.Value) {
				var tmp = SecondRepeatFactor.Value;
				if(!tmp.IsNull)
					yield return SecondRepeatFactor.Value;
			}
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var repeat_factor_1 = RepeatFactor.IfcIdCopy(map);
			var second_repeat_factor_2 = SecondRepeatFactor.IfcIdCopy(map);
			new IfcTwoDirectionRepeatFactor(other, id, repeat_factor_1, second_repeat_factor_2);
		}

		/// <summary>
		/// With no GUID or owner history, full equality reduces to content equality.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if(item == null) return false;
			if((item as IfcTwoDirectionRepeatFactor) is not IfcTwoDirectionRepeatFactor x) return false;
			if(RepeatFactor != x.RepeatFactor) return false;
			if(SecondRepeatFactor != x.SecondRepeatFactor) return false;
			return true;
		}

		private static uint ComputeContentHash(Entry<IfcId>
 repeatFactor_1, Entry<IfcId>
 secondRepeatFactor_2)
		{
			Crc32 digest = new Crc32();
			ImportIO.Add(digest, repeatFactor_1);
			ImportIO.Add(digest, secondRepeatFactor_2);
			return digest.Inverse;
		}

		
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes both references through Database and addOns, then the add-ons registered under
		/// this id. callAsAddOn is not read here.
		/// </summary>
		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 digest = new Crc32();
			digest.AddDeepHash(Database, RepeatFactor, addOns);
			digest.AddDeepHash(Database, SecondRepeatFactor, addOns);
			List<IfcId> thisAddons;
			if(addOns is not null && addOns.TryGetValue(IfcId, out var x)) thisAddons = x; else thisAddons = default;
			digest.Add(Database.DeepHashExpressSet(thisAddons, addOns, true));
			return digest.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null) return false;
			if((item as IfcTwoDirectionRepeatFactor) is not IfcTwoDirectionRepeatFactor x) return false;
			if(!Database.DeepEquals(RepeatFactor, thisAddOns, x.Database, x.RepeatFactor, itemAddOns)) return false;
			if(!Database.DeepEquals(SecondRepeatFactor, thisAddOns, x.Database, x.SecondRepeatFactor, itemAddOns)) return false;
			List<IfcId> thisAddons;
			// Add-on lists are looked up per side under each record's own id before being compared
			// through the ExpressSet comparison.
			if(thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var t)) thisAddons = t; else thisAddons = default;
			List<IfcId> itemAddons;
			if(itemAddOns is not null && itemAddOns.TryGetValue(x.IfcId, out var u)) itemAddons = u; else itemAddons = default;
			if(!Database.DeepEqualsExpressSet(thisAddons, thisAddOns, x.Database, itemAddons, itemAddOns, true)) return false;
			return true;
		}
	}
}
