/*
 * Models a structural load case held in an IfcDatabase: the load group attributes plus an optional
 * list of self-weight coefficients. Objects are created in three ways. Spawn makes a new object
 * with a fresh id, TryStructuralLoadCaseFromIfcString builds one from a record's attribute
 * strings, and AddCopyTo clones one into another database. All three go through the public
 * constructor, which hashes the content attributes and then registers the object. ToString writes
 * the attributes in the order the parser reads them. SameData, SameContent, DeepHash and
 * DeepEquals compare objects at increasing depth, and only SameData looks at GlobalId and
 * OwnerHistory.
 */
namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcStructuralLoadCase : IfcStructuralLoadGroup
	{
		/// <summary>
		/// On a failed parse this holds a Null entry with an empty collection, not a null
		/// reference. Equality checks use ImportExtensions.ContentEquals for it rather than the !=
		/// used for the scalar attributes.
		/// </summary>
		public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> SelfWeightCoefficients;//IfcReal;optional
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcStructuralLoadCase;
		}
		/// <summary>
		/// The content hash is computed in the chaining call, so it is ready before the base
		/// constructor runs. The hash leaves out globalId_1 and ownerHistory_2. AddToDatabase runs
		/// only after both chained constructors have assigned every field, including
		/// SelfWeightCoefficients.
		/// </summary>
		public IfcStructuralLoadCase(IfcDatabase database, IfcId id,
			Obtevia.QGuid globalId_1,//IfcGloballyUniqueId;
			Entry<IfcId> ownerHistory_2,//IfcOwnerHistory;optional
			Entry<IfcId> name_3,//IfcLabel;optional
			Entry<IfcId> description_4,//IfcText;optional
			Entry<IfcId> objectType_5,//IfcLabel;optional
			Entry<IfcLoadGroupTypeEnum> predefinedType_6,//IfcLoadGroupTypeEnum;optional
			Entry<IfcActionTypeEnum> actionType_7,//IfcActionTypeEnum;
			Entry<IfcActionSourceTypeEnum> actionSource_8,//IfcActionSourceTypeEnum;
			Entry<double> coefficient_9,//IfcRatioMeasure;optional
			Entry<IfcId> purpose_10,//IfcLabel;optional
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> selfWeightCoefficients_11//IfcReal;optional
			) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, actionType_7, actionSource_8, coefficient_9, purpose_10, selfWeightCoefficients_11, ComputeContentHash(name_3, description_4, objectType_5, predefinedType_6, actionType_7, actionSource_8, coefficient_9, purpose_10, selfWeightCoefficients_11))
		{ AddToDatabase(); }
		/// <summary>
		/// Assigns fields from a precomputed hash and does not register the object. In this class
		/// only the public constructor reaches it.
		/// </summary>
		private IfcStructuralLoadCase(IfcDatabase database, IfcId id,
			Obtevia.QGuid globalId_1,//IfcGloballyUniqueId;
			Entry<IfcId> ownerHistory_2,//IfcOwnerHistory;optional
			Entry<IfcId> name_3,//IfcLabel;optional
			Entry<IfcId> description_4,//IfcText;optional
			Entry<IfcId> objectType_5,//IfcLabel;optional
			Entry<IfcLoadGroupTypeEnum> predefinedType_6,//IfcLoadGroupTypeEnum;optional
			Entry<IfcActionTypeEnum> actionType_7,//IfcActionTypeEnum;
			Entry<IfcActionSourceTypeEnum> actionSource_8,//IfcActionSourceTypeEnum;
			Entry<double> coefficient_9,//IfcRatioMeasure;optional
			Entry<IfcId> purpose_10,//IfcLabel;optional
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> selfWeightCoefficients_11,//IfcReal;optional
			uint contentHash) : //is constructor for IfcStructuralLoadCase
			base(database, id,
				globalId_1,//IfcGloballyUniqueId
				ownerHistory_2,//IfcOwnerHistory
				name_3,//IfcLabel
				description_4,//IfcText
				objectType_5,//IfcLabel
				predefinedType_6,//IfcLoadGroupTypeEnum
				actionType_7,//IfcActionTypeEnum
				actionSource_8,//IfcActionSourceTypeEnum
				coefficient_9,//IfcRatioMeasure
				purpose_10,//IfcLabel
				contentHash)
		{
			SelfWeightCoefficients = selfWeightCoefficients_11;
		}
		/// <summary>
		/// Content-equal load cases are not merged here: each call that passes the guid check
		/// yields a new registered object. Registration happens inside the public constructor.
		/// </summary>
		public static IfcStructuralLoadCase Spawn(IfcDatabase db,
			Obtevia.QGuid globalId_1,//IfcGloballyUniqueId;
			Entry<IfcId> ownerHistory_2,//IfcOwnerHistory;optional
			Entry<IfcId> name_3,//IfcLabel;optional
			Entry<IfcId> description_4,//IfcText;optional
			Entry<IfcId> objectType_5,//IfcLabel;optional
			Entry<IfcLoadGroupTypeEnum> predefinedType_6,//IfcLoadGroupTypeEnum;optional
			Entry<IfcActionTypeEnum> actionType_7,//IfcActionTypeEnum;
			Entry<IfcActionSourceTypeEnum> actionSource_8,//IfcActionSourceTypeEnum;
			Entry<double> coefficient_9,//IfcRatioMeasure;optional
			Entry<IfcId> purpose_10,//IfcLabel;optional
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> selfWeightCoefficients_11)//IfcReal;optional
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new System.Exception("IfcStructuralLoadCase.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			// The guid check above runs first, so a duplicate throws before an id is taken or
			// anything is registered. The new id is one past the current maximum; for example,
			// with a highest id of 41 the load case gets 42.
			return new IfcStructuralLoadCase(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, actionType_7, actionSource_8, coefficient_9, purpose_10, selfWeightCoefficients_11);
		}
		/// <summary>
		/// The caller has already turned data[0] into globalId_1, so the remaining attributes are
		/// read from data[1] onward. An index past the end of data is read as "$", the STEP unset
		/// marker; a list of 8 strings therefore leaves Coefficient, Purpose and
		/// SelfWeightCoefficients to parse from "$". Each failed attribute logs an error, clears
		/// success and falls back to a Null entry, so an object is still built and registered even
		/// when Success is false.
		/// </summary>
		public static (bool Success, IfcBase Value) TryStructuralLoadCaseFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
		{
			bool success = true;
			Entry<IfcId> ownerHistory_2;//_2=data[1] IfcOwnerHistory;optional
			{string parse;
			parse = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(parse, out ownerHistory_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parse); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }}
			Entry<IfcId> name_3;//_3=data[2] IfcLabel;optional
			{string parse;
			parse = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(parse, out name_3)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parse); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }}
			Entry<IfcId> description_4;//_4=data[3] IfcText;optional
			{string parse;
			parse = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(parse, out description_4)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parse); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }}
			Entry<IfcId> objectType_5;//_5=data[4] IfcLabel;optional
			{string parse;
			parse = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(parse, out objectType_5)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parse); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }}
			Entry<IfcLoadGroupTypeEnum> predefinedType_6;//_6=data[5] IfcLoadGroupTypeEnum;optional
			{string parse;
			parse = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(parse, out predefinedType_6)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcLoadGroupTypeEnum> from " + parse); predefinedType_6 = new Entry<IfcLoadGroupTypeEnum>(DataEntry.Null, IfcLoadGroupTypeEnum.NULL); }}
			Entry<IfcActionTypeEnum> actionType_7;//_7=data[6] IfcActionTypeEnum;
			{string parse;
			parse = 6 < data.Count ? data[6] : "$";
			// ActionType and ActionSource are not marked optional, yet on a parse failure they
			// fall back to a Null entry with the NULL member, the same way the optional attributes
			// do.
			if (!ImportIO.TryFromIfcString(parse, out actionType_7)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcActionTypeEnum> from " + parse); actionType_7 = new Entry<IfcActionTypeEnum>(DataEntry.Null, IfcActionTypeEnum.NULL); }}
			Entry<IfcActionSourceTypeEnum> actionSource_8;//_8=data[7] IfcActionSourceTypeEnum;
			{string parse;
			parse = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(parse, out actionSource_8)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcActionSourceTypeEnum> from " + parse); actionSource_8 = new Entry<IfcActionSourceTypeEnum>(DataEntry.Null, IfcActionSourceTypeEnum.NULL); }}
			Entry<double> coefficient_9;//_9=data[8] IfcRatioMeasure;optional
			{string parse;
			parse = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(parse, out coefficient_9)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + parse); coefficient_9 = new Entry<double>(DataEntry.Null, 0); }}
			Entry<IfcId> purpose_10;//_10=data[9] IfcLabel;optional
			{string parse;
			parse = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(parse, out purpose_10)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parse); purpose_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }}
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> selfWeightCoefficients_11;//_11=data[10] IfcReal;optional
			{string parse;
			parse = 10 < data.Count ? data[10] : "$";
			// The fallback for this attribute is the shared empty collection from ImportIO, so the
			// stored Entry never carries a null list from this path.
			if (!ImportIO.TryFromIfcString(parse, out selfWeightCoefficients_11)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + parse); selfWeightCoefficients_11 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection); }}
			// The public constructor computes the hash and calls AddToDatabase, so a parsed record
			// is registered under the id the caller supplied.
			return (success, new IfcStructuralLoadCase(database, id,
				globalId_1,//_1  IfcGloballyUniqueId {0}
				ownerHistory_2,//_2 IfcOwnerHistory
				name_3,//_3 IfcLabel
				description_4,//_4 IfcText
				objectType_5,//_5 IfcLabel
				predefinedType_6,//_6 IfcLoadGroupTypeEnum
				actionType_7,//_7 IfcActionTypeEnum
				actionSource_8,//_8 IfcActionSourceTypeEnum
				coefficient_9,//_9 IfcRatioMeasure
				purpose_10,//_10 IfcLabel
				selfWeightCoefficients_11));//_11 IfcReal
		}
		/// <summary>
		/// The label attributes are stored as Entry&lt;IfcId&gt; and written through
		/// SelectToIfcString together with Database, while enums, Coefficient and the coefficient
		/// list are written from their values. The comma order matches the data indices the parser
		/// reads.
		/// </summary>
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALLOADCASE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + "," + ImportIO.ToIfcString(ActionType) + "," + ImportIO.ToIfcString(ActionSource) + "," + ImportIO.ToIfcString(Coefficient) + "," + ImportIO.SelectToIfcString(Purpose, Database) + "," + ImportIO.ToIfcString(SelfWeightCoefficients) + ");"; }
		/// <summary>
		/// Yields only the base class ids, because this class's own extra attribute is a list of
		/// doubles and holds no ids.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var refId in base.ReferencedIfcIds()) yield return refId;
		}
		/// <summary>
		/// Every IfcId-valued attribute and the object's own id are translated through map.
		/// GlobalId, the enums, Coefficient and SelfWeightCoefficients hold no ids and are passed
		/// unchanged, so the copy keeps the same GlobalId. The public constructor registers the
		/// copy in other.
		/// </summary>
		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
			IfcId thisIdCopy = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);//IfcOwnerHistory
			Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);//IfcLabel
			Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);//IfcText
			Entry<IfcId> objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);//IfcLabel
			Entry<IfcId> purpose_10 = ImportExtensions.IfcIdCopy(Purpose, map);//IfcLabel
			IfcStructuralLoadCase x = new IfcStructuralLoadCase(other, thisIdCopy,
				GlobalId,//IfcGloballyUniqueId
				ownerHistory_2,//IfcOwnerHistory
				name_3,//IfcLabel
				description_4,//IfcText
				objectType_5,//IfcLabel
				PredefinedType,//IfcLoadGroupTypeEnum
				ActionType,//IfcActionTypeEnum
				ActionSource,//IfcActionSourceTypeEnum
				Coefficient,//IfcRatioMeasure
				purpose_10,//IfcLabel
				SelfWeightCoefficients);//IfcReal
		}
		/// <summary>
		/// Adds the identity attributes, GlobalId and OwnerHistory, to the content check. It
		/// returns false on null or on an object of another class.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) { return false; }
			var o = item as IfcStructuralLoadCase;
			if (o == null) { return false; }
			if (GlobalId != o.GlobalId) { return false; }
			if (OwnerHistory != o.OwnerHistory) { return false; }
			return SameContent(o);
		}
		/// <summary>
		/// Checks the same nine attributes that ComputeContentHash hashes, in the same order, and
		/// leaves out GlobalId and OwnerHistory. Two load cases that differ only in guid or owner
		/// history are therefore content-equal.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) { return false; }
			var o = item as IfcStructuralLoadCase;
			if (o == null) { return false; }
			if (Name != o.Name) { return false; }
			if (Description != o.Description) { return false; }
			if (ObjectType != o.ObjectType) { return false; }
			if (PredefinedType != o.PredefinedType) { return false; }
			if (ActionType != o.ActionType) { return false; }
			if (ActionSource != o.ActionSource) { return false; }
			if (Coefficient != o.Coefficient) { return false; }
			if (Purpose != o.Purpose) { return false; }
			if (!ImportExtensions.ContentEquals(SelfWeightCoefficients, o.SelfWeightCoefficients)) { return false; }
			return true;
		}
		/// <summary>
		/// Label attributes are hashed by their stored ids. Each enum adds its state byte, and adds
		/// its value byte only when the state is Value. A Null entry therefore adds one byte and a
		/// Value entry adds two, and whatever member a Null entry carries does not affect the hash.
		/// </summary>
		static uint ComputeContentHash(
			Entry<IfcId> name_3,//IfcLabel;optional
			Entry<IfcId> description_4,//IfcText;optional
			Entry<IfcId> objectType_5,//IfcLabel;optional
			Entry<IfcLoadGroupTypeEnum> predefinedType_6,//IfcLoadGroupTypeEnum;optional
			Entry<IfcActionTypeEnum> actionType_7,//IfcActionTypeEnum;
			Entry<IfcActionSourceTypeEnum> actionSource_8,//IfcActionSourceTypeEnum;
			Entry<double> coefficient_9,//IfcRatioMeasure;optional
			Entry<IfcId> purpose_10,//IfcLabel;optional
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> selfWeightCoefficients_11)//IfcReal;optional
		{
			Obtevia.Crc32 crc32 = new Obtevia.Crc32();
			ImportIO.Add(crc32, name_3);//3 IfcLabel
			ImportIO.Add(crc32, description_4);//4 IfcText
			ImportIO.Add(crc32, objectType_5);//5 IfcLabel
			crc32.Add((byte)predefinedType_6.Data);
			if (predefinedType_6.Data == DataEntry.Value) crc32.Add((byte)predefinedType_6.Value);
			crc32.Add((byte)actionType_7.Data);
			if (actionType_7.Data == DataEntry.Value) crc32.Add((byte)actionType_7.Value);
			crc32.Add((byte)actionSource_8.Data);
			if (actionSource_8.Data == DataEntry.Value) crc32.Add((byte)actionSource_8.Value);
			ImportIO.Add(crc32, coefficient_9);//9 IfcRatioMeasure
			ImportIO.Add(crc32, purpose_10);//10 IfcLabel
			ImportExtensions.Add(crc32, selfWeightCoefficients_11);//11 IfcReal
			return crc32.Inverse;
		}
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Id-valued attributes go through ImportDeepComparison.AddDeepHash with Database and the
		/// addOns map, rather than being hashed by raw id as in ComputeContentHash. Enums,
		/// Coefficient and SelfWeightCoefficients are hashed as in the content hash. The add-on set
		/// is folded in last.
		/// </summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			crc.Add((byte)ActionType.Data);
			if (ActionType.Data == DataEntry.Value) crc.Add((byte)ActionType.Value);
			crc.Add((byte)ActionSource.Data);
			if (ActionSource.Data == DataEntry.Value) crc.Add((byte)ActionSource.Value);
			ImportIO.Add(crc, Coefficient);
			ImportDeepComparison.AddDeepHash(crc, Database, Purpose, addOns);
			ImportExtensions.Add(crc, SelfWeightCoefficients);
			// The add-on list is looked up under this object's own IfcId. It is null when addOns
			// is null or has no entry for that id, and that null is passed on to
			// DeepHashExpressSet.
			var selfAddOns = addOns != null && addOns.TryGetValue(IfcId, out System.Collections.Generic.List<IfcId> foundAddOns) ? foundAddOns : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, selfAddOns, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Checks the attributes in the same order and with the same split as DeepHash: label
		/// attributes deeply through each side's own Database and add-on map, the rest directly. It
		/// returns false at the first mismatch, and the add-on sets are compared only after every
		/// attribute matches.
		/// </summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) { return false; }
			var x = item as IfcStructuralLoadCase;
			if (x == null) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns)) { return false; }
			if (PredefinedType != x.PredefinedType) { return false; }
			if (ActionType != x.ActionType) { return false; }
			if (ActionSource != x.ActionSource) { return false; }
			if (Coefficient != x.Coefficient) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Purpose, thisAddOns, x.Database, x.Purpose, itemAddOns)) { return false; }
			if (!ImportExtensions.ContentEquals(SelfWeightCoefficients, x.SelfWeightCoefficients)) { return false; }
			var theseAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out System.Collections.Generic.List<IfcId> foundThese) ? foundThese : null;
			// Each side's add-ons are looked up in its own map under its own IfcId, so the two
			// objects may have different ids and live in different databases.
			var theirAddOns = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out System.Collections.Generic.List<IfcId> foundTheirs) ? foundTheirs : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, theseAddOns, thisAddOns, x.Database, theirAddOns, itemAddOns, true);
		}
	}
}
