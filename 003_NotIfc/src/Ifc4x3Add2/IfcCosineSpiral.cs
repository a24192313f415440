using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Definition from IFC4X3_ADD2:
	/// The curve <em>IfcCosineSpiral</em> is defined with following equation: r= sk0/k·cos(q/b1+ k0) + b0.
	/// </summary>
	/// <remarks>
	///<para>
	/// The curve <em>IfcCosineSpiral</em> is the locus of the endpoint of a point P, which moves with a cosine function along a straight line, while the two bases
	/// rotate with regular angular velocities around their zero crossing points O1 and O2 (O1 O2 #= 2b0). The angular velocity of the two bases in relationship to the
	/// length m of the arc is 1/b1. The following identity holds: q = m/b1.At <em>q</em>=0 (P=O2): r =b0 + <em>s</em>·sk0/k.
	///</para>
	/// <pre>
	///(* 3.x CODE: *)
	///r = (s * SIN(k0) / k) *COS(q / b1 + k0) + b0;
	///
	///(* 4.0 DRAFT CODE: The curvature 1/r = 0 at q=0. *)
	///r = IF(ABS(q)<0.01, 0.1, (s*SIN(k0) / k)*COS(q / b1 + k0) + b0);
	/// </pre>
	/// </remarks>
	public sealed class IfcCosineSpiral : IfcSpiral
	{
		// [CosineTerm=b1, ConstantTerm=k0]
		public readonly Entry<double> CosineTerm;
		/// <summary>
		/// Set once at construction, like CosineTerm, because both feed the content hash and the
		/// duplicate lookup.
		/// </summary>
		public readonly Entry<double> ConstantTerm;
		public override IfcClassId ClassId() { return IfcClassId.IfcCosineSpiral; }

		/// <param name=CosineTerm>
		/// Describes the variable of the µ parameter of the cosine function. This value can not be zero. The value must be positive.
		/// </param>
		/// <param name=ConstantTerm>
		/// Describes the constant term of the cosine function. This value can not be zero. The value must be positive.
		/// </param>
		public IfcCosineSpiral(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> cosineTerm_2, Entry<double> constantTerm_3)
			: this(database, id, position_1, cosineTerm_2, constantTerm_3, ComputeContentHash(position_1, cosineTerm_2, constantTerm_3)) { AddToDatabase(); }
		/// <summary>
		/// Takes a precomputed hash and does not register itself, which lets Spawn build a probe
		/// instance for the lookup with a null database.
		/// </summary>
		private IfcCosineSpiral(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> cosineTerm_2, Entry<double> constantTerm_3, uint contentHash)
			: base(database, id, position_1, contentHash)
		{
			CosineTerm=cosineTerm_2; ConstantTerm=constantTerm_3;
		}
		/// <summary>
		/// Spawn deduplicates by content. When equal spirals already exist, the one with the
		/// smallest id is returned and no new object is created.
		/// </summary>
		public static IfcCosineSpiral Spawn(IfcDatabase db, Entry<IfcId> position_1, Entry<double> cosineTerm_2, Entry<double> constantTerm_3)
		{
			var contentHash = ComputeContentHash(position_1, cosineTerm_2, constantTerm_3);
			// The probe is built with database null and IfcId.Null and is never added, so it only
			// serves as a lookup key.
			var existing = db.ExistingIfcId(new IfcCosineSpiral(null, IfcId.Null, position_1, cosineTerm_2, constantTerm_3, contentHash));
			// For example, if matches exist with ids 40 and 17, the spiral with id 17 is returned.
			if(existing!=null) return (IfcCosineSpiral)db.GetObject(new IfcId(existing.Select(x=>x.Id).Min()));
			var item = new IfcCosineSpiral(db, new IfcId(db.MaxIfcId()+1), position_1, cosineTerm_2, constantTerm_3, contentHash);
			// Registered explicitly here because the private constructor does not add the object.
			item.AddToDatabase();
			return item;
		}
		public static (bool valid, IfcBase obj) TryCosineSpiralFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
		{
			// IFCCURVE();
			// IFCSPIRAL(Position);
			// IFCCOSINESPIRAL(CosineTerm, ConstantTerm);
			string s = ""; bool ok = true;
			// Position is a select and is parsed against the database. Here fields start at index
			// 0 because this entity has no GlobalId.
			s=0<data.Count ? data[0] : "$"; if(!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> position_1)) { ok=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCosineSpiral "+ id.ToIfcString()+" : Cannot parse Entry<SELECT (IfcId)> from "+s); position_1=new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// An unparsable double falls back to 0 and marks the result invalid, even though the
			// schema text rules out a zero term.
			s=1<data.Count ? data[1] : "$"; if(!s.TryFromIfcString(out Entry<double> cosineTerm_2)) { ok=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCosineSpiral "+ id.ToIfcString()+" : Cannot parse Entry<double> from "+s); cosineTerm_2=new Entry<double>(DataEntry.Null, 0); }
			s=2<data.Count ? data[2] : "$"; if(!s.TryFromIfcString(out Entry<double> constantTerm_3)) { ok=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCosineSpiral "+ id.ToIfcString()+" : Cannot parse Entry<double> from "+s); constantTerm_3=new Entry<double>(DataEntry.Null, 0); }
			return (ok, new IfcCosineSpiral(database, id, position_1, cosineTerm_2, constantTerm_3));
		}
		public override string ToString()
		{
			return IfcId.ToIfcString()+"= IFCCOSINESPIRAL("+Position.SelectToIfcString(Database)+","+CosineTerm.ToIfcString()+","+ConstantTerm.ToIfcString()+");";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Only Position holds an id and needs remapping. The two doubles are copied as they are.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var position_1 = Position.IfcIdCopy(map);
			new IfcCosineSpiral(other, id, position_1, CosineTerm, ConstantTerm);
		}

		/// <summary>
		/// Without a GlobalId or OwnerHistory there is nothing beyond content to compare, so
		/// SameData is the same as SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if(item==null) return false;
			var other = item as IfcCosineSpiral;
			if(other==null || Position!=other.Position || CosineTerm!=other.CosineTerm || ConstantTerm!=other.ConstantTerm) return false;
			return true;
		}
		static private uint ComputeContentHash(Entry<IfcId> position_1, Entry<double> cosineTerm_2, Entry<double> constantTerm_3)
		{
			Obtevia.Crc32 hash = new Obtevia.Crc32();
			hash.Add(position_1);
			hash.Add(cosineTerm_2);
			hash.Add(constantTerm_3);
			return hash.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 hash = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(hash, Database, Position, addOns);
			// Doubles are hashed exactly, consistent with the exact != test in DeepEquals. Values
			// that differ only by rounding count as different.
			hash.Add(CosineTerm); // double, equality
			hash.Add(ConstantTerm); // double, equality
			// Add add ons
			var thisAddOns = addOns==null || !addOns.TryGetValue(IfcId, out var addOnId) ? null : addOnId;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			// Return merged hash
			return hash.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item==null) return false;
			var other = item as IfcCosineSpiral;
			if(other==null) return false;
			// Compare data
			if(!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, other.Database, other.Position, itemAddOns)) return false;
			if(CosineTerm!=other.CosineTerm) return false;
			if(ConstantTerm!=other.ConstantTerm) return false;
			// Add add on comparison
			var thisAddOnId = thisAddOns!=null && thisAddOns.TryGetValue(IfcId, out var thisAddOnId2) ? thisAddOnId2 : null;
			var otherAddOnId = itemAddOns!=null && itemAddOns.TryGetValue(other.IfcId, out var otherAddOnId2) ? otherAddOnId2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnId, thisAddOns, other.Database, otherAddOnId, itemAddOns, true);
		}
	}
}
