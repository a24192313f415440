/*
 * Turns IFC 2x3 calendar date and local time entities into .NET DateTime and DateTimeOffset
 * values, and puts defaults in place of unset components. ConvertCalendarDate needs all three date
 * parts to be set. ConvertLocalTime takes the date as plain integers from the caller and combines
 * it with the entity's clock time, its UTC offset and its daylight saving offset.
 */
using System;
using Obtevia;

namespace NotIfc.Ifc2x3 {
	public static partial class Conversion {
		#region Time

		private static class TimeImplementation {
			#region Calendar Date Long
			public static DateTime ConvertCalendarDate(IfcCalendarDate entity2x3) {
				// A date that lacks any of its three components is not converted: the warning is
				// reported and a fixed fallback date is returned. Values that are set but out of
				// range, such as month 13, still reach the DateTime constructor, which throws.
				if(entity2x3.DayComponent.Data != DataEntry.Value || entity2x3.MonthComponent.Data != DataEntry.Value || entity2x3.YearComponent.Data != DataEntry.Value) {
					Messages.Handle(Messages.Type.Warning, "Cannot convert " + entity2x3.ToIfcString() + " to System.DateTime. Setting date to January 1, 1970.");
					return new DateTime(1970, 1, 1);
				} else
					return new DateTime(entity2x3.YearComponent.Value, entity2x3.MonthComponent.Value, entity2x3.DayComponent.Value);
			}
			#endregion

			#region Local Time, Shortened
			public static DateTimeOffset ConvertLocalTime(int year, int month, int day, IfcLocalTime entity2x3) {
				int    hour   = (entity2x3.HourComponent.Data   == DataEntry.Value) ? entity2x3.HourComponent.Value   : 0 ; 
				int    minute = (entity2x3.MinuteComponent.Data == DataEntry.Value) ? entity2x3.MinuteComponent.Value : 0 ; 
				double second = (entity2x3.SecondComponent.Data == DataEntry.Value) ? entity2x3.SecondComponent.Value : 0 ;
				// Fractional seconds are split by truncation, so 12.3456 gives 12 seconds and 345
				// milliseconds, and anything below a millisecond is dropped.
				int    seconds = (int)Math.Floor(second);
				int    milliseconds = (int)Math.Floor(1000 * (second - seconds));
				DateTime t = new DateTime(year, month, day, hour, minute, seconds, milliseconds, DateTimeKind.Unspecified);
				TimeSpan zone = new TimeSpan(0, 0, 0, 0, 0);
				var zoneId = (entity2x3.Zone.Data == DataEntry.Value) ? entity2x3.Zone.Value : IfcId.Null;
				// Only a zone reference that resolves to IfcCoordinatedUniversalTimeOffset changes
				// the offset. An unset, null or differently typed zone leaves it at zero.
				if((zoneId.IsNull ? IfcClassId.IfcNull : entity2x3.Database.GetClassId(zoneId)) == IfcClassId.IfcCoordinatedUniversalTimeOffset) {
					var zone2x3 = (IfcCoordinatedUniversalTimeOffset)entity2x3.Database.GetObject(zoneId);
					int zoneHour   = (zone2x3.HourOffset.Data   == DataEntry.Value) ? zone2x3.HourOffset.Value   : 0 ; 
					int zoneMinute = (zone2x3.MinuteOffset.Data == DataEntry.Value) ? zone2x3.MinuteOffset.Value : 0 ;
					IfcAheadOrBehind sense = (zone2x3.Sense.Data == DataEntry.Value) ? zone2x3.Sense.Value : IfcAheadOrBehind.NULL;
					// When Sense is unset the switch matches no case, so the hour and minute
					// offsets are ignored and the zone stays at zero.
					switch(sense) {
					case IfcAheadOrBehind.AHEAD:
						zone = new TimeSpan(0, zoneHour, zoneMinute, 0, 0);
						break;
					case IfcAheadOrBehind.BEHIND:
						zone = new TimeSpan(0, -zoneHour, -zoneMinute, 0, 0);
						break;
					}
				}
				// Daylight saving is added to the hour part after the sign has been applied, so
				// BEHIND 5:30 with a daylight offset of 1 gives minus 4:30. DateTimeOffset throws
				// if the final offset exceeds 14 hours in either direction.
				int dstOffset = (entity2x3.DaylightSavingOffset.Data == DataEntry.Value) ? entity2x3.DaylightSavingOffset.Value : 0;
				if(dstOffset != 0) {
					zone = new TimeSpan(zone.Days, zone.Hours + dstOffset, zone.Minutes, zone.Seconds, zone.Milliseconds);
				}
				return new DateTimeOffset(t, zone);
			}
			#endregion
		}
		#endregion
	}
}
