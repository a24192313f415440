using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Relationship between RelatingElement and RelatedStructuralActivity. It is removed by
	/// RespawnRelationship when either end is unusable.
	/// </summary>
	public sealed class IfcRelConnectsStructuralActivity : IfcRelConnects
	{
		public readonly Entry<IfcId> RelatingElement;
		public readonly Entry<IfcId> RelatedStructuralActivity;
		public override IfcClassId ClassId() => IfcClassId.IfcRelConnectsStructuralActivity;
		/// <summary>
		/// The content hash covers Name, Description and both ends, but not GlobalId or
		/// OwnerHistory. This constructor registers the relationship.
		/// </summary>
		public IfcRelConnectsStructuralActivity( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedStructuralActivity_6 ) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedStructuralActivity_6, ComputeContentHash(name_3, description_4, relatingElement_5, relatedStructuralActivity_6))
		{
			AddToDatabase();
		}
		private IfcRelConnectsStructuralActivity( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedStructuralActivity_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			RelatingElement = relatingElement_5;
			RelatedStructuralActivity = relatedStructuralActivity_6;
		}
		/// <summary>
		/// Relationships are identified by GUID. Spawn throws on a GUID that is already present
		/// instead of reusing the existing object.
		/// </summary>
		public static IfcRelConnectsStructuralActivity Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedStructuralActivity_6) 
		{
			if(db.GetIfcIdForGuid(globalId_1).HasValue) 
			{
				throw new System.Exception("IfcRelConnectsStructuralActivity.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcRelConnectsStructuralActivity(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedStructuralActivity_6);
		}
		/// <summary>
		/// The GlobalId arrives as globalId_1, so attributes are read from data[1] on. A missing
		/// attribute becomes "$", and a failed parse is logged, replaced by a null entry and
		/// reported through the first tuple item.
		/// </summary>
		public static (bool,IfcBase) TryRelConnectsStructuralActivityFromIfcString(IfcDatabase database, IfcId id , QGuid globalId_1, List<string> data)
		{
			var isValid = true;
			string s;
			s  = data.Count > 1 ? data[1] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> ownerHistory_2 )) 
			{
				isValid = false;
				Messages.Handle( Messages.Type.Error, $"IfcRelConnectsStructuralActivity {(ImportIO.ToIfcString(id))} : Cannot parse Entry<IfcId> from {s}");
				ownerHistory_2 = new Entry<IfcId>( DataEntry.Null , IfcId.Null );
			} 
			s  = data.Count > 2 ? data[2] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> name_3 )) 
			{
				isValid = false;
				Messages.Handle( Messages.Type.Error, $"IfcRelConnectsStructuralActivity {(ImportIO.ToIfcString(id))} : Cannot parse Entry<IfcId> from {s}");
				name_3 = new Entry<IfcId>( DataEntry.Null , IfcId.Null );
			} 
			s  = data.Count > 3 ? data[3] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> description_4 )) 
			{
				isValid = false;
				Messages.Handle( Messages.Type.Error, $"IfcRelConnectsStructuralActivity {(ImportIO.ToIfcString(id))} : Cannot parse Entry<IfcId> from {s}");
				description_4 = new Entry<IfcId>( DataEntry.Null , IfcId.Null );
			} 
			s  = data.Count > 4 ? data[4] : "$";
			// RelatingElement is a select, so it goes through TrySelectFromIfcString, which needs
			// the database.
			if( !ImportIO.TrySelectFromIfcString( s, database, out Entry<IfcId> relatingElement_5 )) 
			{
				isValid = false;
				Messages.Handle( Messages.Type.Error, $"IfcRelConnectsStructuralActivity {(ImportIO.ToIfcString(id))} : Cannot parse Entry<SELECT (IfcId)> from {s}");
				relatingElement_5 = new Entry<IfcId>( DataEntry.Null , IfcId.Null );
			} 
			s  = data.Count > 5 ? data[5] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> relatedStructuralActivity_6 )) 
			{
				isValid = false;
				Messages.Handle( Messages.Type.Error, $"IfcRelConnectsStructuralActivity {(ImportIO.ToIfcString(id))} : Cannot parse Entry<IfcId> from {s}");
				relatedStructuralActivity_6 = new Entry<IfcId>( DataEntry.Null , IfcId.Null );
			} 
			return (isValid, new IfcRelConnectsStructuralActivity( database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedStructuralActivity_6));
		}
		public override string ToString()
		{
			var db = Database;
			// RelatingElement, Name and Description are written as select values.
			// RelatedStructuralActivity is written as a plain reference.
			return ImportIO.ToIfcString(IfcId) + "= IFCRELCONNECTSSTRUCTURALACTIVITY(" + global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, db) + "," +
				ImportIO.SelectToIfcString(Description, db) + "," +
				ImportIO.SelectToIfcString(RelatingElement, db) + "," +
				ImportIO.ToIfcString(RelatedStructuralActivity) + ");";
		}
		public override IfcId GetRelatingObjectId()
		{
			return RelatingElement.Value;
		}
		/// <summary>
		/// Yields at most one id, and nothing when the related side is unset or null.
		/// </summary>
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			if(RelatedStructuralActivity.Data == DataEntry.Value)
			{
				var id = RelatedStructuralActivity.Value;
				if(!id.IsNull)
				{
					yield return RelatedStructuralActivity.Value;
				}
			}
		}
		/// <summary>
		/// The base references come first, then the relating and related ends. Each end is yielded
		/// only when it is set and not null.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach(var id in base.ReferencedIfcIds()) 
			{
				yield return id;
			}
			if(RelatingElement.Data == DataEntry.Value)
			{
				var id = RelatingElement.Value;
				if(!id.IsNull)
				{
					yield return RelatingElement.Value;
				}
			}
			if(RelatedStructuralActivity.Data == DataEntry.Value)
			{
				var id = RelatedStructuralActivity.Value;
				if(!id.IsNull)
				{
					yield return RelatedStructuralActivity.Value;
				}
			}
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var ifcId = SharedExtensions.IfcIdCopy(IfcId, map);
			var ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var name_3 = ImportExtensions.IfcIdCopy(Name, map);
			var description_4 = ImportExtensions.IfcIdCopy(Description, map);
			var relatingElement_5 = ImportExtensions.IfcIdCopy(RelatingElement, map);
			var relatedStructuralActivity_6 = ImportExtensions.IfcIdCopy(RelatedStructuralActivity, map);
			new IfcRelConnectsStructuralActivity( other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, relatingElement_5, relatedStructuralActivity_6);
		}
		/// <summary>
		/// Removes the relationship and returns IfcId.Null when either end is unset, null or listed
		/// in deprecations. It returns null when the relationship is left as it is.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			var redirect = false;
			if(RelatingElement.Data != DataEntry.Value || RelatingElement.Value.IsNull || deprecations.Contains(RelatingElement.Value))
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}
			if(RelatedStructuralActivity.Data != DataEntry.Value || RelatedStructuralActivity.Value.IsNull || deprecations.Contains(RelatedStructuralActivity.Value))
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}
			if(redirect)
			{
				Database.RemoveObject(IfcId);
				return new IfcRelConnectsStructuralActivity(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingElement, RelatedStructuralActivity).IfcId;
			}
			return null;
		}
		/// <summary>
		/// Data equality adds GlobalId and OwnerHistory to the content check.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if(item == null) return false;
			if(!(item is IfcRelConnectsStructuralActivity x)) return false;
			if(GlobalId != x.GlobalId) return false;
			if(OwnerHistory != x.OwnerHistory) return false;
			return SameContent(x);
		}
		public override bool SameContent(IIfcBase item)
		{
			if(item == null) return false;
			if(!(item is IfcRelConnectsStructuralActivity x)) return false;
			if(Name != x.Name) return false;
			if(Description != x.Description) return false;
			if(RelatingElement != x.RelatingElement) return false;
			if(RelatedStructuralActivity != x.RelatedStructuralActivity) return false;
			return true;
		}
		/// <summary>
		/// Covers exactly the attributes SameContent compares, so equal content gives equal hashes.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedStructuralActivity_6)
		{
			var accumulatedHash = new Crc32();
			ImportIO.Add(accumulatedHash, name_3);
			ImportIO.Add(accumulatedHash, description_4);
			ImportIO.Add(accumulatedHash, relatingElement_5);
			ImportIO.Add(accumulatedHash, relatedStructuralActivity_6);
			return accumulatedHash.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Deep-hashes the four content attributes in the same order as DeepEquals, then the
		/// add-ons registered against this id.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
		{
			var accumulatedHash = new Crc32();
			ImportDeepComparison.AddDeepHash(accumulatedHash, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(accumulatedHash, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(accumulatedHash, Database, RelatingElement, addOns);
			ImportDeepComparison.AddDeepHash(accumulatedHash, Database, RelatedStructuralActivity, addOns);
			List<IfcId> add1;
			List<IfcId> set = null;
			// When this id has no add-ons, set stays null and the add-on part is hashed from null.
			if(addOns != null && addOns.TryGetValue(IfcId, out add1))
			{
				set = add1;
			}
			accumulatedHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, set, addOns, true));
			return accumulatedHash.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, Boolean callAsAddOn)
		{
			if(item == null) return false;
			if(!(item is IfcRelConnectsStructuralActivity x)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, RelatingElement, thisAddOns, x.Database, x.RelatingElement, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, RelatedStructuralActivity, thisAddOns, x.Database, x.RelatedStructuralActivity, itemAddOns)) return false;
			// TryGetValue leaves set1 null when the id has no entry, which is the same as when
			// thisAddOns itself is null.
			List<IfcId> set1;
			if(thisAddOns != null)
			{
				thisAddOns.TryGetValue(this.IfcId, out set1);
			}
			else
			{
				set1 = null;
			}
			List<IfcId> set2;
			if(itemAddOns != null)
			{
				itemAddOns.TryGetValue(x.IfcId, out set2);
			}
			else
			{
				set2 = null;
			}
			return SharedDeepComparison.DeepEqualsExpressSet(Database, set1, thisAddOns, x.Database, set2, itemAddOns, true);
		}
	}
}
