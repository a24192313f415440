/*
 * Holds one door panel property set as an entity of an IfcDatabase, adding five panel attributes
 * to the owner history, name and description kept by the base set. An instance comes from the
 * public constructor, which hashes the content and registers itself, from Spawn, from parsing a
 * list of IFC attribute strings, or from AddCopyTo into another database. ToString writes the
 * attributes back in the same positional order the parser reads them. SameContent compares the
 * attribute values, and SameData also requires the same guid and owner history. DeepHash and
 * DeepEquals follow referenced entities and add-on lists, so two entities in different databases
 * can be compared.
 */
using NotIfc.Ifc4x3Add2;
using Obtevia;
using System;
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcDoorPanelProperties : IfcPreDefinedPropertySet
	{
		/// <summary>
		/// Each attribute is an Entry whose Data tells whether Value is set (DataEntry.Value) or
		/// null; the fields are assigned once, in the private constructor.
		/// </summary>
		public readonly Entry<double> PanelDepth;
		public readonly Entry<IfcDoorPanelOperationEnum> PanelOperation;
		public readonly Entry<double> PanelWidth;
		public readonly Entry<IfcDoorPanelPositionEnum> PanelPosition;
		/// <summary>
		/// Reference to another entity by IfcId; it is the only attribute of this class that
		/// ReferencedIfcIds reports and that AddCopyTo remaps.
		/// </summary>
		public readonly Entry<IfcId> ShapeAspectStyle;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcDoorPanelProperties;
		}

		// Constructor
		public IfcDoorPanelProperties(IfcDatabase database, IfcId id,Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> panelDepth_5, Entry<IfcDoorPanelOperationEnum> panelOperation_6, Entry<double> panelWidth_7, Entry<IfcDoorPanelPositionEnum> panelPosition_8, Entry<IfcId> shapeAspectStyle_9) 
					: this(database, id,globalId_1, ownerHistory_2, name_3, description_4, panelDepth_5, panelOperation_6, panelWidth_7, panelPosition_8, shapeAspectStyle_9, ComputeContentHash(name_3, description_4, panelDepth_5, panelOperation_6, panelWidth_7, panelPosition_8, shapeAspectStyle_9))
		{
			// Runs after the private constructor has assigned every attribute, so the entity is
			// complete when it is registered; the content hash passed to the base was computed
			// from the same arguments beforehand.
			AddToDatabase();
		}
		// Private constructor with precomputed content hash
		private IfcDoorPanelProperties(IfcDatabase database, IfcId id,Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> panelDepth_5, Entry<IfcDoorPanelOperationEnum> panelOperation_6, Entry<double> panelWidth_7, Entry<IfcDoorPanelPositionEnum> panelPosition_8, Entry<IfcId> shapeAspectStyle_9, uint contentHash) 
					: base(database, id,globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			PanelDepth = panelDepth_5;
			PanelOperation = panelOperation_6;
			PanelWidth = panelWidth_7;
			PanelPosition = panelPosition_8;
			ShapeAspectStyle = shapeAspectStyle_9;
		}

		public static IfcDoorPanelProperties Spawn(IfcDatabase db,Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> panelDepth_5, Entry<IfcDoorPanelOperationEnum> panelOperation_6, Entry<double> panelWidth_7, Entry<IfcDoorPanelPositionEnum> panelPosition_8, Entry<IfcId> shapeAspectStyle_9) 
		{
			// A guid may appear only once in a database, so a guid that is already present throws
			// instead of creating a second entity.
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception($"{nameof(IfcDoorPanelProperties)}.Spawn" + $" : database already contains guid {globalId_1.IfcGuid}");

			// The new id is one past the current maximum, e.g. a database whose highest id is 120
			// gives the new entity 121.
			return new IfcDoorPanelProperties(db, new IfcId(db.MaxIfcId() + 1),globalId_1, ownerHistory_2, name_3, description_4, panelDepth_5, panelOperation_6, panelWidth_7, panelPosition_8, shapeAspectStyle_9);
		}

		/// <summary>
		/// The guid arrives separately, so data[1] to data[8] hold the other eight attributes in
		/// declaration order; any index past the end of the list is read as "$". For example, with
		/// five items, indices 5 to 8 all become "$". A parse failure is logged and replaced by a
		/// null entry, and parsing carries on with the next attribute.
		/// </summary>
		public static (bool, IfcBase) TryDoorPanelPropertiesFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			// Reused to hold the raw text of each attribute in turn; it also appears in the error
			// message when parsing fails.
			String verbose_1;

			// Parse IfcOwnerHistory
			if (1 >= data.Count)
				verbose_1 = "$";
			else
				verbose_1 = data[1];
			Entry<IfcId> ownerHistory_2;
			
			// Starts true and is only ever cleared, so a single failed attribute marks the whole
			// result as failed.
			bool succeeded = true;
			if (!ImportIO.TryFromIfcString(verbose_1, out ownerHistory_2))
			{
				succeeded = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcDoorPanelProperties)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {verbose_1}");
				// Fallback after a failed parse: state Null with a null id, so later code sees the
				// attribute as unset.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// Parse IfcLabel
			if (2 >= data.Count)
				verbose_1 = "$";
			else
				verbose_1 = data[2];
			Entry<IfcId> name_3;
			
			if (!ImportIO.TryFromIfcString(verbose_1, out name_3))
			{
				succeeded = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcDoorPanelProperties)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {verbose_1}");
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// Parse IfcText
			if (3 >= data.Count)
				verbose_1 = "$";
			else
				verbose_1 = data[3];
			Entry<IfcId> description_4;
			
			if (!ImportIO.TryFromIfcString(verbose_1, out description_4))
			{
				succeeded = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcDoorPanelProperties)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {verbose_1}");
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// Parse IfcPositiveLengthMeasure
			if (4 >= data.Count)
				verbose_1 = "$";
			else
				verbose_1 = data[4];
			Entry<double> panelDepth_5;
			
			if (!ImportIO.TryFromIfcString(verbose_1, out panelDepth_5))
			{
				succeeded = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcDoorPanelProperties)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {verbose_1}");
				// A failed measure becomes Null with value 0; the 0 is only a placeholder, because
				// Data says no value is present.
				panelDepth_5 = new Entry<double>(DataEntry.Null, 0);
			}

			// Parse IfcDoorPanelOperationEnum
			if (5 >= data.Count)
				verbose_1 = "$";
			else
				verbose_1 = data[5];
			Entry<IfcDoorPanelOperationEnum> panelOperation_6;
			if (!ImportIO.TryFromIfcString(verbose_1, out panelOperation_6))
			{
				succeeded = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcDoorPanelProperties)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcDoorPanelOperationEnum> from {verbose_1}");
				// Enum attributes fall back to Null state with the enum's NULL member.
				panelOperation_6 = new Entry<IfcDoorPanelOperationEnum>(DataEntry.Null, IfcDoorPanelOperationEnum.NULL);
			}

			// Parse IfcPositiveLengthMeasure
			if (6 >= data.Count)
				verbose_1 = "$";
			else
				verbose_1 = data[6];
			Entry<double> panelWidth_7;
			
			if (!ImportIO.TryFromIfcString(verbose_1, out panelWidth_7))
			{
				succeeded = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcDoorPanelProperties)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {verbose_1}");
				panelWidth_7 = new Entry<double>(DataEntry.Null, 0);
			}

			// Parse IfcDoorPanelPositionEnum
			if (7 >= data.Count)
				verbose_1 = "$";
			else
				verbose_1 = data[7];
			Entry<IfcDoorPanelPositionEnum> panelPosition_8;
			if (!ImportIO.TryFromIfcString(verbose_1, out panelPosition_8))
			{
				succeeded = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcDoorPanelProperties)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcDoorPanelPositionEnum> from {verbose_1}");
				panelPosition_8 = new Entry<IfcDoorPanelPositionEnum>(DataEntry.Null, IfcDoorPanelPositionEnum.NULL);
			}

			// Parse IfcStyledRepresentation
			if (8 >= data.Count)
				verbose_1 = "$";
			else
				verbose_1 = data[8];
			Entry<IfcId> shapeAspectStyle_9;
			
			if (!ImportIO.TryFromIfcString(verbose_1, out shapeAspectStyle_9))
			{
				succeeded = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcDoorPanelProperties)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {verbose_1}");
				shapeAspectStyle_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// Built through the public constructor, so the entity is hashed and added to the
			// database even when succeeded is false; the caller gets both the flag and the entity.
			return (succeeded, new IfcDoorPanelProperties(database, id,globalId_1, ownerHistory_2, name_3, description_4, panelDepth_5, panelOperation_6, panelWidth_7, panelPosition_8, shapeAspectStyle_9));
		}

		// Convert to Ifc string
		public override string ToString()
		{
			// Name and Description go through SelectToIfcString with the database, while the other
			// attributes are written directly; the order matches the indices the parser reads.
			return ImportIO.ToIfcString(this.IfcId) + "= IFCDOORPANELPROPERTIES(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name,Database) + "," + ImportIO.SelectToIfcString(Description,Database) + "," + ImportIO.ToIfcString(PanelDepth) + "," + ImportIO.ToIfcString(PanelOperation) + "," + ImportIO.ToIfcString(PanelWidth) + "," + ImportIO.ToIfcString(PanelPosition) + "," + ImportIO.ToIfcString(ShapeAspectStyle) + ");";
		}

		// Included ids
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Base ids come first; ShapeAspectStyle is added only when it holds a value whose id
			// is not null.
			foreach (var includedid in base.ReferencedIfcIds())
				yield return includedid;
			if (ShapeAspectStyle.Data == DataEntry.Value) { var entryid = ShapeAspectStyle.Value; if (!entryid.IsNull) yield return ShapeAspectStyle.Value; }
		}

		// Add a copy of this entity to another database
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Ids go through the map so references point at their copies in the other database;
			// the panel measures and enums hold no ids and are passed as they are. GlobalId is
			// kept, and the constructor registers the copy in the other database.
			IfcId ifcid = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerhistory_1 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_2 = Name.IfcIdCopy(map);
			Entry<IfcId> description_3 = Description.IfcIdCopy(map);
			Entry<IfcId> shapeaspectstyle_8 = ShapeAspectStyle.IfcIdCopy(map);
			new IfcDoorPanelProperties(other, ifcid, GlobalId, ownerhistory_1, name_2, description_3, PanelDepth, PanelOperation, PanelWidth, PanelPosition, shapeaspectstyle_8);
		}

		// Check if both entities have the same data entries
		public override bool SameData(IIfcBase item)
		{
			// Requires the same guid and owner history, then defers to SameContent for the
			// remaining attributes.
			if (item != null && item is IfcDoorPanelProperties) { var at = (IfcDoorPanelProperties)item; if (GlobalId == at.GlobalId && OwnerHistory == at.OwnerHistory) return SameContent(at); }
			return false;
		}

		// Check if both entities have the same content
		public override bool SameContent(IIfcBase item)
		{
			// Compares the attribute entries with ==, leaving out guid and owner history, so two
			// entities with different guids can still count as the same content.
			if (item != null && item is IfcDoorPanelProperties) { var at = (IfcDoorPanelProperties)item; if (Name == at.Name && Description == at.Description && PanelDepth == at.PanelDepth && PanelOperation == at.PanelOperation && PanelWidth == at.PanelWidth && PanelPosition == at.PanelPosition && ShapeAspectStyle == at.ShapeAspectStyle) return true; }
			return false;
		}

		// Computes the hash from the constructor data
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> panelDepth_5, Entry<IfcDoorPanelOperationEnum> panelOperation_6, Entry<double> panelWidth_7, Entry<IfcDoorPanelPositionEnum> panelPosition_8, Entry<IfcId> shapeAspectStyle_9)
		{
			// Attributes are fed to the CRC in declaration order, so changing the order changes
			// every hash. Each enum adds its state byte, and it adds its value byte only when a
			// value is present, so a null enum adds just one byte.
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, panelDepth_5);
			crc.Add((byte)panelOperation_6.Data);
			if (panelOperation_6.Data == DataEntry.Value)
				crc.Add((byte)panelOperation_6.Value);
			ImportIO.Add(crc, panelWidth_7);
			crc.Add((byte)panelPosition_8.Data);
			if (panelPosition_8.Data == DataEntry.Value)
				crc.Add((byte)panelPosition_8.Value);
			ImportIO.Add(crc, shapeAspectStyle_9);
			return crc.Inverse;
		}

		/// <summary>
		/// This entity attaches to no other entity as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }

		// Computes the hash value used for deep comparison between entities
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// Unlike ComputeContentHash, the reference attributes are hashed through the database
			// by their target's content rather than their id numbers, so equal structures in
			// different databases hash alike.
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			// Add data entries from derived and base type
			crc.AddDeepHash((IfcDataStorage)Database, Name, addOns);
			crc.AddDeepHash((IfcDataStorage)Database, Description, addOns);
			ImportIO.Add(crc, PanelDepth);
			crc.Add((byte)PanelOperation.Data);
			if (PanelOperation.Data == DataEntry.Value)
				crc.Add((byte)PanelOperation.Value);
			ImportIO.Add(crc, PanelWidth);
			crc.Add((byte)PanelPosition.Data);
			if (PanelPosition.Data == DataEntry.Value)
				crc.Add((byte)PanelPosition.Value);
			crc.AddDeepHash((IfcDataStorage)Database, ShapeAspectStyle, addOns);
			// Looks up this entity's own add-on list, using null when there is none or no
			// dictionary, and mixes its set hash into the CRC.
			List<IfcId> thisaddons; var ft = addOns != null && addOns.TryGetValue(this.IfcId, out thisaddons) ? thisaddons : null; crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ft, addOns, true));
			return crc.Inverse;
		}

		// Deep check if this entity has the same values as a supplied entity
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// Cheap checks come first: null, then the exact type, and only then the
			// attribute-by-attribute comparison.
			if (item == null)
				return false;
			var other = item as IfcDoorPanelProperties;
			if (other == null)
				return false;
			// Test data entries from derived and base type
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns))
				return false;
			if (PanelDepth != other.PanelDepth)
				return false;
			if (PanelOperation != other.PanelOperation)
				return false;
			if (PanelWidth != other.PanelWidth)
				return false;
			if (PanelPosition != other.PanelPosition)
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ShapeAspectStyle, thisAddOns, (IfcDataStorage)other.Database, other.ShapeAspectStyle, itemAddOns))
				return false;

			List<IfcId> thisaddons;
			// Each side looks up its add-on list in its own dictionary under its own id, because
			// the two entities' ids can differ between databases.
			List<IfcId> ft = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out thisaddons) ? thisaddons : null;
			List<IfcId> itemaddons;
			List<IfcId> itft = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out itemaddons) ? itemaddons : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, ft, thisAddOns, other.Database, itft, itemAddOns, true);
		}
	};
};
