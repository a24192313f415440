using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// IfcEvaporator<br />
	/// An evaporator is that part of a refrigeration system in which heat is absorbed by the refrigerant from the material to be cooled.
	/// </summary>
	/// <remarks>
	/// <para class="MsoNormal">
	/// IfcEvaporatorComponent</para>
	/// <ul type="disc">
	///   <li class="MsoListParagraphCxSpFirst"><b>Occurrence Attributes</b> more Attributes
	///     than inherited already defined at <a href="lexical/IfcObjectDefinition.htm">IfcObjectDefinition</a>
	///     exist as Occurrence Attributes. They can be user defined by using Simple Property
	///     Sets. <br>
	///   </li>
	///   <li class="MsoListParagraphCxSpMiddle" style="mso-bidi-font-weight:bold;
	///     text-indent:-.25in;mso-text-indent-alt:0in"><b style="mso-bidi-font-weight:
	///     normal"><i style="mso-bidi-font-style:normal">PredefinedType</i></b>
	///     available values are: DIRECTEXPANSIONSHELLANDTUBE,
	///     FLOODEDSHELLANDTUBE, SHELLANDCOIL, TUBEINTUBE, BAREPIPE, FINNEDTUBE, USERDEFINED
	///     and NOTDEFINED. <span style="mso-spacerun:yes">??? </span><o:p></o:p></li>
	///   <li class="MsoListParagraphCxSpLast">Might have the optional <a href="lexical/IfcRelAssignsToControl.htm">IfcRelAssignsToControl</a>
	///     relationship and some associated actuators (<a href="lexical/IfcActuator.htm">IfcActuator</a>)
	///     deriving from Controller (see <a href="lexical/IfcController.htm">IfcController</a>) </li>
	/// </ul>
	/// </remarks>
	public sealed class IfcEvaporator : IfcEnergyConversionDevice
	{
		/// <summary>
		/// Only a Value state carries a meaningful enum; the hash and equality code checks the
		/// state first.
		/// </summary>
		public readonly Entry<IfcEvaporatorTypeEnum /* IfcEvaporatorTypeEnum */> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcEvaporator; }
		/// <summary>
		/// The public constructor computes the content hash from the arguments and then adds the
		/// record to the database. The private constructor below skips registration and is used by
		/// the parser.
		/// </summary>
		public IfcEvaporator(
			IfcDatabase database, IfcId id, QGuid globalId_1, 
			Entry<IfcId /* IfcOwnerHistory */> ownerHistory_2 /* optional */, 
			Entry<IfcId /* IfcLabel */> name_3 /* optional */, 
			Entry<IfcId /* IfcText */> description_4 /* optional */, 
			Entry<IfcId /* IfcLabel */> objectType_5 /* optional */, 
			Entry<IfcId /* IfcObjectPlacement */> objectPlacement_6 /* optional */, 
			Entry<IfcId /* IfcProductRepresentation */> representation_7 /* optional */, 
			Entry<IfcId /* IfcLabel */> tag_8 /* optional */, 
			Entry<IfcEvaporatorTypeEnum /* IfcEvaporatorTypeEnum */> predefinedType_9) : 
			this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, 
				ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			// Registration comes last so the database only ever sees a record with all fields set.
			AddToDatabase();
		}
		IfcEvaporator(
			IfcDatabase database, IfcId id, QGuid globalId_1, 
			Entry<IfcId /* IfcOwnerHistory */> ownerHistory_2 /* optional */, 
			Entry<IfcId /* IfcLabel */> name_3 /* optional */, 
			Entry<IfcId /* IfcText */> description_4 /* optional */, 
			Entry<IfcId /* IfcLabel */> objectType_5 /* optional */, 
			Entry<IfcId /* IfcObjectPlacement */> objectPlacement_6 /* optional */, 
			Entry<IfcId /* IfcProductRepresentation */> representation_7 /* optional */, 
			Entry<IfcId /* IfcLabel */> tag_8 /* optional */, 
			Entry<IfcEvaporatorTypeEnum /* IfcEvaporatorTypeEnum */> predefinedType_9,
			uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}
		/// <summary>
		/// Spawn<br />
		/// Method to spawn a new IfcEvaporator that is added to the database.
		/// </summary>
		/// <remarks>
		/// Method creates a new IfcEvaporator instance that is added to the database.
		/// Default values are given to all fields that are not passed as arguments by the method.
		/// A new and unique GlobalId is generated or given by method parameter.
		/// </remarks>
		/// <param name="db"> database </param>
		/// <param name="globalId_1"> GlobalId </param>
		/// <param name="ownerHistory_2"> optional OwnerHistory </param>
		/// <param name="name_3"> optional Name </param>
		/// <param name="description_4"> optional Description </param>
		/// <param name="objectType_5"> optional ObjectType </param>
		/// <param name="objectPlacement_6"> optional ObjectPlacement </param>
		/// <param name="representation_7"> optional Representation </param>
		/// <param name="tag_8"> optional Tag </param>
		/// <param name="predefinedType_9"> PredefinedType </param>
		/// <returns> a new IfcEvaporator database record</returns>
		public static IfcEvaporator Spawn(
			IfcDatabase db, QGuid globalId_1, 
			Entry<IfcId /* IfcOwnerHistory */> ownerHistory_2 /* optional */, 
			Entry<IfcId /* IfcLabel */> name_3 /* optional */, 
			Entry<IfcId /* IfcText */> description_4 /* optional */, 
			Entry<IfcId /* IfcLabel */> objectType_5 /* optional */, 
			Entry<IfcId /* IfcObjectPlacement */> objectPlacement_6 /* optional */, 
			Entry<IfcId /* IfcProductRepresentation */> representation_7 /* optional */, 
			Entry<IfcId /* IfcLabel */> tag_8 /* optional */, 
			Entry<IfcEvaporatorTypeEnum /* IfcEvaporatorTypeEnum */> predefinedType_9)
		{
			// A GlobalId already present in the database makes the spawn throw before a new id is
			// taken.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception($"IfcEvaporator.Spawn : database already contains guid {globalId_1.IfcGuid}");
			// The new id is the current maximum plus one, e.g. maximum 41 gives 42.
			return new IfcEvaporator(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}
		/// <summary>
		/// Entry 0 is the GlobalId, which arrives already parsed, so attributes start at index 1.
		/// Absent trailing fields count as "$". A parse failure is logged, the field is set to
		/// null, and success is cleared, but a record is still returned.
		/// </summary>
		public static (bool, IfcBase) TryEvaporatorFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string s;
			s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId /* IfcOwnerHistory */> ownerHistory_2 /* optional */)) { success = false; Messages.Handle(Messages.Type.ERROR, $"IfcEvaporator {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}"); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId /* IfcLabel */> name_3 /* optional */)) { success = false; Messages.Handle(Messages.Type.ERROR, $"IfcEvaporator {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}"); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId /* IfcText */> description_4 /* optional */)) { success = false; Messages.Handle(Messages.Type.ERROR, $"IfcEvaporator {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}"); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId /* IfcLabel */> objectType_5 /* optional */)) { success = false; Messages.Handle(Messages.Type.ERROR, $"IfcEvaporator {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}"); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId /* IfcObjectPlacement */> objectPlacement_6 /* optional */)) { success = false; Messages.Handle(Messages.Type.ERROR, $"IfcEvaporator {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}"); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId /* IfcProductRepresentation */> representation_7 /* optional */)) { success = false; Messages.Handle(Messages.Type.ERROR, $"IfcEvaporator {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}"); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId /* IfcLabel */> tag_8 /* optional */)) { success = false; Messages.Handle(Messages.Type.ERROR, $"IfcEvaporator {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}"); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcEvaporatorTypeEnum /* IfcEvaporatorTypeEnum */> predefinedType_9)) { success = false; Messages.Handle(Messages.Type.ERROR, $"IfcEvaporator {id.ToIfcString()} : Cannot parse Entry<Ifc4x3Add2.IfcEvaporatorTypeEnum> from {s}"); predefinedType_9 = new Entry<IfcEvaporatorTypeEnum>(DataEntry.Null, IfcEvaporatorTypeEnum.NULL); }
			return (success, new IfcEvaporator(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}
		public override string ToString()
		{
			// Field order must match the positions parsed in TryEvaporatorFromIfcString. Only
			// label and text fields use SelectToIfcString with the database.
			return
				$"{this.IfcId.ToIfcString()}= IFCEVAPORATOR({(global::ImportIO.ToIfcString(GlobalId))}," +
				$"{ImportIO.ToIfcString(OwnerHistory)}," +
				$"{ImportIO.SelectToIfcString(Name,Database)}," +
				$"{ImportIO.SelectToIfcString(Description,Database)}," +
				$"{ImportIO.SelectToIfcString(ObjectType,Database)}," +
				$"{ImportIO.ToIfcString(ObjectPlacement)}," +
				$"{ImportIO.ToIfcString(Representation)}," +
				$"{ImportIO.SelectToIfcString(Tag,Database)}," +
				$"{ImportIO.ToIfcString(PredefinedType)});";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
		/// <summary>
		/// References are remapped through map, while GlobalId and PredefinedType are kept
		/// unchanged. The public constructor registers the copy in the other database.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId idCopy = SharedExtensions.IfcIdCopy(this.IfcId, map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			new IfcEvaporator(other, idCopy, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
		}
		/// <summary>
		/// SameData adds the identity fields GlobalId and OwnerHistory on top of SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcEvaporator other)
			{
				if (GlobalId != other.GlobalId) return false;
				if (OwnerHistory != other.OwnerHistory) return false;
				return SameContent(other);
			}
			return false;
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcEvaporator other)
			{
				if (Name != other.Name) return false;
				if (Description != other.Description) return false;
				if (ObjectType != other.ObjectType) return false;
				if (ObjectPlacement != other.ObjectPlacement) return false;
				if (Representation != other.Representation) return false;
				if (Tag != other.Tag) return false;
				if (PredefinedType != other.PredefinedType) return false;
				return true;
			}
			return false;
		}
		/// <summary>
		/// GlobalId and OwnerHistory are left out, so records that are equal by SameContent hash
		/// alike.
		/// </summary>
		static uint ComputeContentHash(
			Entry<IfcId> name_3, 
			Entry<IfcId> description_4, 
			Entry<IfcId> objectType_5, 
			Entry<IfcId> objectPlacement_6, 
			Entry<IfcId> representation_7, 
			Entry<IfcId> tag_8, 
			Entry<IfcEvaporatorTypeEnum> predefinedType_9)
		{
			Crc32 crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(objectPlacement_6);
			crc.Add(representation_7);
			crc.Add(tag_8);
			// The state byte is added first and the value byte only for a Value state, so an unset
			// type hashes apart from every real enum value. Only the low 8 bits of the enum take
			// part.
			crc.Add((byte)predefinedType_9.Data);  switch (predefinedType_9.Data) { case DataEntry.Value: crc.Add((byte)predefinedType_9.Value); break; }
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Attribute references are hashed deeply, then the add-ons found under this record's id. A
		/// null map or a missing entry hashes as a null add-on list. The callAsAddOn argument is
		/// unused.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 result = new Crc32();
			result.AddDeepHash(Database, Name, addOns);
			result.AddDeepHash(Database, Description, addOns);
			result.AddDeepHash(Database, ObjectType, addOns);
			result.AddDeepHash(Database, ObjectPlacement, addOns);
			result.AddDeepHash(Database, Representation, addOns);
			result.AddDeepHash(Database, Tag, addOns);
			result.Add((byte)PredefinedType.Data); switch (PredefinedType.Data) { case DataEntry.Value: result.Add((byte)PredefinedType.Value); break; };
			List<IfcId> listAddOn = addOns != null && addOns.TryGetValue(this.IfcId, out listAddOn) ? listAddOn : null;
			result.Add(Database.DeepHashExpressSet(listAddOn, addOns, true));
			return result.Inverse;
		}
		/// <summary>
		/// This must stay in step with DeepHash: the same fields in the same sense, with the
		/// add-ons compared last as unordered sets.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcEvaporator other)) return false;
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
			if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
			if (PredefinedType != other.PredefinedType) return false;
			// A null map or a missing key gives a null add-on list for that side.
			List<IfcId> listAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out listAddOn) ? listAddOn : null;
			List<IfcId> itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out itemAddOn) ? itemAddOn : null;
			return Database.DeepEqualsExpressSet(listAddOn, thisAddOns, other.Database, itemAddOn, itemAddOns, true);
		}
	}
}
