/*
 * Holds one schedule time control record: references to start, finish and status-time values,
 * durations and floats stored as doubles, a criticality flag and a completion value, all held in a
 * database shared with other entities. A record is made in one of three ways: Spawn gives it a
 * fresh id, the parser rebuilds it from a list of attribute strings, or AddCopyTo copies it into
 * another database. All three go through the public constructor, which hashes the content fields
 * and then registers the object with its database. ToString writes the attributes back out in the
 * same order the parser reads them. Two checks compare records: SameData and SameContent compare
 * fields directly, while DeepHash and DeepEquals follow references through the database and also
 * fold in the add-on lists keyed by id.
 */
using System.Linq;
using NotIfc;
using static ImportIO;
using static NotIfc.SharedExtensions;
using static NotIfc.ImportExtensions;
using static NotIfc.SharedDeepComparison;
using static NotIfc.ImportDeepComparison;

// This code was automatically generated

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Immutable after construction: every attribute is a readonly Entry, so changing a value means
	/// building a new object. Each Entry carries a Data flag alongside its Value; code here reads
	/// Value only when Data equals DataEntry.Value.
	/// </summary>
	public sealed class IfcScheduleTimeControl : IfcControl
	{
		/// <summary>
		/// The eight start and finish attributes, like StatusTime further down, hold ids of other
		/// entities rather than inline values. They are the only fields this class adds to
		/// ReferencedIfcIds and the only ones it remaps in AddCopyTo.
		/// </summary>
		public readonly Entry<IfcId> ActualStart;
		public readonly Entry<IfcId> EarlyStart;
		public readonly Entry<IfcId> LateStart;
		public readonly Entry<IfcId> ScheduleStart;
		public readonly Entry<IfcId> ActualFinish;
		public readonly Entry<IfcId> EarlyFinish;
		public readonly Entry<IfcId> LateFinish;
		public readonly Entry<IfcId> ScheduleFinish;
		/// <summary>
		/// Scalar attributes are copied as they are by AddCopyTo and compared directly in
		/// DeepEquals, without any lookup through the database.
		/// </summary>
		public readonly Entry<double> ScheduleDuration;
		public readonly Entry<double> ActualDuration;
		public readonly Entry<double> RemainingTime;
		public readonly Entry<double> FreeFloat;
		public readonly Entry<double> TotalFloat;
		/// <summary>
		/// Defaults to false with a Null flag when the parser cannot read it.
		/// </summary>
		public readonly Entry<bool> IsCritical;
		/// <summary>
		/// Parsed as a SELECT against the database, like the start and finish references.
		/// </summary>
		public readonly Entry<IfcId> StatusTime;
		public readonly Entry<double> StartFloat;
		public readonly Entry<double> FinishFloat;
		public readonly Entry<double> Completion;

		/// <summary>
		/// Returns the fixed class tag for this type, so callers such as GetAllEntitiesOfType can
		/// pick out these records without type tests.
		/// </summary>
		public override IfcClassId ClassId() { return IfcClassId.IfcScheduleTimeControl; }
		
		// Constructor
		public IfcScheduleTimeControl(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> actualStart_6, Entry<IfcId> earlyStart_7, Entry<IfcId> lateStart_8, Entry<IfcId> scheduleStart_9, Entry<IfcId> actualFinish_10, Entry<IfcId> earlyFinish_11, Entry<IfcId> lateFinish_12, Entry<IfcId> scheduleFinish_13, Entry<double> scheduleDuration_14, Entry<double> actualDuration_15, Entry<double> remainingTime_16, Entry<double> freeFloat_17, Entry<double> totalFloat_18, Entry<bool> isCritical_19, Entry<IfcId> statusTime_20, Entry<double> startFloat_21, Entry<double> finishFloat_22, Entry<double> completion_23)
			: this( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, actualStart_6, earlyStart_7, lateStart_8, scheduleStart_9, actualFinish_10, earlyFinish_11, lateFinish_12, scheduleFinish_13, scheduleDuration_14, actualDuration_15, remainingTime_16, freeFloat_17, totalFloat_18, isCritical_19, statusTime_20, startFloat_21, finishFloat_22, completion_23, ComputeContentHash( name_3, description_4, objectType_5, actualStart_6, earlyStart_7, lateStart_8, scheduleStart_9, actualFinish_10, earlyFinish_11, lateFinish_12, scheduleFinish_13, scheduleDuration_14, actualDuration_15, remainingTime_16, freeFloat_17, totalFloat_18, isCritical_19, statusTime_20, startFloat_21, finishFloat_22, completion_23 ) )
		{
			// Runs only after the private constructor has set every field. Registration therefore
			// sees a complete object with its content hash already stored in the base.
			AddToDatabase();
		}
		
		/// <summary>
		/// Receives the precomputed hash. Name, Description, ObjectType, GlobalId and OwnerHistory
		/// go to the base class, and only this type's own attributes are assigned here.
		/// </summary>
		private IfcScheduleTimeControl(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> actualStart_6, Entry<IfcId> earlyStart_7, Entry<IfcId> lateStart_8, Entry<IfcId> scheduleStart_9, Entry<IfcId> actualFinish_10, Entry<IfcId> earlyFinish_11, Entry<IfcId> lateFinish_12, Entry<IfcId> scheduleFinish_13, Entry<double> scheduleDuration_14, Entry<double> actualDuration_15, Entry<double> remainingTime_16, Entry<double> freeFloat_17, Entry<double> totalFloat_18, Entry<bool> isCritical_19, Entry<IfcId> statusTime_20, Entry<double> startFloat_21, Entry<double> finishFloat_22, Entry<double> completion_23, uint contentHash)
			: base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash )
		{
			// Argument order must match the public constructor and every call site exactly. Many
			// parameters share the type Entry<IfcId> or Entry<double>, so a swapped argument still
			// compiles and silently puts a value in the wrong field.
			ActualStart = actualStart_6;
			EarlyStart = earlyStart_7;
			LateStart = lateStart_8;
			ScheduleStart = scheduleStart_9;
			ActualFinish = actualFinish_10;
			EarlyFinish = earlyFinish_11;
			LateFinish = lateFinish_12;
			ScheduleFinish = scheduleFinish_13;
			ScheduleDuration = scheduleDuration_14;
			ActualDuration = actualDuration_15;
			RemainingTime = remainingTime_16;
			FreeFloat = freeFloat_17;
			TotalFloat = totalFloat_18;
			IsCritical = isCritical_19;
			StatusTime = statusTime_20;
			StartFloat = startFloat_21;
			FinishFloat = finishFloat_22;
			Completion = completion_23;
		}

		// Spawn function
		public static IfcScheduleTimeControl Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> actualStart_6, Entry<IfcId> earlyStart_7, Entry<IfcId> lateStart_8, Entry<IfcId> scheduleStart_9, Entry<IfcId> actualFinish_10, Entry<IfcId> earlyFinish_11, Entry<IfcId> lateFinish_12, Entry<IfcId> scheduleFinish_13, Entry<double> scheduleDuration_14, Entry<double> actualDuration_15, Entry<double> remainingTime_16, Entry<double> freeFloat_17, Entry<double> totalFloat_18, Entry<bool> isCritical_19, Entry<IfcId> statusTime_20, Entry<double> startFloat_21, Entry<double> finishFloat_22, Entry<double> completion_23)
		{
			// GlobalIds must be unique within a database, so a GUID already mapped to an id makes
			// Spawn throw instead of creating a second record.
			if( db.GetIfcIdForGuid( globalId_1 ) != null ) throw new System.Exception( "IfcScheduleTimeControl.Spawn : database already contains guid " + globalId_1.IfcGuid );
			// The new id is one more than the current maximum. For example, if the largest id is
			// 41, the record gets 42. Two spawns in a row each read the maximum again, because the
			// constructor registers the first record before the second call.
			return new IfcScheduleTimeControl( db, new IfcId( db.MaxIfcId()+1 ), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, actualStart_6, earlyStart_7, lateStart_8, scheduleStart_9, actualFinish_10, earlyFinish_11, lateFinish_12, scheduleFinish_13, scheduleDuration_14, actualDuration_15, remainingTime_16, freeFloat_17, totalFloat_18, isCritical_19, statusTime_20, startFloat_21, finishFloat_22, completion_23);
		}
		
		// Parsing function
		public static (bool, IfcBase) TryScheduleTimeControlFromIfcString( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data )
		{
			// Parsing does not stop at the first bad attribute. Each failure logs an error, clears
			// this flag and substitutes a Null entry, so the object is still built and registered,
			// and the caller reads success to learn whether any attribute failed.
			bool success = true;
			string s;
			// Index 0 is not read here because the GlobalId arrives separately. A list shorter
			// than the attribute count is padded with "$". For example, with data.Count of 5,
			// index 5 and every later index are read as "$".
			s = data.Count>1 ? data[1] : "$";
			// A parse failure for OwnerHistory falls back to a Null entry holding IfcId.Null.
			// Reference fields downstream then skip it, because ReferencedIfcIds and the id checks
			// both test the Data flag first.
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> ownerHistory_2 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcScheduleTimeControl {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}" ); ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			s = data.Count>2 ? data[2] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> name_3 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcScheduleTimeControl {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}" ); name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			s = data.Count>3 ? data[3] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> description_4 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcScheduleTimeControl {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}" ); description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			s = data.Count>4 ? data[4] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> objectType_5 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcScheduleTimeControl {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}" ); objectType_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			s = data.Count>5 ? data[5] : "$";
			// The start, finish and StatusTime attributes are parsed as SELECT values and take the
			// database as an extra argument, unlike the plain reference attributes above.
			if( !ImportIO.TrySelectFromIfcString( s, database, out Entry<IfcId> actualStart_6 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcScheduleTimeControl {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {s}" ); actualStart_6 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			s = data.Count>6 ? data[6] : "$";
			if( !ImportIO.TrySelectFromIfcString( s, database, out Entry<IfcId> earlyStart_7 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcScheduleTimeControl {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {s}" ); earlyStart_7 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			s = data.Count>7 ? data[7] : "$";
			if( !ImportIO.TrySelectFromIfcString( s, database, out Entry<IfcId> lateStart_8 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcScheduleTimeControl {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {s}" ); lateStart_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			s = data.Count>8 ? data[8] : "$";
			if( !ImportIO.TrySelectFromIfcString( s, database, out Entry<IfcId> scheduleStart_9 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcScheduleTimeControl {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {s}" ); scheduleStart_9 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			s = data.Count>9 ? data[9] : "$";
			if( !ImportIO.TrySelectFromIfcString( s, database, out Entry<IfcId> actualFinish_10 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcScheduleTimeControl {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {s}" ); actualFinish_10 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			s = data.Count>10 ? data[10] : "$";
			if( !ImportIO.TrySelectFromIfcString( s, database, out Entry<IfcId> earlyFinish_11 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcScheduleTimeControl {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {s}" ); earlyFinish_11 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			s = data.Count>11 ? data[11] : "$";
			if( !ImportIO.TrySelectFromIfcString( s, database, out Entry<IfcId> lateFinish_12 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcScheduleTimeControl {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {s}" ); lateFinish_12 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			s = data.Count>12 ? data[12] : "$";
			if( !ImportIO.TrySelectFromIfcString( s, database, out Entry<IfcId> scheduleFinish_13 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcScheduleTimeControl {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {s}" ); scheduleFinish_13 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			s = data.Count>13 ? data[13] : "$";
			// Numeric attributes that fail to parse become a Null entry with 0.0. The Null flag is
			// what tells this default apart from a real zero in the file.
			if( !ImportIO.TryFromIfcString( s, out Entry<double> scheduleDuration_14 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcScheduleTimeControl {id.ToIfcString()} : Cannot parse Entry<double> from {s}" ); scheduleDuration_14 = new Entry<double>( DataEntry.Null, 0.0 ); }
			s = data.Count>14 ? data[14] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<double> actualDuration_15 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcScheduleTimeControl {id.ToIfcString()} : Cannot parse Entry<double> from {s}" ); actualDuration_15 = new Entry<double>( DataEntry.Null, 0.0 ); }
			s = data.Count>15 ? data[15] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<double> remainingTime_16 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcScheduleTimeControl {id.ToIfcString()} : Cannot parse Entry<double> from {s}" ); remainingTime_16 = new Entry<double>( DataEntry.Null, 0.0 ); }
			s = data.Count>16 ? data[16] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<double> freeFloat_17 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcScheduleTimeControl {id.ToIfcString()} : Cannot parse Entry<double> from {s}" ); freeFloat_17 = new Entry<double>( DataEntry.Null, 0.0 ); }
			s = data.Count>17 ? data[17] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<double> totalFloat_18 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcScheduleTimeControl {id.ToIfcString()} : Cannot parse Entry<double> from {s}" ); totalFloat_18 = new Entry<double>( DataEntry.Null, 0.0 ); }
			s = data.Count>18 ? data[18] : "$";
			// The boolean is read by the same TryFromIfcString overload pattern, and failure
			// yields a Null entry holding false.
			if( !ImportIO.TryFromIfcString( s, out Entry<bool> isCritical_19 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcScheduleTimeControl {id.ToIfcString()} : Cannot parse Entry<bool> from {s}" ); isCritical_19 = new Entry<bool>( DataEntry.Null, false ); }
			s = data.Count>19 ? data[19] : "$";
			// StatusTime sits at index 19, between the bool and the last three doubles. The index
			// order here must stay in step with the field order in ToString.
			if( !ImportIO.TrySelectFromIfcString( s, database, out Entry<IfcId> statusTime_20 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcScheduleTimeControl {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {s}" ); statusTime_20 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			s = data.Count>20 ? data[20] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<double> startFloat_21 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcScheduleTimeControl {id.ToIfcString()} : Cannot parse Entry<double> from {s}" ); startFloat_21 = new Entry<double>( DataEntry.Null, 0.0 ); }
			s = data.Count>21 ? data[21] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<double> finishFloat_22 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcScheduleTimeControl {id.ToIfcString()} : Cannot parse Entry<double> from {s}" ); finishFloat_22 = new Entry<double>( DataEntry.Null, 0.0 ); }
			s = data.Count>22 ? data[22] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<double> completion_23 ) ) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, $"IfcScheduleTimeControl {id.ToIfcString()} : Cannot parse Entry<double> from {s}" ); completion_23 = new Entry<double>( DataEntry.Null, 0.0 ); }
			// The public constructor is used, so even a partly failed parse computes the content
			// hash and adds the record to the database before returning.
			return (success, new IfcScheduleTimeControl( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, actualStart_6, earlyStart_7, lateStart_8, scheduleStart_9, actualFinish_10, earlyFinish_11, lateFinish_12, scheduleFinish_13, scheduleDuration_14, actualDuration_15, remainingTime_16, freeFloat_17, totalFloat_18, isCritical_19, statusTime_20, startFloat_21, finishFloat_22, completion_23));
		}

		/// <summary>
		/// Writes one line of the form "#id= IFCSCHEDULETIMECONTROL(...);" with attributes in the
		/// parser's index order. Reading this line back should give the same field values, so any
		/// change to attribute order must be made here and in the parser together.
		/// </summary>
		public override string ToString() { return $"{IfcId.ToIfcString()}= IFCSCHEDULETIMECONTROL({(global::ImportIO.ToIfcString( GlobalId ))},{ImportIO.ToIfcString( OwnerHistory )},{ImportIO.SelectToIfcString( Name, Database )},{ImportIO.SelectToIfcString( Description, Database )},{ImportIO.SelectToIfcString( ObjectType, Database )},{ImportIO.SelectToIfcString( ActualStart, Database )},{ImportIO.SelectToIfcString( EarlyStart, Database )},{ImportIO.SelectToIfcString( LateStart, Database )},{ImportIO.SelectToIfcString( ScheduleStart, Database )},{ImportIO.SelectToIfcString( ActualFinish, Database )},{ImportIO.SelectToIfcString( EarlyFinish, Database )},{ImportIO.SelectToIfcString( LateFinish, Database )},{ImportIO.SelectToIfcString( ScheduleFinish, Database )},{ImportIO.ToIfcString( ScheduleDuration )},{ImportIO.ToIfcString( ActualDuration )},{ImportIO.ToIfcString( RemainingTime )},{ImportIO.ToIfcString( FreeFloat )},{ImportIO.ToIfcString( TotalFloat )},{ImportIO.ToIfcString( IsCritical )},{ImportIO.SelectToIfcString( StatusTime, Database )},{ImportIO.ToIfcString( StartFloat )},{ImportIO.ToIfcString( FinishFloat )},{ImportIO.ToIfcString( Completion )});"; }

		/// <summary>
		/// Yields every entity id this record points to, starting with those the base class
		/// reports. The caller receives ids only, not resolved objects.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Base references such as OwnerHistory come first, so the yield order is base
			// attributes and then this type's attributes in declaration order.
			foreach( var base_ref in base.ReferencedIfcIds() ) yield return base_ref;
			// A reference is yielded only when its Data flag is Value and the id itself is not
			// IfcId.Null. Null and unparsed entries therefore contribute nothing.
			if( ActualStart.Data == DataEntry.Value ) { var actualStart_6 = ActualStart.Value; if( !actualStart_6.IsNull ) yield return ActualStart.Value; }
			if( EarlyStart.Data == DataEntry.Value ) { var earlyStart_7 = EarlyStart.Value; if( !earlyStart_7.IsNull ) yield return EarlyStart.Value; }
			if( LateStart.Data == DataEntry.Value ) { var lateStart_8 = LateStart.Value; if( !lateStart_8.IsNull ) yield return LateStart.Value; }
			if( ScheduleStart.Data == DataEntry.Value ) { var scheduleStart_9 = ScheduleStart.Value; if( !scheduleStart_9.IsNull ) yield return ScheduleStart.Value; }
			if( ActualFinish.Data == DataEntry.Value ) { var actualFinish_10 = ActualFinish.Value; if( !actualFinish_10.IsNull ) yield return ActualFinish.Value; }
			if( EarlyFinish.Data == DataEntry.Value ) { var earlyFinish_11 = EarlyFinish.Value; if( !earlyFinish_11.IsNull ) yield return EarlyFinish.Value; }
			if( LateFinish.Data == DataEntry.Value ) { var lateFinish_12 = LateFinish.Value; if( !lateFinish_12.IsNull ) yield return LateFinish.Value; }
			if( ScheduleFinish.Data == DataEntry.Value ) { var scheduleFinish_13 = ScheduleFinish.Value; if( !scheduleFinish_13.IsNull ) yield return ScheduleFinish.Value; }
			// StatusTime is the last of the nine reference attributes checked. The doubles and the
			// bool are never yielded, because they hold no ids.
			if( StatusTime.Data == DataEntry.Value ) { var statusTime_20 = StatusTime.Value; if( !statusTime_20.IsNull ) yield return StatusTime.Value; }
		}

		/// <summary>
		/// Rebuilds this record inside another database, translating each id through map. The new
		/// object registers itself in that database through the public constructor, so nothing is
		/// returned.
		/// </summary>
		public override void AddCopyTo( System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The record's own id is translated too, so the copy may carry a different number in
			// the target database than it does here.
			IfcId id = IfcId.IfcIdCopy( map );
			// Every Entry<IfcId> attribute, inherited or own, is sent through IfcIdCopy with the
			// same map, so references in the copy point to the copies of the referenced records.
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy( map );
			Entry<IfcId> name_3 = Name.IfcIdCopy( map );
			Entry<IfcId> description_4 = Description.IfcIdCopy( map );
			Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy( map );
			// The nine own reference attributes are remapped the same way as the inherited ones
			// above.
			Entry<IfcId> actualStart_6 = ActualStart.IfcIdCopy( map );
			Entry<IfcId> earlyStart_7 = EarlyStart.IfcIdCopy( map );
			Entry<IfcId> lateStart_8 = LateStart.IfcIdCopy( map );
			Entry<IfcId> scheduleStart_9 = ScheduleStart.IfcIdCopy( map );
			Entry<IfcId> actualFinish_10 = ActualFinish.IfcIdCopy( map );
			Entry<IfcId> earlyFinish_11 = EarlyFinish.IfcIdCopy( map );
			Entry<IfcId> lateFinish_12 = LateFinish.IfcIdCopy( map );
			Entry<IfcId> scheduleFinish_13 = ScheduleFinish.IfcIdCopy( map );
			Entry<IfcId> statusTime_20 = StatusTime.IfcIdCopy( map );
			// GlobalId and the scalar entries are passed unchanged. The content hash is recomputed
			// from the remapped ids, so it can differ from the source record's hash.
			new IfcScheduleTimeControl(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, actualStart_6, earlyStart_7, lateStart_8, scheduleStart_9, actualFinish_10, earlyFinish_11, lateFinish_12, scheduleFinish_13, ScheduleDuration, ActualDuration, RemainingTime, FreeFloat, TotalFloat, IsCritical, statusTime_20, StartFloat, FinishFloat, Completion);
		}

		/// <summary>
		/// Identity comparison: GlobalId and OwnerHistory must match and SameContent must hold. A
		/// null argument or an object of another type returns false.
		/// </summary>
		public override bool SameData( IIfcBase item ) { if( item == null ) return false; var o = item as IfcScheduleTimeControl; return o != null && GlobalId == o.GlobalId && OwnerHistory == o.OwnerHistory && SameContent( o ); }
		/// <summary>
		/// Compares exactly the fields fed to ComputeContentHash, with GlobalId and OwnerHistory
		/// left out. Reference fields are compared as raw ids, so two records in different
		/// databases may differ here even when their referenced data is the same.
		/// </summary>
		public override bool SameContent( IIfcBase item ) { if( item == null ) return false; var o = item as IfcScheduleTimeControl; return o != null && Name == o.Name && Description == o.Description && ObjectType == o.ObjectType && ActualStart == o.ActualStart && EarlyStart == o.EarlyStart && LateStart == o.LateStart && ScheduleStart == o.ScheduleStart && ActualFinish == o.ActualFinish && EarlyFinish == o.EarlyFinish && LateFinish == o.LateFinish && ScheduleFinish == o.ScheduleFinish && ScheduleDuration == o.ScheduleDuration && ActualDuration == o.ActualDuration && RemainingTime == o.RemainingTime && FreeFloat == o.FreeFloat && TotalFloat == o.TotalFloat && IsCritical == o.IsCritical && StatusTime == o.StatusTime && StartFloat == o.StartFloat && FinishFloat == o.FinishFloat && Completion == o.Completion; }

		/// <summary>
		/// CRC-32 over the 21 content attributes in declaration order, from name_3 to
		/// completion_23. The order is part of the result, so reordering these calls changes every
		/// stored hash.
		/// </summary>
		private static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> actualStart_6, Entry<IfcId> earlyStart_7, Entry<IfcId> lateStart_8, Entry<IfcId> scheduleStart_9, Entry<IfcId> actualFinish_10, Entry<IfcId> earlyFinish_11, Entry<IfcId> lateFinish_12, Entry<IfcId> scheduleFinish_13, Entry<double> scheduleDuration_14, Entry<double> actualDuration_15, Entry<double> remainingTime_16, Entry<double> freeFloat_17, Entry<double> totalFloat_18, Entry<bool> isCritical_19, Entry<IfcId> statusTime_20, Entry<double> startFloat_21, Entry<double> finishFloat_22, Entry<double> completion_23)
		{
			// A fresh hasher per call means the hash depends only on these arguments, and not on
			// GlobalId, OwnerHistory or the database.
			var hasher = new Obtevia.Crc32();
			hasher.Add( name_3 );
			hasher.Add( description_4 );
			hasher.Add( objectType_5 );
			hasher.Add( actualStart_6 );
			hasher.Add( earlyStart_7 );
			hasher.Add( lateStart_8 );
			hasher.Add( scheduleStart_9 );
			hasher.Add( actualFinish_10 );
			hasher.Add( earlyFinish_11 );
			hasher.Add( lateFinish_12 );
			hasher.Add( scheduleFinish_13 );
			hasher.Add( scheduleDuration_14 );
			hasher.Add( actualDuration_15 );
			hasher.Add( remainingTime_16 );
			hasher.Add( freeFloat_17 );
			hasher.Add( totalFloat_18 );
			hasher.Add( isCritical_19 );
			hasher.Add( statusTime_20 );
			hasher.Add( startFloat_21 );
			hasher.Add( finishFloat_22 );
			hasher.Add( completion_23 );
			// Returns the hasher's Inverse as the final value, and DeepHash does the same.
			return hasher.Inverse;
		}

		/// <summary>
		/// Returns an empty sequence, so this record lists no entities as the ones it is added
		/// onto.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }
	
		/// <summary>
		/// Structural hash that follows references through the database instead of hashing raw ids.
		/// Two records whose references point to equal data in different databases can therefore
		/// produce the same value.
		/// </summary>
		public override uint DeepHash( System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn )
		{
			var hasher = new Obtevia.Crc32();
			// Each reference attribute is hashed by resolving it through the database, passing
			// addOns along so referenced records can include their own add-ons.
			hasher.AddDeepHash( (IfcDataStorage)Database, Name, addOns );
			hasher.AddDeepHash( (IfcDataStorage)Database, Description, addOns );
			hasher.AddDeepHash( (IfcDataStorage)Database, ObjectType, addOns );
			hasher.AddDeepHash( (IfcDataStorage)Database, ActualStart, addOns );
			hasher.AddDeepHash( (IfcDataStorage)Database, EarlyStart, addOns );
			hasher.AddDeepHash( (IfcDataStorage)Database, LateStart, addOns );
			hasher.AddDeepHash( (IfcDataStorage)Database, ScheduleStart, addOns );
			hasher.AddDeepHash( (IfcDataStorage)Database, ActualFinish, addOns );
			hasher.AddDeepHash( (IfcDataStorage)Database, EarlyFinish, addOns );
			hasher.AddDeepHash( (IfcDataStorage)Database, LateFinish, addOns );
			hasher.AddDeepHash( (IfcDataStorage)Database, ScheduleFinish, addOns );
			// Scalar attributes are hashed by value, in the same positions they hold in the
			// content hash.
			hasher.Add( ScheduleDuration );
			hasher.Add( ActualDuration );
			hasher.Add( RemainingTime );
			hasher.Add( FreeFloat );
			hasher.Add( TotalFloat );
			hasher.Add( IsCritical );
			hasher.AddDeepHash( (IfcDataStorage)Database, StatusTime, addOns );
			hasher.Add( StartFloat );
			hasher.Add( FinishFloat );
			hasher.Add( Completion );
			// Add-ons for this record are looked up by its own IfcId. A null dictionary or a
			// missing key gives null, and that null is passed on as is.
			var thisAddOns = addOns != null && addOns.TryGetValue( this.IfcId, out var TopAddOns ) ? TopAddOns : null;
			// The add-on set is hashed as one unit after all attributes, so it is always the last
			// contribution to the hash.
			hasher.Add( Database.DeepHashExpressSet( thisAddOns, addOns, true ) );
			return hasher.Inverse;
		}

		/// <summary>
		/// Structural equality to match DeepHash: references are compared through their databases,
		/// scalars by value, and the two records' add-on sets last. Each side brings its own add-on
		/// dictionary, keyed by ids in its own database.
		/// </summary>
		public override bool DeepEquals( System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn )
		{
			if( item == null ) return false;
			var o = item as IfcScheduleTimeControl;
			if( o == null ) return false;
			// Each reference is resolved in its own database, this one through Database and the
			// other through o.Database, so matching ids are not required. The method returns false
			// at the first mismatch.
			if( !Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns )) return false;
			if( !Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns )) return false;
			if( !Database.DeepEquals(ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns )) return false;
			if( !Database.DeepEquals(ActualStart, thisAddOns, o.Database, o.ActualStart, itemAddOns )) return false;
			if( !Database.DeepEquals(EarlyStart, thisAddOns, o.Database, o.EarlyStart, itemAddOns )) return false;
			if( !Database.DeepEquals(LateStart, thisAddOns, o.Database, o.LateStart, itemAddOns )) return false;
			if( !Database.DeepEquals(ScheduleStart, thisAddOns, o.Database, o.ScheduleStart, itemAddOns )) return false;
			if( !Database.DeepEquals(ActualFinish, thisAddOns, o.Database, o.ActualFinish, itemAddOns )) return false;
			if( !Database.DeepEquals(EarlyFinish, thisAddOns, o.Database, o.EarlyFinish, itemAddOns )) return false;
			if( !Database.DeepEquals(LateFinish, thisAddOns, o.Database, o.LateFinish, itemAddOns )) return false;
			if( !Database.DeepEquals(ScheduleFinish, thisAddOns, o.Database, o.ScheduleFinish, itemAddOns )) return false;
			// Scalars are compared directly, with no lookup through either database.
			if( ScheduleDuration != o.ScheduleDuration ) return false;
			if( ActualDuration != o.ActualDuration ) return false;
			if( RemainingTime != o.RemainingTime ) return false;
			if( FreeFloat != o.FreeFloat ) return false;
			if( TotalFloat != o.TotalFloat ) return false;
			if( IsCritical != o.IsCritical ) return false;
			if( !Database.DeepEquals(StatusTime, thisAddOns, o.Database, o.StatusTime, itemAddOns )) return false;
			if( StartFloat != o.StartFloat ) return false;
			if( FinishFloat != o.FinishFloat ) return false;
			if( Completion != o.Completion ) return false;
			// Each side's add-on list is found under its own IfcId in its own dictionary, falling
			// back to null when the dictionary or the key is absent.
			var thisTopAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var tta) ? tta : null;
			var itemTopAddOns = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var ita) ? ita : null;
			// Add-on sets are compared last. This happens only when every attribute already
			// matches, so a record with different attributes never reaches the set comparison.
			if(!Database.DeepEqualsExpressSet( thisTopAddOns, thisAddOns, o.Database, itemTopAddOns, itemAddOns, true  )) return false;
			return true;
		}
	
		// IsComponentOf
		public System.Collections.Generic.IEnumerable<IfcRelAssignsTasks> ScheduleTimeControlAssigned => Database.GetAllEntitiesOfType( IfcClassId.IfcRelAssignsTasks ).Select( x => (IfcRelAssignsTasks)x ).Where( x => x.TimeForTask.Data == DataEntry.Value && x.TimeForTask.Value == IfcId );	
	}
}
#pragma warning restore 1591
