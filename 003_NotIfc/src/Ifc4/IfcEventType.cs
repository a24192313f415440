/*
 * Defines the event type entity with its three fields beyond IfcTypeProcess. The public
 * constructor computes the content hash and registers the object in its database. The private
 * constructor takes a precomputed hash and leaves registration to the caller, which the deep-copy
 * probe relies on. Spawn allocates the next free id, and TryEventTypeFromIfcString rebuilds an
 * instance from positional text arguments. ToString writes the same positions back as an
 * IFCEVENTTYPE record.
 */
using System;
using System.Collections.Generic;
using Obtevia;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc;

namespace NotIfc.Ifc4
{


public sealed partial class IfcEventType : IfcTypeProcess
// ENTITY IfcEventType
{

	/// <summary>
	/// Each Entry pairs a Data tag with a value; the value only counts when Data is
	/// DataEntry.Value, as the hashing and reference code show.
	/// </summary>
	public readonly Entry<IfcEventTypeEnum> PredefinedType;
	public readonly Entry<IfcEventTriggerTypeEnum> EventTriggerType;
	/// <summary>
	/// A reference id, reported by ReferencedIfcIds only when set and not null.
	/// </summary>
	public readonly Entry<IfcId> UserDefinedEventTriggerType;
	public override IfcClassId ClassId() { return IfcClassId.IfcEventType; }



	/// <summary>
	/// The hash is computed from the same arguments before chaining. Every object made through this
	/// constructor is therefore registered, including parse results that failed.
	/// </summary>
	public IfcEventType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> processType_9, Entry<IfcEventTypeEnum> predefinedType_10, Entry<IfcEventTriggerTypeEnum> eventTriggerType_11, Entry<IfcId> userDefinedEventTriggerType_12) : this (database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, predefinedType_10, eventTriggerType_11, userDefinedEventTriggerType_12, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, predefinedType_10, eventTriggerType_11, userDefinedEventTriggerType_12)) { AddToDatabase(); }

	/// <summary>
	/// This constructor does not register the object, so a null database is acceptable; callers
	/// that want the object stored must call AddToDatabase themselves.
	/// </summary>
	private IfcEventType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> processType_9, Entry<IfcEventTypeEnum> predefinedType_10, Entry<IfcEventTriggerTypeEnum> eventTriggerType_11, Entry<IfcId> userDefinedEventTriggerType_12, uint contentHash) : base (database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, contentHash)
	{
		PredefinedType = predefinedType_10;
		EventTriggerType = eventTriggerType_11;
		UserDefinedEventTriggerType = userDefinedEventTriggerType_12;
	}



	/// <summary>
	/// Throws if the guid is already in db. Otherwise it assigns MaxIfcId() + 1, so a database
	/// whose highest id is 7 gets the new object at 8.
	/// </summary>
	public static IfcEventType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> processType_9, Entry<IfcEventTypeEnum> predefinedType_10, Entry<IfcEventTriggerTypeEnum> eventTriggerType_11, Entry<IfcId> userDefinedEventTriggerType_12)
	{
	//	Preconditions and invariants
		if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcEventType.Spawn : database already contains guid " + globalId_1.IfcGuid);
		return new IfcEventType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, predefinedType_10, eventTriggerType_11, userDefinedEventTriggerType_12);
	}



	/// <summary>
	/// The global id arrives separately as globalId_1, and data[0] is not read. Each remaining
	/// position is parsed on its own. A failure logs an error, clears ok and substitutes a Null
	/// entry, so the object is still built and registered and the caller decides from the flag.
	/// </summary>
	public static (bool, IfcBase) TryEventTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
	{
		string s;
		var ok = true;

		// Missing trailing positions are read as "$". For example, a list of 10 items leaves index
		// 10 and 11 to be parsed from "$".
		s = data.Count > 1 ? data[1] : "$";
		Entry<IfcId> ownerHistory_2; if (!ImportIO.TryFromIfcString(s, out ownerHistory_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcEventType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

		s = data.Count > 2 ? data[2] : "$";
		Entry<IfcId> name_3; if (!ImportIO.TryFromIfcString(s, out name_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcEventType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

		s = data.Count > 3 ? data[3] : "$";
		Entry<IfcId> description_4; if (!ImportIO.TryFromIfcString(s, out description_4)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcEventType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

		s = data.Count > 4 ? data[4] : "$";
		Entry<IfcId> applicableOccurrence_5; if (!ImportIO.TryFromIfcString(s, out applicableOccurrence_5)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcEventType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

		s = data.Count > 5 ? data[5] : "$";
		// The fallback for the property set list is an empty collection, not null.
		Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6; if (!ImportIO.TryFromIfcString(s, out hasPropertySets_6)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcEventType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

		s = data.Count > 6 ? data[6] : "$";
		Entry<IfcId> identification_7; if (!ImportIO.TryFromIfcString(s, out identification_7)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcEventType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); identification_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

		s = data.Count > 7 ? data[7] : "$";
		Entry<IfcId> longDescription_8; if (!ImportIO.TryFromIfcString(s, out longDescription_8)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcEventType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); longDescription_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

		s = data.Count > 8 ? data[8] : "$";
		Entry<IfcId> processType_9; if (!ImportIO.TryFromIfcString(s, out processType_9)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcEventType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); processType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

		s = data.Count > 9 ? data[9] : "$";
		// For the enum fallbacks, the Null tag is paired with each enum's NULL member.
		Entry<IfcEventTypeEnum> predefinedType_10; if (!ImportIO.TryFromIfcString(s, out predefinedType_10)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcEventType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcEventTypeEnum> from " + s); predefinedType_10 = new Entry<IfcEventTypeEnum>(DataEntry.Null, IfcEventTypeEnum.NULL); }

		s = data.Count > 10 ? data[10] : "$";
		Entry<IfcEventTriggerTypeEnum> eventTriggerType_11; if (!ImportIO.TryFromIfcString(s, out eventTriggerType_11)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcEventType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcEventTriggerTypeEnum> from " + s); eventTriggerType_11 = new Entry<IfcEventTriggerTypeEnum>(DataEntry.Null, IfcEventTriggerTypeEnum.NULL); }

		s = data.Count > 11 ? data[11] : "$";
		Entry<IfcId> userDefinedEventTriggerType_12; if (!ImportIO.TryFromIfcString(s, out userDefinedEventTriggerType_12)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcEventType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); userDefinedEventTriggerType_12 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		return (ok, new IfcEventType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, predefinedType_10, eventTriggerType_11, userDefinedEventTriggerType_12));
	}



	/// <summary>
	/// The output follows the same positional order the parser reads. Select-typed references are
	/// written through SelectToIfcString with Database, while OwnerHistory, the property set list
	/// and the enums are written without it.
	/// </summary>
	public override System.String ToString()
	{
		return ImportIO.ToIfcString(IfcId)
		+  "= IFCEVENTTYPE(" + global::ImportIO.ToIfcString(GlobalId)
		+ ","+ ImportIO.ToIfcString(OwnerHistory)
		+ ","+ ImportIO.SelectToIfcString(Name, Database)
		+ ","+ ImportIO.SelectToIfcString(Description, Database)
		+ ","+ ImportIO.SelectToIfcString(ApplicableOccurrence, Database)
		+ ","+ ImportIO.ToIfcString(HasPropertySets)
		+ ","+ ImportIO.SelectToIfcString(Identification, Database)
		+ ","+ ImportIO.SelectToIfcString(LongDescription, Database)
		+ ","+ ImportIO.SelectToIfcString(ProcessType, Database)
		+ ","+ ImportIO.ToIfcString(PredefinedType)
		+ ","+ ImportIO.ToIfcString(EventTriggerType)
		+ ","+ ImportIO.SelectToIfcString(UserDefinedEventTriggerType, Database)
		+ ");";
	}




}
} // namespace Ifc4
