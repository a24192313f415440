// --------------------------------------------------------
// -------- This file contains GENERATED code. ------------
// -------- DON'T EDIT, unless you are an expert! ---------
// --------------------------------------------------------

using Obtevia.MicroIfc;
using System;
using System.Collections.Generic;
using System.Linq;


namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcTime : IfcBase, IIfcInline, IIfcSimpleValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IString // 1472, IString
	{
		/// <summary>
		/// Holds the IfcId of a separate database object carrying the text, not the text itself.
		/// </summary>
		public readonly IfcId Value;
		
		/// <summary>
		/// Resolves Value through Database.GetString on every read; this property keeps no copy of
		/// the text.
		/// </summary>
		public string String
		{ get { return this.Database.GetString(this.Value); } }
		public override IfcClassId ClassId()
		
		{
			return IfcClassId.IfcTime;
		}
		
		public DefinedTypeEnum DefinedType
		{ get { return DefinedTypeEnum.IfcTime; } }
		
		public string GetData
		{ get { return this.String; } }

		public static bool ValidData(IfcDatabase database, IfcId value)
		{
			return true;
		}
		/// <summary>
		/// Used by AddCopyTo; the hash comes from the id, and the object is registered once built.
		/// </summary>
		private IfcTime(IfcDatabase db, IfcId ifcId, IfcId value)
			: this(db, ifcId, value, ImportIO.ContentHash(value))
		{
			this.AddToDatabase();
		}

		private IfcTime(IfcDatabase db, IfcId ifcId, IfcId value, UInt32 contentHash)
			: base(db, ifcId, contentHash)
		{
			this.Value = value;
		}

		public static IfcTime Spawn (IfcDatabase db, IfcId value)
		{
			// The hash is taken from the referenced id, so two IfcTime objects with equal text but
			// different ids can hash differently here.
			UInt32 hash = ImportIO.ContentHash(value);
			var pk = db.ExistingIfcId(new IfcTime(null, IfcId.Null, value, hash));
			if (pk != null)
			{
				var v = (IfcTime)db.GetObject(pk.First());
				return v;
			}
			var o = new IfcTime(db, new IfcId(db.MinIfcId() - 1), value, hash);
			o.AddToDatabase();
			return o;
		}

		/// <summary>
		/// Reports the text object's id, so callers that follow references reach it.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return new IfcId[] { this.Value }; }

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Both this object's id and the referenced id pass through the same map, so the copy
			// points at whatever id IfcIdCopy yields for the text.
			var k = new IfcTime(other, SharedExtensions.IfcIdCopy(this.IfcId, map), SharedExtensions.IfcIdCopy(this.Value, map));
		}

		public override string ToString()
		{
			// Fetches the referenced object and uses its own ToString inside the parentheses.
			var s0 = this.Database.GetObject(this.Value);
				return "IFCTIME(" + s0.ToString() + ")";
		}

		public override bool SameData(IIfcBase item)
		{
			return this.SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;

			var o = item as IfcTime;
			if (o == null) return false;

			// Compares ids only; SameContent is true only when both objects point at the same id.
			if (Value != o.Value) return false;
			return true;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes the resolved string rather than the id, in step with DeepEquals below.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) { return this.String.ContentHash(); }

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;

			var o = item as IfcTime;
			if (o == null) return false;

			// Equal text counts as equal even when the ids differ, e.g. two objects pointing at
			// separate copies of the same string.
			return this.String == o.String;
		}
	}
}
