/*
 * Models a window panel property set as an entity held in an IfcDatabase, with read-only operation
 * type, panel position, frame depth, frame thickness and an optional shape-aspect style reference
 * on top of the inherited GlobalId, OwnerHistory, Name and Description. Entities enter a database
 * through the public constructor, which Spawn uses for fresh entities,
 * TryWindowPanelPropertiesFromIfcString uses when reading an exchange file, and AddCopyTo uses
 * when copying into another database. That constructor computes a content hash from the parameters
 * before the fields are set, then registers the entity. ToString writes the entity back as an
 * exchange-file line, while SameData, SameContent, DeepHash and DeepEquals compare it with other
 * entities, shallowly or by following references.
 */
using Obtevia;
using System;
using System.Linq;
using System.Collections.Generic;
using NotIfc;



/* THIS FILE IS GENERATED, DO NOT CHANGE */

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Redirects to the official EXPRESS documentation.   
	/// IfcDocLink 
	/// </summary> 
	public sealed class IfcWindowPanelProperties : IfcPreDefinedPropertySet
	{
		/// <summary>
		/// URL to EXPRESS Documentation.
		/// </summary>
		public readonly Entry<IfcWindowPanelOperationEnum> OperationType;
		/// <summary>
		/// URL to EXPRESS Documentation.
		/// </summary>
		public readonly Entry<IfcWindowPanelPositionEnum> PanelPosition;
		/// <summary>
		/// URL to EXPRESS Documentation.
		/// </summary>
		public readonly Entry<double> FrameDepth;
		/// <summary>
		/// URL to EXPRESS Documentation.
		/// </summary>
		public readonly Entry<double> FrameThickness;
		/// <summary>
		/// URL to EXPRESS Documentation.
		/// </summary>
		public readonly Entry<IfcId> ShapeAspectStyle;
		public override IfcClassId ClassId() { return IfcClassId.IfcWindowPanelProperties; }
		
		
		// IFC4x3 ADD2 special code for constructor

		/// <summary>
		/// Construct a new IfcWindowPanelProperties.
		/// </summary> 
		public IfcWindowPanelProperties(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcWindowPanelOperationEnum> operationType_5, Entry<IfcWindowPanelPositionEnum> panelPosition_6, Entry<double> frameDepth_7, Entry<double> frameThickness_8, Entry<IfcId> shapeAspectStyle_9)
		: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, operationType_5, panelPosition_6, frameDepth_7, frameThickness_8, shapeAspectStyle_9, ComputeContentHash(name_3, description_4, operationType_5, panelPosition_6, frameDepth_7, frameThickness_8, shapeAspectStyle_9))
		{
			// Registration runs only after the private constructor has set every field, so the
			// database never sees a half-built entity; the private constructor on its own does not
			// register anything.
			AddToDatabase();
		}
		
		/// <summary>
		/// Private 'full' constructor with all parameters.
		/// </summary> 
		private IfcWindowPanelProperties(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcWindowPanelOperationEnum> operationType_5, Entry<IfcWindowPanelPositionEnum> panelPosition_6, Entry<double> frameDepth_7, Entry<double> frameThickness_8, Entry<IfcId> shapeAspectStyle_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			// The base constructor has already received the content hash, which was built from the
			// parameters rather than these fields, so assigning them afterwards does not change
			// the hash.
			OperationType = operationType_5;
			PanelPosition = panelPosition_6;
			FrameDepth = frameDepth_7;
			FrameThickness = frameThickness_8;
			ShapeAspectStyle = shapeAspectStyle_9;
		}
		
		public static IfcWindowPanelProperties Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcWindowPanelOperationEnum> operationType_5, Entry<IfcWindowPanelPositionEnum> panelPosition_6, Entry<double> frameDepth_7, Entry<double> frameThickness_8, Entry<IfcId> shapeAspectStyle_9)
		{
			// A GlobalId may belong to only one entity per database, so a duplicate throws instead
			// of creating a second entity with the same GUID.
			if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcWindowPanelProperties.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one above the current maximum, so if the highest id in db is 41, the
			// entity gets 42.
			return new IfcWindowPanelProperties(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, operationType_5, panelPosition_6, frameDepth_7, frameThickness_8, shapeAspectStyle_9);
		}
		
		/// <summary>
		/// Construct IfcWindowPanelProperties from IFCString data in exchange file.
		/// </summary>
		public static (bool, IfcBase) TryWindowPanelPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool ok = true;
			// Index 0 holds the GlobalId, which the caller has already parsed into globalId_1, so
			// parsing starts at index 1. Any index past the end of data is read as "$", the unset
			// marker. With five entries, for example, PanelPosition, FrameDepth, FrameThickness
			// and ShapeAspectStyle all read "$".
			string strData = 1 < data.Count ? data[1] : "$"; // OwnerHistory
			Entry<IfcId> ownerHistory_2;
			if(!ImportIO.TryFromIfcString(strData, out ownerHistory_2))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strData);
				// A failed attribute logs an error, clears ok and falls back to a Null entry, and
				// parsing continues, so every bad attribute in the line is reported rather than
				// only the first.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			strData = 2 < data.Count ? data[2] : "$"; // Name
			Entry<IfcId> name_3;
			if(!ImportIO.TryFromIfcString(strData, out name_3))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strData);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			strData = 3 < data.Count ? data[3] : "$"; // Description
			Entry<IfcId> description_4;
			if(!ImportIO.TryFromIfcString(strData, out description_4))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strData);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			strData = 4 < data.Count ? data[4] : "$"; // OperationType
			Entry<IfcWindowPanelOperationEnum> operationType_5;
			if(!ImportIO.TryFromIfcString(strData, out operationType_5))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcWindowPanelOperationEnum> from " + strData);
				// Enum attributes fall back to the enum's NULL member paired with DataEntry.Null,
				// which keeps them in the same Null state as the reference attributes.
				operationType_5 = new Entry<IfcWindowPanelOperationEnum>(DataEntry.Null, IfcWindowPanelOperationEnum.NULL);
			}
			strData = 5 < data.Count ? data[5] : "$"; // PanelPosition
			Entry<IfcWindowPanelPositionEnum> panelPosition_6;
			if(!ImportIO.TryFromIfcString(strData, out panelPosition_6))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcWindowPanelPositionEnum> from " + strData);
				panelPosition_6 = new Entry<IfcWindowPanelPositionEnum>(DataEntry.Null, IfcWindowPanelPositionEnum.NULL);
			}
			strData = 6 < data.Count ? data[6] : "$"; // FrameDepth
			Entry<double> frameDepth_7;
			if(!ImportIO.TryFromIfcString(strData, out frameDepth_7))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + strData);
				// The fallback 0 sits under DataEntry.Null, so it marks an absent value and is not
				// a real frame depth of zero.
				frameDepth_7 = new Entry<double>(DataEntry.Null, 0);
			}
			strData = 7 < data.Count ? data[7] : "$"; // FrameThickness
			Entry<double> frameThickness_8;
			if(!ImportIO.TryFromIfcString(strData, out frameThickness_8))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + strData);
				frameThickness_8 = new Entry<double>(DataEntry.Null, 0);
			}
			strData = 8 < data.Count ? data[8] : "$"; // ShapeAspectStyle
			Entry<IfcId> shapeAspectStyle_9;
			if(!ImportIO.TryFromIfcString(strData, out shapeAspectStyle_9))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strData);
				shapeAspectStyle_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// The entity is built and registered in the database even when ok is false, with Null
			// entries standing in for the attributes that failed; callers must check the flag to
			// find out whether anything was lost.
			return (ok, new IfcWindowPanelProperties(database, id, globalId_1, ownerHistory_2, name_3, description_4, operationType_5, panelPosition_6, frameDepth_7, frameThickness_8, shapeAspectStyle_9));
		}
		
		public override string ToString()
		{
			// Attributes are written in the same order the parser reads them, from index 1 for
			// OwnerHistory through 8 for ShapeAspectStyle, so a written line can be read back.
			// Name and Description go through SelectToIfcString with the database, unlike the
			// other attributes.
			return	ImportIO.ToIfcString(IfcId) + "= IFCWINDOWPANELPROPERTIES(" +
					global::ImportIO.ToIfcString(GlobalId) + "," +
					ImportIO.ToIfcString(OwnerHistory) + "," +
					ImportIO.SelectToIfcString(Name, Database) + "," +
					ImportIO.SelectToIfcString(Description, Database) + "," +
					ImportIO.ToIfcString(OperationType) + "," +
					ImportIO.ToIfcString(PanelPosition) + "," +
					ImportIO.ToIfcString(FrameDepth) + "," +
					ImportIO.ToIfcString(FrameThickness) + "," +
					ImportIO.ToIfcString(ShapeAspectStyle) + ");";
		}
		
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Ids from the base class come first; of the attributes added here, only
			// ShapeAspectStyle refers to another entity, because the enum and double attributes
			// are plain values.
			foreach(IfcId id in base.ReferencedIfcIds()) yield return id;
			// The style is reported only when it holds a value and that id is not null, so an
			// unset or Null reference adds nothing.
			if(ShapeAspectStyle.Data == DataEntry.Value)
			{
				IfcId id = ShapeAspectStyle.Value;
				if(!id.IsNull)
					yield return ShapeAspectStyle.Value;
			}
		}
		
		/// <summary>
		/// Copy 'this' to 'other', ids are mapped by map, copies of them are created if they do not exist in the map.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Each id attribute is translated through map, while OperationType, PanelPosition,
			// FrameDepth and FrameThickness are plain values passed unchanged. The GlobalId is
			// also kept, so the copy has the same GUID as the original.
			IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> _ownerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> _name = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> _description = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> _shapeAspectStyle = ImportExtensions.IfcIdCopy(ShapeAspectStyle, map);
			// The result is discarded because the public constructor already adds the copy to
			// other.
			new IfcWindowPanelProperties(other, id, GlobalId, _ownerHistory, _name, _description, OperationType, PanelPosition, FrameDepth, FrameThickness, _shapeAspectStyle);
		}
		
		/// <summary>
		/// Returns true if 'this' and 'item' have the same key data (same Guid for rooted entities).
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if(item==null) return false;
			if(!(item is IfcWindowPanelProperties other)) return false;
			// GlobalId and OwnerHistory count as key data here; SameContent leaves them out.
			if(GlobalId != other.GlobalId) return false;
			if(OwnerHistory != other.OwnerHistory) return false;
			return SameContent(other);
		}
		
		/// <summary>
		/// Returns true if 'this' and 'item' have the same content data (attributes other than Key Data).
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if(item==null) return false;
			if(!(item is IfcWindowPanelProperties other)) return false;
			// These are the same seven attributes, in the same order, that ComputeContentHash
			// hashes, so the two must be changed together when attributes change.
			if(Name != other.Name) return false;
			if(Description != other.Description) return false;
			if(OperationType != other.OperationType) return false;
			if(PanelPosition != other.PanelPosition) return false;
			if(FrameDepth != other.FrameDepth) return false;
			if(FrameThickness != other.FrameThickness) return false;
			if(ShapeAspectStyle != other.ShapeAspectStyle) return false;
			return true;
		}
		
		/// <summary>
		/// Returns hash of all non derived attributes.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcWindowPanelOperationEnum> operationType_5, Entry<IfcWindowPanelPositionEnum> panelPosition_6, Entry<double> frameDepth_7, Entry<double> frameThickness_8, Entry<IfcId> shapeAspectStyle_9)
		{
			Crc32 make = new Crc32();
			ImportIO.Add(make, name_3);
			ImportIO.Add(make, description_4);
			// The DataEntry state is hashed first, and the enum value is added only when the state
			// is Value, so a Null entry hashes to one byte whatever placeholder it carries, while
			// a set value contributes two bytes.
			make.Add((byte)operationType_5.Data);
			if(operationType_5.Data == DataEntry.Value) make.Add((byte)operationType_5.Value);
			make.Add((byte)panelPosition_6.Data);
			if(panelPosition_6.Data == DataEntry.Value) make.Add((byte)panelPosition_6.Value);
			ImportIO.Add(make, frameDepth_7);
			ImportIO.Add(make, frameThickness_8);
			ImportIO.Add(make, shapeAspectStyle_9);
			return make.Inverse;
		}
		
		/// <summary>
		/// Returns id's of entities that this entity adds on to.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			// This entity adds on to no other entity, so it never appears in another entity's
			// add-on list through this method.
			return Enumerable.Empty<IfcId>();
		}
		
		/// <summary>
		/// Hash for comparison for deep equals version.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 make = new Crc32();
			// References are hashed by following the referenced entities in Database, not by their
			// raw ids, so equal structures in different databases can hash alike; GlobalId and
			// OwnerHistory are left out.
			ImportDeepComparison.AddDeepHash(make, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(make, Database, Description, addOns);
			make.Add((byte)OperationType.Data);
			if(OperationType.Data == DataEntry.Value) make.Add((byte)OperationType.Value);
			make.Add((byte)PanelPosition.Data);
			if(PanelPosition.Data == DataEntry.Value) make.Add((byte)PanelPosition.Value);
			ImportIO.Add(make, FrameDepth);
			ImportIO.Add(make, FrameThickness);
			ImportDeepComparison.AddDeepHash(make, Database, ShapeAspectStyle, addOns);
			// addOns maps an entity's id to the ids that add on to it; when this entity has no
			// entry, or addOns is null, null goes to the set hash.
			List<IfcId> inverse =  (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOnInverse)) ? addOnInverse : null;
			// The add-on ids are hashed as an unordered set, so their order in the list does not
			// change the result.
			make.Add(SharedDeepComparison.DeepHashExpressSet(Database, inverse, addOns, true));
			return make.Inverse;
		}
		
		/// <summary>
		/// Equals for deep comparison version.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null) return false;
			if(!(item is IfcWindowPanelProperties other)) return false;
			// Each side's references are resolved in its own database, which allows the two
			// entities to come from different databases.
			if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			// Enum and double attributes hold no references, so a direct comparison of the entries
			// is enough, matching how DeepHash treats them.
			if(OperationType != other.OperationType) return false;
			if(PanelPosition != other.PanelPosition) return false;
			if(FrameDepth != other.FrameDepth) return false;
			if(FrameThickness != other.FrameThickness) return false;
			if(!ImportDeepComparison.DeepEquals(Database, ShapeAspectStyle, thisAddOns, other.Database, other.ShapeAspectStyle, itemAddOns)) return false;
			// Each side's add-on list is looked up under its own IfcId in its own map, because the
			// same entity can have different ids in the two databases.
			List<IfcId> thisInverse =  (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnInverse)) ? thisAddOnInverse : null;
			List<IfcId> otherInverse =  (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemAddOnInverse)) ? itemAddOnInverse : null;
			// The add-on lists are compared as sets as the final check, mirroring the set hash
			// that DeepHash adds last.
			if(!SharedDeepComparison.DeepEqualsExpressSet(Database, thisInverse, thisAddOns, other.Database, otherInverse, itemAddOns, true)) return false;
			return true;
		}
	} // IfcWindowPanelProperties
} // Namespace NotIfc.Ifc4x3Add2
