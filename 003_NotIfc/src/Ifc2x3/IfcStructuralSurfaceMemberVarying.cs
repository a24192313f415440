/*
 * Models a structural surface member with varying thickness. It adds a collection of subsequent
 * thickness values and a reference to a thickness location to the inherited surface-member
 * attributes. Spawn, the STEP-line parser and AddCopyTo each end in the public constructor, which
 * computes a CRC32 content hash over the non-identity attributes and then registers the object
 * with its database. ToString writes the instance back as one IFCSTRUCTURALSURFACEMEMBERVARYING
 * line in the same field order the parser reads. SameContent and ComputeContentHash cover the same
 * attributes, as do DeepHash and DeepEquals, so a change to one side of either pair needs the
 * matching change on the other.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	// Entity
	public sealed partial class IfcStructuralSurfaceMemberVarying : IfcStructuralSurfaceMember
	{
		#region Attributes
		/// <summary>
		/// attribute SubsequentThickness of IfcStructuralSurfaceMemberVarying
		/// </summary>
		public readonly Entry<ReadOnlyCollection<Double>> SubsequentThickness; 
		/// <summary>
		/// attribute VaryingThicknessLocation of IfcStructuralSurfaceMemberVarying
		/// </summary>
		public readonly Entry<IfcId> VaryingThicknessLocation; 
		#endregion
		
		#region Constructors
		/// <summary>
		/// constructor of IfcStructuralSurfaceMemberVarying
		/// </summary>
		public IfcStructuralSurfaceMemberVarying(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralSurfaceTypeEnum> predefinedType_8, Entry<Double> thickness_9, Entry<ReadOnlyCollection<Double>> subsequentThickness_10, Entry<IfcId> varyingThicknessLocation_11) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9, subsequentThickness_10, varyingThicknessLocation_11, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9, subsequentThickness_10, varyingThicknessLocation_11))
		{
			// AddToDatabase runs only after the private constructor chain has stored every
			// attribute and the content hash, so the database is handed a fully built object.
			AddToDatabase();
		}
		
		/// <summary>
		/// private constructor
		/// </summary>
		private IfcStructuralSurfaceMemberVarying(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralSurfaceTypeEnum> predefinedType_8, Entry<Double> thickness_9, Entry<ReadOnlyCollection<Double>> subsequentThickness_10, Entry<IfcId> varyingThicknessLocation_11, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9, contentHash)
		{
			// Both fields are readonly, so the content hash computed before construction stays
			// valid for the object's whole lifetime.
			SubsequentThickness = subsequentThickness_10;
			VaryingThicknessLocation = varyingThicknessLocation_11;
		}
		
		/// <summary>
		/// Create IfcStructuralSurfaceMemberVarying in database db. If db already contains an instance with GlobalId globalId_1, an exception is thrown
		/// </summary>
		public static IfcStructuralSurfaceMemberVarying Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralSurfaceTypeEnum> predefinedType_8, Entry<Double> thickness_9, Entry<ReadOnlyCollection<Double>> subsequentThickness_10, Entry<IfcId> varyingThicknessLocation_11)
		{
			// check if database already contains instance with same guid
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				// Spawn refuses a GlobalId that is already present instead of returning the
				// existing instance, so a caller that may meet a known guid must look it up with
				// GetIfcIdForGuid first; otherwise the new object gets id MaxIfcId()+1, e.g. 41
				// when the largest id is 40.
				throw new Exception("IfcStructuralSurfaceMemberVarying.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			
			// create new instance
			return new IfcStructuralSurfaceMemberVarying(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9, subsequentThickness_10, varyingThicknessLocation_11);
		}
		
		/// <summary>
		/// Create IfcStructuralSurfaceMemberVarying from ifc string
		/// </summary>
		public static (bool,IfcBase) TryStructuralSurfaceMemberVaryingFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// Any field that fails to parse clears success, yet the object is still built with
			// Null placeholders for those fields, so callers must check the flag rather than rely
			// on getting an instance.
			bool success = true;
			string s;
			
			// Index 0 holds the GlobalId, which the caller has already parsed into globalId_1, so
			// parsing starts at index 1; a short list is padded with "$", the STEP token for an
			// unset value, so for a 9-element list indices 9 and 10 read "$" instead of throwing.
			s = 1 < data.Count ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				// The fallback carries DataEntry.Null, so later printing, hashing and comparison
				// see an unset attribute rather than an arbitrary id.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			s = 2 < data.Count ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			s = 3 < data.Count ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			s = 4 < data.Count ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			s = 5 < data.Count ? data[5] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			s = 6 < data.Count ? data[6] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			s = 7 < data.Count ? data[7] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcStructuralSurfaceTypeEnum> predefinedType_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcStructuralSurfaceTypeEnum> from " + s);
				// The enum fallback pairs the Null flag with the NULL member; the content hash
				// ignores the value byte when the flag is not Value.
				predefinedType_8 = new Entry<IfcStructuralSurfaceTypeEnum>(DataEntry.Null, IfcStructuralSurfaceTypeEnum.NULL);
			}
			
			s = 8 < data.Count ? data[8] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<Double> thickness_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
				// Thickness falls back to 0.0 under the Null flag, so the placeholder number is
				// not treated as a real thickness value.
				thickness_9 = new Entry<Double>(DataEntry.Null, 0.0);
			}
			
			s = 9 < data.Count ? data[9] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<Double>> subsequentThickness_10))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + s);
				// An empty collection rather than a null reference is used as the payload, so the
				// fallback holds a collection like a parsed entry does.
				subsequentThickness_10 = new Entry<ReadOnlyCollection<Double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
			}
			
			s = 10 < data.Count ? data[10] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> varyingThicknessLocation_11))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				varyingThicknessLocation_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			// Built through the public constructor, so even a partly failed parse registers the
			// object under the caller-supplied id.
			return (success, new IfcStructuralSurfaceMemberVarying(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9, subsequentThickness_10, varyingThicknessLocation_11));
		}
		#endregion
		
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcStructuralSurfaceMemberVarying;
		}
		
		#region Printing
		public override string ToString()
		{
			// Emits a STEP data line: the id, "=", the upper-case entity name and the eleven
			// attributes in schema order, GlobalId first and then the fields the parser reads from
			// indices 1 to 10. Name, Description and ObjectType are written with SelectToIfcString
			// and the database, unlike the other references.
			return ImportIO.ToIfcString(this.IfcId) + "= IFCSTRUCTURALSURFACEMEMBERVARYING(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.ToIfcString(PredefinedType) + "," + ImportIO.ToIfcString(Thickness) + "," + ImportIO.ToIfcString(SubsequentThickness) + "," + ImportIO.ToIfcString(VaryingThicknessLocation) + ");";
		}
		#endregion
		
		#region Accessing
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach(IfcId x in base.ReferencedIfcIds())
				yield return x;
			// The location id is added only when the entry's Data is Value and the id is not
			// IfcId.Null; SubsequentThickness holds no ids, so nothing else is added beyond the
			// base references.
			if(VaryingThicknessLocation.Data == DataEntry.Value)
			{
				IfcId id = VaryingThicknessLocation.Value;
				if(!id.IsNull)
					yield return VaryingThicknessLocation.Value;
			}
		}
		#endregion
		
		#region Copying. 
		/// <summary>
		/// Add copy of this instance to other database
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Each id-valued attribute, including this object's own id, is translated through map,
			// so the copy points at the copies of its references in other. GlobalId,
			// PredefinedType, Thickness and SubsequentThickness hold no ids and are passed
			// unchanged. The public constructor then calls AddToDatabase on a copy whose database
			// is other.
			IfcId newId = SharedExtensions.IfcIdCopy(this.IfcId, map);
			Entry<IfcId> ownerHistory_2_ = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> name_3_ = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> description_4_ = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> objectType_5_ = ImportExtensions.IfcIdCopy(ObjectType, map);
			Entry<IfcId> objectPlacement_6_ = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
			Entry<IfcId> representation_7_ = ImportExtensions.IfcIdCopy(Representation, map);
			Entry<IfcId> varyingThicknessLocation_11_ = ImportExtensions.IfcIdCopy(VaryingThicknessLocation, map);
			new IfcStructuralSurfaceMemberVarying(
				other,
				newId,
				GlobalId,
				ownerHistory_2_,
				name_3_,
				description_4_,
				objectType_5_,
				objectPlacement_6_,
				representation_7_,
				PredefinedType,
				Thickness,
				SubsequentThickness,
				varyingThicknessLocation_11_);
		}
		#endregion
		
		#region Comparison
		/// <summary>
		/// Whether other IfcStructuralSurfaceMemberVarying has same data (including all properties)
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if(item is null)
				return false;
			IfcStructuralSurfaceMemberVarying x = item as IfcStructuralSurfaceMemberVarying;
			if(x is null)
				return false;
			// GlobalId and OwnerHistory are the only attributes SameContent leaves out, so
			// checking them here makes SameData a comparison of every attribute.
			if(GlobalId != x.GlobalId              || OwnerHistory != x.OwnerHistory )
				return false;
			return SameContent(x);
		}
		
		/// <summary>
		/// Whether IfcStructuralSurfaceMemberVarying has equal content (not including GlobalId and other)
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if(item is null)
				return false;
			IfcStructuralSurfaceMemberVarying x = item as IfcStructuralSurfaceMemberVarying;
			if(x is null)
				return false;
			// Compares the same nine attributes that ComputeContentHash hashes, so content-equal
			// objects hash alike; SubsequentThickness uses ContentEquals instead of the != used
			// for the other entries.
			if( Name != x.Name
			 || Description != x.Description
			 || ObjectType != x.ObjectType
			 || ObjectPlacement != x.ObjectPlacement
			 || Representation != x.Representation
			 || PredefinedType != x.PredefinedType
			 || Thickness != x.Thickness
			 || !this.SubsequentThickness.ContentEquals(x.SubsequentThickness)
			 || VaryingThicknessLocation != x.VaryingThicknessLocation)
				return false;
			return true;
		}
		
		/// <summary>
		/// Hash function taking into account content of this IfcStructuralSurfaceMemberVarying (not including GlobalId, other, ...)
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralSurfaceTypeEnum> predefinedType_8, Entry<Double> thickness_9, Entry<ReadOnlyCollection<Double>> subsequentThickness_10, Entry<IfcId> varyingThicknessLocation_11)
		{
			// The nine content attributes are fed in a fixed order, and reordering the Add calls
			// changes the hash for the same data; GlobalId and OwnerHistory are left out to match
			// SameContent.
			Crc32 h = new Crc32();
			ImportIO.Add(h, name_3);
			ImportIO.Add(h, description_4);
			ImportIO.Add(h, objectType_5);
			ImportIO.Add(h, objectPlacement_6);
			ImportIO.Add(h, representation_7);
			// The enum entry is hashed by hand: first its Data flag as one byte, then the enum
			// value as a second byte only when Data is Value. Two unset entries therefore hash
			// alike whatever placeholder they carry, such as the NULL member set by the parse
			// fallback.
			h.Add((byte)predefinedType_8.Data);
			if(predefinedType_8.Data == DataEntry.Value)
				h.Add((byte)predefinedType_8.Value);
			ImportIO.Add(h, thickness_9);
			ImportExtensions.Add(h, subsequentThickness_10);
			ImportIO.Add(h, varyingThicknessLocation_11);
			return h.Inverse;
		}
		#endregion
		
		#region Properties
		#endregion
		
		#region Descendant add-ons
		/// <summary>
		/// An empty sequence reports that this object is an add-on to no other object.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		#endregion
		
		#region Deep comparison
		/// <summary>
		/// Compute deep hash of this object
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
		{
			// Follows the attribute order of ComputeContentHash, but reference attributes go
			// through ImportDeepComparison.AddDeepHash with the database and add-on map; the enum,
			// Thickness and SubsequentThickness are hashed directly as in the content hash.
			Crc32 h = new Crc32();
			ImportDeepComparison.AddDeepHash(h, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(h, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(h, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(h, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(h, Database, Representation, addOns);
			h.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value)
				h.Add((byte)PredefinedType.Value);
			ImportIO.Add(h, Thickness);
			h.Add(SubsequentThickness);
			ImportDeepComparison.AddDeepHash(h, Database, VaryingThicknessLocation, addOns);
			// A null map or a missing key both leave a as null, and that list, null or not, is
			// folded in through DeepHashExpressSet as the last value.
			if (addOns is null || !addOns.TryGetValue(this.IfcId, out var a))
				a = null;
			h.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, a, addOns, true));
			return h.Inverse;
		}
		
		/// <summary>
		/// Check deep equality of this object with another IfcStructuralSurfaceMemberVarying
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item is null) 
				return false;
			IfcStructuralSurfaceMemberVarying x = item as IfcStructuralSurfaceMemberVarying;
			if(x is null)
				return false;
			// Checks attributes in the same order and with the same helpers as DeepHash, returning
			// at the first mismatch; each side passes its own Database and add-on map, so the two
			// objects may live in different databases.
			if (!ImportDeepComparison.DeepEquals(this.Database, Name, thisAddOns, x.Database, x.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, Description, thisAddOns, x.Database, x.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, Representation, thisAddOns, x.Database, x.Representation, itemAddOns))
				return false;
			if (PredefinedType != x.PredefinedType)
				return false;
			if (Thickness != x.Thickness)
				return false;
			if (!SubsequentThickness.ContentEquals(x.SubsequentThickness))
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, VaryingThicknessLocation, thisAddOns, x.Database, x.VaryingThicknessLocation, itemAddOns))
				return false;
			// Each side's add-on list is looked up in its own map under its own id, with null
			// standing for no map or no entry, before the two lists are compared with
			// DeepEqualsExpressSet.
			if (thisAddOns is null || !thisAddOns.TryGetValue(this.IfcId, out var a))
				a = null;
			if (itemAddOns is null || !itemAddOns.TryGetValue(x.IfcId, out var b))
				b = null;
			if(!SharedDeepComparison.DeepEqualsExpressSet(this.Database, a, thisAddOns, x.Database, b, itemAddOns, true))
				return false;
			return true;
		}
		
		#endregion
		
		#region Variables
		#endregion
		
		#region Inverse
		#endregion
	}
}
