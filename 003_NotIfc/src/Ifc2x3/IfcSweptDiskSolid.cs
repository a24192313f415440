/*
 * Represents one swept-disk solid record: a directrix reference plus radius, inner radius and
 * start and end parameters. Objects are built by parsing a record's attribute strings, by Spawn,
 * which reuses an existing object with equal content, or by AddCopyTo into another database. A
 * content hash over all five attributes is computed before the base constructor runs, and the
 * public constructor calls AddToDatabase. ToString writes the record back, SameContent compares it
 * shallowly, and DeepHash and DeepEquals follow the directrix into the referenced objects.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Messages = Obtevia.Messages;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcSweptDiskSolid : IfcSolidModel
	{
		public readonly Entry<IfcId> Directrix;
		public readonly Entry<Double> Radius;
		public readonly Entry<Double> InnerRadius;
		public readonly Entry<Double> StartParam;
		public readonly Entry<Double> EndParam;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcSweptDiskSolid;
		}

		/// <summary>
		/// The content hash is computed from the arguments before chaining. AddToDatabase runs only
		/// after every field is assigned, so every instance built through this constructor is added
		/// to its database.
		/// </summary>
		public IfcSweptDiskSolid(IfcDatabase database, IfcId id,
			Entry<IfcId>  directrix_1,Entry<Double>  radius_2,Entry<Double>  innerRadius_3,Entry<Double>  startParam_4,Entry<Double>  endParam_5
			) : this(database, id,
			directrix_1,radius_2,innerRadius_3,startParam_4,endParam_5,
			ComputeContentHash(directrix_1,radius_2,innerRadius_3,startParam_4,endParam_5)
			)
		{
			AddToDatabase();
		}
		/// <summary>
		/// Assigns fields but does not call AddToDatabase, so Spawn can build a throwaway probe
		/// with it.
		/// </summary>
		private IfcSweptDiskSolid(IfcDatabase database, IfcId id,
			Entry<IfcId>  directrix_1,Entry<Double>  radius_2,Entry<Double>  innerRadius_3,Entry<Double>  startParam_4,Entry<Double>  endParam_5,
			uint contentHash
			) : base(database,id,
			contentHash)
		{
			Directrix=directrix_1;
			Radius=radius_2;
			InnerRadius=innerRadius_3;
			StartParam=startParam_4;
			EndParam=endParam_5;
		}

		/// <summary>
		/// Builds an unadded probe with a null database and null id only to ask db for objects of
		/// equal content. If any exist, the one with the smallest id is returned instead of a new
		/// object. Otherwise the new object gets the id after the current maximum, for example 41
		/// when the maximum is 40.
		/// </summary>
		public static IfcSweptDiskSolid Spawn(IfcDatabase db
			, Entry<IfcId> directrix_1,Entry<Double> radius_2,Entry<Double> innerRadius_3,Entry<Double> startParam_4,Entry<Double> endParam_5)
		{
			uint contentHash=ComputeContentHash(directrix_1,radius_2,innerRadius_3,startParam_4,endParam_5);
			var eq=db.ExistingIfcId(new IfcSweptDiskSolid(null,
				IfcId.Null,
				directrix_1,radius_2,innerRadius_3,startParam_4,endParam_5,
				contentHash));
			if (eq!=null)
				return (IfcSweptDiskSolid)db.GetObject(new IfcId(eq.Select((x)=>x.Id).Min()));
			var res=new IfcSweptDiskSolid(db, new IfcId(db.MaxIfcId()+1), directrix_1,radius_2,innerRadius_3,startParam_4,endParam_5,contentHash);
			res.AddToDatabase();
			return res;
		}

		/// <summary>
		/// Reads positions 0 to 4, and a missing position is read as "$", the STEP null marker.
		/// Each failed parse logs an error, clears the flag and falls back to a Null entry. The
		/// object is still built and added to the database even when the returned flag is false.
		/// </summary>
		public static (bool,IfcBase) TrySweptDiskSolidFromIfcString(IfcDatabase database ,IfcId id ,QGuid c ,List<string> data )
		{
			string e;
			bool flag=true;

			e=(0<data.Count) ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(e,out Entry<IfcId> directrix_1))
			{
				flag=false;
				Messages.Handle(Messages.Type.Error,"IfcSweptDiskSolid "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+e);
				directrix_1=new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
			}
			e=(1<data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(e,out Entry<Double> radius_2))
			{
				flag=false;
				Messages.Handle(Messages.Type.Error,"IfcSweptDiskSolid "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<double> from "+e);
				radius_2=new Entry<Double>(DataEntry.Null,0);
			}
			e=(2<data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(e,out Entry<Double> innerRadius_3))
			{
				flag=false;
				Messages.Handle(Messages.Type.Error,"IfcSweptDiskSolid "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<double> from "+e);
				innerRadius_3=new Entry<Double>(DataEntry.Null,0);
			}
			e=(3<data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(e,out Entry<Double> startParam_4))
			{
				flag=false;
				Messages.Handle(Messages.Type.Error,"IfcSweptDiskSolid "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<double> from "+e);
				startParam_4=new Entry<Double>(DataEntry.Null,0);
			}
			e=(4<data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(e,out Entry<Double> endParam_5))
			{
				flag=false;
				Messages.Handle(Messages.Type.Error,"IfcSweptDiskSolid "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<double> from "+e);
				endParam_5=new Entry<Double>(DataEntry.Null,0);
			}
			return (flag,new IfcSweptDiskSolid(database, id,
				directrix_1,radius_2,innerRadius_3,startParam_4,endParam_5
				));
		}

		/// <summary>
		/// Writes the attributes in declared order, matching the positions the parser reads.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId)+"= IFCSWEPTDISKSOLID("+
				ImportIO.ToIfcString(Directrix)+","+
				ImportIO.ToIfcString(Radius)+","+
				ImportIO.ToIfcString(InnerRadius)+","+
				ImportIO.ToIfcString(StartParam)+","+
				ImportIO.ToIfcString(EndParam)+");";
		}

		/// <summary>
		/// Only the directrix is a reference, so the numeric attributes never appear here.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{

			if (Directrix.Data==DataEntry.Value)
			{
				IfcId t=Directrix.Value;
				if (!t.IsNull)
					yield return Directrix.Value;
			}
		}

		/// <summary>
		/// The new id and the directrix are translated through map, and the numbers are reused
		/// unchanged. The constructor adds the copy to other, so the created object need not be
		/// kept.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
			IfcId newid=IfcId.IfcIdCopy(map);
			Entry<IfcId> directrix_1=Directrix.IfcIdCopy(map);
			new IfcSweptDiskSolid(other,newid, directrix_1,Radius,InnerRadius,StartParam,EndParam);
			return;
		}

		/// <summary>
		/// This class has no attributes beyond its content, so data equality is content equality.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		/// <summary>
		/// Compares all five attributes with the entry equality operator; an item of any other type
		/// gives false.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item==null)
				return false;
			if (item is IfcSweptDiskSolid other)
			{
				if (!(Directrix==other.Directrix))
					return false;
				if (!(Radius==other.Radius))
					return false;
				if (!(InnerRadius==other.InnerRadius))
					return false;
				if (!(StartParam==other.StartParam))
					return false;
				if (!(EndParam==other.EndParam))
					return false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Feeds all five attributes into one CRC in declared order; the result is the contentHash
		/// the constructors pass to the base.
		/// </summary>
		private static uint ComputeContentHash( Entry<IfcId> directrix_1, Entry<Double> radius_2, Entry<Double> innerRadius_3, Entry<Double> startParam_4, Entry<Double> endParam_5)
		{
			Crc32 crc32=new Crc32();
			ImportIO.Add(crc32,directrix_1);
			ImportIO.Add(crc32,radius_2);
			ImportIO.Add(crc32,innerRadius_3);
			ImportIO.Add(crc32,startParam_4);
			ImportIO.Add(crc32,endParam_5);
			return crc32.Inverse;
		}
		/// <summary>
		/// Reports no objects that this one attaches to.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Unlike the content hash, this hashes the directrix through AddDeepHash with the add-on
		/// map rather than by its id alone. Any add-ons listed for this id in addOns are then
		/// hashed as a set and folded in; a null map passes null.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc32=new Crc32();
			ImportDeepComparison.AddDeepHash(crc32,Database,Directrix,addOns);
			ImportIO.Add(crc32,Radius);
			ImportIO.Add(crc32,InnerRadius);
			ImportIO.Add(crc32,StartParam);
			ImportIO.Add(crc32,EndParam);
			List<IfcId> myAddOns=(addOns!=null && addOns.TryGetValue(IfcId,out var thisAddOnsOut))
				? thisAddOnsOut :null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database,myAddOns, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Checks attributes in the same order as DeepHash: the directrix deeply across both
		/// databases, then the numbers by value, then each side's add-ons looked up in its own map.
		/// An item of another type trips a debug assertion and returns false.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item==null)
				return false;
			if (item is not IfcSweptDiskSolid other)
			{
				Debug.Assert(false,$"Cannot compare IfcSweptDiskSolid to {(IfcClassId)item.GetClassNr()}.");
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database,Directrix,thisAddOns,other.Database,other.Directrix,itemAddOns))
				return false;
			if (!(Radius==other.Radius))
				return false;
			if (!(InnerRadius==other.InnerRadius))
				return false;
			if (!(StartParam==other.StartParam))
				return false;
			if (!(EndParam==other.EndParam))
				return false;
			List<IfcId> myAddOns=(thisAddOns!=null && thisAddOns.TryGetValue(IfcId,out var thisAddOnsOut))
				? thisAddOnsOut : null;
			List<IfcId> otherAddOns=(itemAddOns!=null && itemAddOns.TryGetValue(other.IfcId,out var itemAddOnsOut))
				? itemAddOnsOut : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database,myAddOns,thisAddOns,other.Database,otherAddOns,itemAddOns, true))
				return false;
			return true;
		}

	}

} // end namespace
