/*
 * Converts IFC 2x3 date and time objects, and time measures in seconds, into IFC 4 strings
 * inserted into the target database. ConvertDateTimeSelect checks the source object's class and
 * builds an ISO 8601 string through TimeImplementation. It then cuts that string to a date, keeps
 * it as a date-time, or formats a time, depending on the target class. ConvertTimeMeasure turns a
 * seconds count into a duration string. Unsupported classes or targets return a null entry.
 */
using System;
using System.Globalization;
using System.Numerics;
using Ifc4 = NotIfc.Ifc4;
using static Obtevia.Messages;

namespace NotIfc.Ifc2x3
{
  public static partial class Conversion
  {
    private static Entry<IfcId> ConvertDateTimeSelect(IfcDatabase db2x3, Ifc4.IfcDatabase db4, Entry<IfcId> original, Ifc4.IfcClassId target)
    {
      // A non-value entry keeps its own Data state and gets a null id, instead of being forced to
      // DataEntry.Null.
      if (original.Data != DataEntry.Value) return new Entry<IfcId>(original.Data, IfcId.Null);

      IfcClassId classId = db2x3.GetClassId(original.Value);
      String dateString;

      switch (classId)
      {
        case IfcClassId.IfcCalendarDate:
          var datetimeCalendar = TimeImplementation.ConvertCalendarDate((IfcCalendarDate)db2x3.GetObject(original.Value));
          dateString = datetimeCalendar.ToString(@"o", CultureInfo.InvariantCulture);
          break;

        case IfcClassId.IfcLocalTime:
          // A local time carries no date, so it can only become an IFC 4 time. The fixed
          // 1970-01-01 date is dropped by the format, which keeps hours, minutes, seconds and
          // offset.
          if (target != Ifc4.IfcClassId.IfcTime)
          {
            Handle(Obtevia.Messages.Type.Error,"Conversion of Ifc2x3." + classId + " " + original.Value + " to Ifc4." + target + " : missing date.");
            return new Entry<IfcId>(DataEntry.Null, IfcId.Null);
          }
          var timeOffset = TimeImplementation.ConvertLocalTime(1970, 1, 1, (IfcLocalTime)db2x3.GetObject(original.Value));
          dateString = timeOffset.ToString("HH:mm:sszzz", CultureInfo.InvariantCulture);
          return new Entry<IfcId>(DataEntry.Value, db4.InsertString(dateString));

        case IfcClassId.IfcDateAndTime:
          {
            IfcDateAndTime dt = (IfcDateAndTime)db2x3.GetObject(original.Value);
            IfcId dateValue = dt.DateComponent.Data == DataEntry.Value ? dt.DateComponent.Value : IfcId.Null;
            IfcId timeValue = dt.TimeComponent.Data == DataEntry.Value ? dt.TimeComponent.Value : IfcId.Null;

            IfcClassId dateClassId = dateValue.IsNull ? IfcClassId.IfcNull : db2x3.GetClassId(dateValue);
            IfcClassId timeClassId = timeValue.IsNull ? IfcClassId.IfcNull : db2x3.GetClassId(timeValue);

            // Both components must be set and of the expected class; otherwise an error is
            // reported and a null entry returned.
            if (dateClassId != (IfcClassId.IfcCalendarDate) || timeClassId != (IfcClassId.IfcLocalTime))
            {
              Handle(Obtevia.Messages.Type.Error,"Conversion of Ifc2x3." + classId + " " + original.Value + " to Ifc4." + target + " : date and/or time component without value.");
              return new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var dtCalendar = TimeImplementation.ConvertCalendarDate((IfcCalendarDate)db2x3.GetObject(dateValue));
            var dtTime = TimeImplementation.ConvertLocalTime(dtCalendar.Year, dtCalendar.Month, dtCalendar.Day, (IfcLocalTime)db2x3.GetObject(timeValue));
            // The value is shifted to UTC before formatting, so the date can change:
            // 2000-05-01T01:00+02:00 becomes 2000-04-30T23:00:00.0000000Z.
            dateString = dtTime.UtcDateTime.ToString(@"o", CultureInfo.InvariantCulture);
            break;
          }

        default:
          return new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      if (target == Ifc4.IfcClassId.IfcDate)
      {
        // The "o" format always contains 'T', so this keeps only the yyyy-MM-dd part.
        var date = dateString.Substring(0, dateString.IndexOf('T'));
        return new Entry<IfcId>(DataEntry.Value, db4.InsertString(date));
      }
      else if (target == Ifc4.IfcClassId.IfcDateTime)
      {
        return new Entry<IfcId>(DataEntry.Value, db4.InsertString(dateString));
      }
      return new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }

    private static Entry<IfcId> ConvertTimeMeasure(Ifc4.IfcDatabase db4, Entry<Double> timeMeasure, Ifc4.IfcClassId target)
    {
      if (timeMeasure.Data != DataEntry.Value) return new Entry<IfcId>(timeMeasure.Data, IfcId.Null);

      // Fractions below a millisecond are dropped. For 3725.5, this gives 3725 seconds and 500 ms,
      // which TimeSpan splits into 1 h 2 min 5 s.
      TimeSpan timespan = new TimeSpan(0, 0, 0, (int)Math.Floor(timeMeasure.Value), (int)Math.Floor((timeMeasure.Value - Math.Floor(timeMeasure.Value)) * 1000));

      if (target == Ifc4.IfcClassId.IfcDuration)
      {
        // The 3725.5 example becomes "P0Y0M0DT1H2M5.500S". Seconds of a day or more carry into the
        // day count.
        String str = "P0Y0M" + timespan.Days.ToString() + "DT" + timespan.Hours.ToString() + "H" + timespan.Minutes.ToString() + "M" + timespan.Seconds.ToString() + (timespan.Milliseconds != 0 ? "." + timespan.Milliseconds.ToString("D3") : "") + "S";
        return new Entry<IfcId>(DataEntry.Value, db4.InsertString(str));
      }

      return new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }

  }
}
