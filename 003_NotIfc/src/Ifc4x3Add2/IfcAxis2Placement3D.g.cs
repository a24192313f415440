/* Automatic Conversion by tools/generate_classes, do not edit */
using System.Collections.Generic;
using System.Linq;
using Obtevia;


namespace NotIfc.Ifc4x3Add2
{
	using static ImportIO;

	/// 
	/// see https://standards.buildingsmart.org/IFC/DEV/IFC4_3/RC2/HTML/schema/ifcgeometryresource/lexical/ifcaxis2placement3d.htm
	/// 
	public sealed class IfcAxis2Placement3D : IfcPlacement, IIfcAxis2Placement, IIfcBase, System.IEquatable<IIfcBase> // SUPERTYPE ONEOF IfcAxis2Placement
	{
		public readonly Entry<IfcId> /* IfcDirection */ Axis; // OPTIONAL
		public readonly Entry<IfcId> /* IfcDirection */ RefDirection; // OPTIONAL
	
	
		// override the ifc class id
		public sealed override IfcClassId ClassId() => IfcClassId.IfcAxis2Placement3D;
		
		public IfcAxis2Placement3D(IfcDatabase database, IfcId id
			, Entry<IfcId> /* (IfcCartesianPoint) */ location_1
			, Entry<IfcId> /* (IfcDirection) */ axis_2
			, Entry<IfcId> /* (IfcDirection) */ refDirection_3
		) : this(database, id
			, location_1
			, axis_2
			, refDirection_3
			, ComputeContentHash(location_1, axis_2, refDirection_3)) 
		{
			AddToDatabase();
		}
	
		private IfcAxis2Placement3D(IfcDatabase database, IfcId id
			, Entry<IfcId> /* (IfcCartesianPoint) */ location_1
			, Entry<IfcId> /* (IfcDirection) */ axis_2
			, Entry<IfcId> /* (IfcDirection) */ refDirection_3
			, uint contentHash
		) : base(database, id
			, location_1
			, contentHash) 
		{ 	Axis = axis_2;
 RefDirection = refDirection_3; }

	
		/// <summary>
		/// Count is 3
		/// </summary>
		public static new IfcAxis2Placement3D Spawn(IfcDatabase db
			, Entry<IfcId> /* (IfcCartesianPoint) */ location_1
			, Entry<IfcId> /* (IfcDirection) */ axis_2
			, Entry<IfcId> /* (IfcDirection) */ refDirection_3
		) 
		{
			var contentHash = ComputeContentHash(location_1, axis_2, refDirection_3);
			var alternatives = db.ExistingIfcId(new IfcAxis2Placement3D(null, IfcId.Null
				, location_1
				, axis_2
				, refDirection_3
				, contentHash));
			if (alternatives != null)
			{
				return (IfcAxis2Placement3D)db.GetObject(new IfcId(alternatives.Select(x => x.Id).Min()));
			}
			else
			{
				var s = new IfcAxis2Placement3D(db, new IfcId(db.MaxIfcId() + 1)
					, location_1
					, axis_2
					, refDirection_3
					, contentHash);
				// AddToDatabase must be called after the object is created
				s.AddToDatabase();
				return s;
			}
		}
	
		public static (bool Ok, IfcBase Value) TryAxis2Placement3DFromIfcString(IfcDatabase database, IfcId id, QGuid /* unused */ c, List<string> data)
		{
			string item;
			var ok = true;
			item = 0 < data.Count ?  data[0] : "$";  if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> /* (IfcCartesianPoint) */ f0)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcAxis2Placement3D " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); f0 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = 1 < data.Count ?  data[1] : "$";  if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> /* (IfcDirection) */ f1)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcAxis2Placement3D " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); f1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = 2 < data.Count ?  data[2] : "$";  if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> /* (IfcDirection) */ f2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcAxis2Placement3D " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); f2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			return (ok, new IfcAxis2Placement3D(database, id, f0, f1, f2));
		}
	
		public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCAXIS2PLACEMENT3D("
				+ ImportIO.ToIfcString(Location) + "," // Entry#0:(IfcCartesianPoint)
				+ ImportIO.ToIfcString(Axis) + "," // Entry#1:(IfcDirection)
				+ ImportIO.ToIfcString(RefDirection) + ");" // Entry#2:(IfcDirection)
			;
		
		public override IEnumerable<IfcId> ReferencedIfcIds() 
		{
			foreach (var base_i in base.ReferencedIfcIds()) yield return base_i;
			if (Axis.Data == DataEntry.Value)
			{
				var value = Axis.Value;
				if (!value.IsNull) yield return Axis.Value;
			}
			if (RefDirection.Data == DataEntry.Value)
			{
				var value = RefDirection.Value;
				if (!value.IsNull) yield return RefDirection.Value;
			}
		}
	
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var idCopy = this.IfcId.IfcIdCopy(map);
			var location_1 = Location.IfcIdCopy(map); // Entry#3:@Item0:(IfcCartesianPoint)
			var axis_2 = Axis.IfcIdCopy(map); // Entry#3:@Item1:(IfcDirection)
			var refDirection_3 = RefDirection.IfcIdCopy(map); // Entry#3:@Item2:(IfcDirection)
			new IfcAxis2Placement3D(other, idCopy
				, location_1
				, axis_2
				, refDirection_3
					);
		}
	
		public override bool SameData(IIfcBase item) => SameContent(item);
	
		public override bool SameContent(IIfcBase item) => item is IfcAxis2Placement3D o
			&& Location == o.Location // Entry#3:@Item0
			&& Axis == o.Axis // Entry#3:@Item1
			&& RefDirection == o.RefDirection // Entry#3:@Item2
			;
	
		static uint ComputeContentHash(Entry<IfcId> location_1, Entry<IfcId> axis_2, Entry<IfcId> refDirection_3)
		{
			var crc = new Crc32();
			crc.Add(location_1); // Item0:(IfcCartesianPoint)
			crc.Add(axis_2); // Item1:(IfcDirection)
			crc.Add(refDirection_3); // Item2:(IfcDirection)
			return crc.Inverse;
		}
		
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
	
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Location /* #0:@Item0:(IfcCartesianPoint) */, addOns); // Entry#3:@Item0:(IfcCartesianPoint)
			crc.AddDeepHash(Database, Axis /* #1:@Item1:(IfcDirection) */, addOns); // Entry#3:@Item1:(IfcDirection)
			crc.AddDeepHash(Database, RefDirection /* #2:@Item2:(IfcDirection) */, addOns); // Entry#3:@Item2:(IfcDirection)
			var d = addOns != null && addOns.TryGetValue(this.IfcId, out var l) ? l : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, d, addOns, true));
			return crc.Inverse;
		}
	
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcAxis2Placement3D o)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Location /* #0:@Item0:(IfcCartesianPoint) */, thisAddOns, o.Database, o.Location /* #0:@Item0:(IfcCartesianPoint) */, itemAddOns)) return false; // Entry#3:@Item0:(IfcCartesianPoint)
			if (!ImportDeepComparison.DeepEquals(Database, Axis /* #1:@Item1:(IfcDirection) */, thisAddOns, o.Database, o.Axis /* #1:@Item1:(IfcDirection) */, itemAddOns)) return false; // Entry#3:@Item1:(IfcDirection)
			if (!ImportDeepComparison.DeepEquals(Database, RefDirection /* #2:@Item2:(IfcDirection) */, thisAddOns, o.Database, o.RefDirection /* #2:@Item2:(IfcDirection) */, itemAddOns)) return false; // Entry#3:@Item2:(IfcDirection)
			var d = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var l) ? l : null;
			var e = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var m) ? m : null;
				if (!SharedDeepComparison.DeepEqualsExpressSet(Database, d, thisAddOns, o.Database, e, itemAddOns, true)) return false;
			return true;
		}
	}
} // ns
