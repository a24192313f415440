using System;

namespace NotIfc
{
  /// <summary>Utility class for data object import from XML and IFC formats.</summary>
  public static partial class ImportIO
  {
    /// <summary>Interprets a string in the IFC format as a value of type
    /// Entry&lt;<code>IfcRoleEnum</code>&gt;.</summary>
    /// <param name="data">String value, as it's defined in an IFC file.</param>
    /// <param name="result">Entry of the given type.</param>
    /// <returns>Returns <code>true</code> if the base does not contain any violations
    /// of the simple data type rules.</returns>
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcRoleEnum> result)
    {
      // Trimming first lets padded tokens such as " $ " or " .USERDEFINED. " hit the exact-match
      // checks below. A null string throws here, before any check, so callers must pass a non-null
      // token.
      data = data.Trim();

      // Check if the entry must have a null value.
      if (data == "$" || data == "INLINE(-1)") {
        // "$" and "INLINE(-1)" both give a Null entry. The match is exact and case-sensitive, so
        // "inline(-1)" falls through to parsing and comes back Invalid. These checks must run
        // before Enum.TryParse, which would reject both tokens.
        result = new Entry<NotIfc.Ifc2x3.IfcRoleEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcRoleEnum.NULL);
        return true;
      }

      // Check if the entry must take the value from the parent axis.
      if (data == "*") {
        // "*" gives an Inheritance entry whose value is only a placeholder. The real value is
        // resolved elsewhere, so Value must not be read for this state.
        result = new Entry<NotIfc.Ifc2x3.IfcRoleEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcRoleEnum.NULL);
        return true;
      }

      // Parse the value.
      var isValueParsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcRoleEnum value);
      // Trim('.') strips every leading and trailing dot, so ".X." and "..X.." both parse as "X".
      // An empty pair ".." trims to "" and, since this type has no default branch, fails and is
      // reported as Invalid. Enum.TryParse is case-sensitive here, and it also accepts a numeric
      // string or comma-separated names, so those yield a Value entry too.
      result = new Entry<NotIfc.Ifc2x3.IfcRoleEnum>(
          isValueParsed ? DataEntry.Value : DataEntry.Invalid,
          value);
      // On failure the entry is still set, holding Invalid and default(T), so callers can keep it
      // even when they ignore the return value. Only Null, Inheritance and a parsed Value return
      // true.
      return isValueParsed;
    }

    /// <summary>Formats the value of type Entry&lt;<code>IfcRoleEnum</code>&gt; as a string
    /// in the IFC format.</summary>
    /// <param name="data">An entry of the base type.</param>
    /// <returns>Returns the string value that could be printed into an IFC or XML file.</returns>
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcRoleEnum> data)
    {
      // Only Null, Inheritance and Value have a text form. Invalid, and any other state, falls
      // through to "ERROR", so parsing an entry and writing it back does not always give the input
      // text.
      switch (data.Data) {
        case DataEntry.Null: return "$";
        case DataEntry.Inheritance: return "*";
        // A Value entry that holds the NULL member is written as "$", which reads back as a Null
        // entry, not a Value entry. Any other value is wrapped in dots: a member named X becomes
        // ".X.". A value that is not a named member is formatted by Enum.ToString as its number
        // between dots.
        case DataEntry.Value: return data.Value != NotIfc.Ifc2x3.IfcRoleEnum.NULL ? "." + data.Value.ToString() + "." : "$";
      }
      // Reached for Invalid entries. The text is neither "$" nor "*" nor dotted, so every
      // TryFromIfcString overload in this class rejects it on re-import.
      return "ERROR";
    }

    /// <summary>Interprets a string in the IFC format as a value of type Entry&lt;
    /// <code>IfcRoofTypeEnum</code>&gt;.</summary>
    /// <param name="data">String value, as it's defined in an IFC file.</param>
    /// <param name="result">Entry of the given type.</param>
    /// <returns>Returns <code>true</code> if the base does not contain any violations
    /// of the simple data type rules.</returns>
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcRoofTypeEnum> result)
    {
      // Trimming first lets padded tokens reach the exact-match checks. A null string throws here.
      data = data.Trim();

      // Check if the entry must have a null value.
      if (data == "$" || data == "INLINE(-1)") {
        // The null tokens must be tested before parsing, because neither "$" nor "INLINE(-1)" is
        // an enum name.
        result = new Entry<NotIfc.Ifc2x3.IfcRoofTypeEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcRoofTypeEnum.NULL);
        return true;
      }

      // Check if the entry must take the value from the parent axis.
      if (data == "*") {
        // Inheritance carries the NULL member only as a filler. Callers take the value from the
        // parent instead.
        result = new Entry<NotIfc.Ifc2x3.IfcRoofTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcRoofTypeEnum.NULL);
        return true;
      }

      // Check if the entry must have a default value.
      if (data == "..") {
        // For this type an empty pair ".." means the NOTDEFINED member and counts as a valid
        // Value. Without this branch ".." would trim to "" and be Invalid. On output this entry
        // becomes ".NOTDEFINED.", not "..".
        result = new Entry<NotIfc.Ifc2x3.IfcRoofTypeEnum>(
            DataEntry.Value,
            NotIfc.Ifc2x3.IfcRoofTypeEnum.NOTDEFINED);
        return true;
      }

      // Parse the value.
      var isValueParsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcRoofTypeEnum value);
      // Leading and trailing dots are all removed before the case-sensitive parse. A failed parse
      // still fills result with Invalid and default(T).
      result = new Entry<NotIfc.Ifc2x3.IfcRoofTypeEnum>(
          isValueParsed ? DataEntry.Value : DataEntry.Invalid,
          value);
      return isValueParsed;
    }

    /// <summary>Formats the value of type Entry&lt;<code>IfcRoofTypeEnum</code>&gt; as a
    /// string in the IFC format.</summary>
    /// <param name="data">An entry of the base type.</param>
    /// <returns>Returns the string value that could be printed into an IFC or XML file.</returns>
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcRoofTypeEnum> data)
    {
      // Invalid entries have no IFC spelling and end up as "ERROR" below.
      switch (data.Data) {
        case DataEntry.Null: return "$";
        case DataEntry.Inheritance: return "*";
        // A NULL member stored as a Value is written as "$", so it reads back as a Null entry.
        case DataEntry.Value: return data.Value != NotIfc.Ifc2x3.IfcRoofTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
      }
      return "ERROR";
    }

    /// <summary>Interprets a string in the IFC format as a value of type Entry&lt;
    /// <code>IfcSanitaryTerminalTypeEnum</code>&gt;.</summary>
    /// <param name="data">String value, as it's defined in an IFC file.</param>
    /// <param name="result">Entry of the given type.</param>
    /// <returns>Returns <code>true</code> if the base does not contain any violations
    /// of the simple data type rules.</returns>
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcSanitaryTerminalTypeEnum> result)
    {
      // A null string throws here. Surrounding whitespace is dropped before matching.
      data = data.Trim();

      // Check if the entry must have a null value.
      if (data == "$" || data == "INLINE(-1)") {
        // "$" and "INLINE(-1)" are exact, case-sensitive matches for a Null entry, and they must
        // precede the parse.
        result = new Entry<NotIfc.Ifc2x3.IfcSanitaryTerminalTypeEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcSanitaryTerminalTypeEnum.NULL);
        return true;
      }

      // Check if the entry must take the value from the parent axis.
      if (data == "*") {
        // "*" defers the value to the parent. The stored member is only a filler.
        result = new Entry<NotIfc.Ifc2x3.IfcSanitaryTerminalTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcSanitaryTerminalTypeEnum.NULL);
        return true;
      }

      // Check if the entry must have a default value.
      if (data == "..") {
        // ".." gives NOTDEFINED as a real Value. It is written back as ".NOTDEFINED.".
        result = new Entry<NotIfc.Ifc2x3.IfcSanitaryTerminalTypeEnum>(
            DataEntry.Value,
            NotIfc.Ifc2x3.IfcSanitaryTerminalTypeEnum.NOTDEFINED);
        return true;
      }

      // Parse the value.
      var isValueParsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcSanitaryTerminalTypeEnum value);
      // Dots are trimmed from both ends, so ".X." and "X" parse alike. On failure the entry is
      // Invalid with default(T).
      result = new Entry<NotIfc.Ifc2x3.IfcSanitaryTerminalTypeEnum>(
          isValueParsed ? DataEntry.Value : DataEntry.Invalid,
          value);
      return isValueParsed;
    }

    /// <summary>Formats the value of type Entry&lt;<code>IfcSanitaryTerminalTypeEnum</code>&gt;
    /// as a string in the IFC format.</summary>
    /// <param name="data">An entry of the base type.</param>
    /// <returns>Returns the string value that could be printed into an IFC or XML file.</returns>
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcSanitaryTerminalTypeEnum> data)
    {
      // Only Null, Inheritance and Value are mapped, and the rest become "ERROR".
      switch (data.Data) {
        case DataEntry.Null: return "$";
        case DataEntry.Inheritance: return "*";
        // A NULL member in a Value entry is written as "$" and reads back as Null.
        case DataEntry.Value: return data.Value != NotIfc.Ifc2x3.IfcSanitaryTerminalTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
      }
      return "ERROR";
    }

    /// <summary>Interprets a string in the IFC format as a value of type Entry&lt;
    /// <code>IfcSectionTypeEnum</code>&gt;.</summary>
    /// <param name="data">String value, as it's defined in an IFC file.</param>
    /// <param name="result">Entry of the given type.</param>
    /// <returns>Returns <code>true</code> if the base does not contain any violations
    /// of the simple data type rules.</returns>
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcSectionTypeEnum> result)
    {
      // A null string throws here. Whitespace is trimmed so padded tokens still match.
      data = data.Trim();

      // Check if the entry must have a null value.
      if (data == "$" || data == "INLINE(-1)") {
        // This check must come before the parse, which would reject "$" and "INLINE(-1)".
        result = new Entry<NotIfc.Ifc2x3.IfcSectionTypeEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcSectionTypeEnum.NULL);
        return true;
      }

      // Check if the entry must take the value from the parent axis.
      if (data == "*") {
        // "*" defers to the parent value. The member stored here is a filler.
        result = new Entry<NotIfc.Ifc2x3.IfcSectionTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcSectionTypeEnum.NULL);
        return true;
      }

      // Parse the value.
      var isValueParsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcSectionTypeEnum value);
      // This type has no ".." default branch, so ".." trims to "" and is returned as Invalid with
      // false.
      result = new Entry<NotIfc.Ifc2x3.IfcSectionTypeEnum>(
          isValueParsed ? DataEntry.Value : DataEntry.Invalid,
          value);
      return isValueParsed;
    }

    /// <summary>Formats the value of type Entry&lt;<code>IfcSectionTypeEnum</code>&gt; as a
    /// string in the IFC format.</summary>
    /// <param name="data">An entry of the base type.</param>
    /// <returns>Returns the string value that could be printed into an IFC or XML file.</returns>
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcSectionTypeEnum> data)
    {
      // Invalid entries fall through to "ERROR".
      switch (data.Data) {
        case DataEntry.Null: return "$";
        case DataEntry.Inheritance: return "*";
        // The NULL member is written as "$" rather than ".NULL.".
        case DataEntry.Value: return data.Value != NotIfc.Ifc2x3.IfcSectionTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
      }
      return "ERROR";
    }

    /// <summary>Interprets a string in the IFC format as a value of type Entry&lt;
    /// <code>IfcSensorTypeEnum</code>&gt;.</summary>
    /// <param name="data">String value, as it's defined in an IFC file.</param>
    /// <param name="result">Entry of the given type.</param>
    /// <returns>Returns <code>true</code> if the base does not contain any violations
    /// of the simple data type rules.</returns>
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcSensorTypeEnum> result)
    {
      // A null string throws here. Padding is removed before matching.
      data = data.Trim();

      // Check if the entry must have a null value.
      if (data == "$" || data == "INLINE(-1)") {
        // The exact, case-sensitive null tokens are checked before parsing.
        result = new Entry<NotIfc.Ifc2x3.IfcSensorTypeEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcSensorTypeEnum.NULL);
        return true;
      }

      // Check if the entry must take the value from the parent axis.
      if (data == "*") {
        // Inheritance stores a filler member. The real value comes from the parent.
        result = new Entry<NotIfc.Ifc2x3.IfcSensorTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcSensorTypeEnum.NULL);
        return true;
      }

      // Check if the entry must have a default value.
      if (data == "..") {
        // ".." is read as NOTDEFINED and counts as valid. It is written back as ".NOTDEFINED.".
        result = new Entry<NotIfc.Ifc2x3.IfcSensorTypeEnum>(
            DataEntry.Value,
            NotIfc.Ifc2x3.IfcSensorTypeEnum.NOTDEFINED);
        return true;
      }

      // Parse the value.
      var isValueParsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcSensorTypeEnum value);
      // Outer dots are trimmed and the name is parsed case-sensitively. Failure yields Invalid
      // with default(T).
      result = new Entry<NotIfc.Ifc2x3.IfcSensorTypeEnum>(
          isValueParsed ? DataEntry.Value : DataEntry.Invalid,
          value);
      return isValueParsed;
    }

    /// <summary>Formats the value of type Entry&lt;<code>IfcSensorTypeEnum</code>&gt; as
    /// a string in the IFC format.</summary>
    /// <param name="data">An entry of the base type.</param>
    /// <returns>Returns the string value that could be printed into an IFC or XML file.</returns>
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcSensorTypeEnum> data)
    {
      // States other than Null, Inheritance and Value become "ERROR".
      switch (data.Data) {
        case DataEntry.Null: return "$";
        case DataEntry.Inheritance: return "*";
        // A NULL member in a Value entry is written as "$".
        case DataEntry.Value: return data.Value != NotIfc.Ifc2x3.IfcSensorTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
      }
      return "ERROR";
    }

    /// <summary>Interprets a string in the IFC format as a value of type Entry&lt;
    /// <code>IfcSequenceEnum</code>&gt;.</summary>
    /// <param name="data">String value, as it's defined in an IFC file.</param>
    /// <param name="result">Entry of the given type.</param>
    /// <returns>Returns <code>true</code> if the base does not contain any violations
    /// of the simple data type rules.</returns>
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcSequenceEnum> result)
    {
      // A null string throws here. Whitespace is trimmed first.
      data = data.Trim();

      // Check if the entry must have a null value.
      if (data == "$" || data == "INLINE(-1)") {
        // Null tokens are matched exactly before the parse, which would reject them.
        result = new Entry<NotIfc.Ifc2x3.IfcSequenceEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcSequenceEnum.NULL);
        return true;
      }

      // Check if the entry must take the value from the parent axis.
      if (data == "*") {
        // "*" marks inheritance from the parent. The stored member is not meaningful.
        result = new Entry<NotIfc.Ifc2x3.IfcSequenceEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcSequenceEnum.NULL);
        return true;
      }

      // Check if the entry must have a default value.
      if (data == "..") {
        // ".." maps to NOTDEFINED as a valid Value, so an empty enumeration still imports.
        result = new Entry<NotIfc.Ifc2x3.IfcSequenceEnum>(
            DataEntry.Value,
            NotIfc.Ifc2x3.IfcSequenceEnum.NOTDEFINED);
        return true;
      }

      // Parse the value.
      var isValueParsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcSequenceEnum value);
      // Dots are trimmed from both ends before the case-sensitive parse. Failure gives Invalid
      // with default(T).
      result = new Entry<NotIfc.Ifc2x3.IfcSequenceEnum>(
          isValueParsed ? DataEntry.Value : DataEntry.Invalid,
          value);
      return isValueParsed;
    }

    /// <summary>Formats the value of type Entry&lt;<code>IfcSequenceEnum</code>&gt; as
    /// a string in the IFC format.</summary>
    /// <param name="data">An entry of the base type.</param>
    /// <returns>Returns the string value that could be printed into an IFC or XML file.</returns>
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcSequenceEnum> data)
    {
      // Invalid and unmapped states end as "ERROR".
      switch (data.Data) {
        case DataEntry.Null: return "$";
        case DataEntry.Inheritance: return "*";
        // A NULL member in a Value entry becomes "$" and re-imports as Null.
        case DataEntry.Value: return data.Value != NotIfc.Ifc2x3.IfcSequenceEnum.NULL ? "." + data.Value.ToString() + "." : "$";
      }
      return "ERROR";
    }

    /// <summary>Interprets a string in the IFC format as a value of type Entry&lt;
    /// <code>IfcServiceLifeFactorTypeEnum</code>&gt;.</summary>
    /// <param name="data">String value, as it's defined in an IFC file.</param>
    /// <param name="result">Entry of the given type.</param>
    /// <returns>Returns <code>true</code> if the base does not contain any violations
    /// of the simple data type rules.</returns>
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcServiceLifeFactorTypeEnum> result)
    {
      // A null string throws here. Padded tokens are trimmed before the checks.
      data = data.Trim();

      // Check if the entry must have a null value.
      if (data == "$" || data == "INLINE(-1)") {
        // "$" and "INLINE(-1)" give Null only on an exact, case-sensitive match.
        result = new Entry<NotIfc.Ifc2x3.IfcServiceLifeFactorTypeEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcServiceLifeFactorTypeEnum.NULL);
        return true;
      }

      // Check if the entry must take the value from the parent axis.
      if (data == "*") {
        // The Inheritance entry carries a filler member, and callers use the parent's value.
        result = new Entry<NotIfc.Ifc2x3.IfcServiceLifeFactorTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcServiceLifeFactorTypeEnum.NULL);
        return true;
      }

      // Check if the entry must have a default value.
      if (data == "..") {
        // ".." becomes NOTDEFINED. It is written back as ".NOTDEFINED.", not as "..".
        result = new Entry<NotIfc.Ifc2x3.IfcServiceLifeFactorTypeEnum>(
            DataEntry.Value,
            NotIfc.Ifc2x3.IfcServiceLifeFactorTypeEnum.NOTDEFINED);
        return true;
      }

      // Parse the value.
      var isValueParsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcServiceLifeFactorTypeEnum value);
      // The parse is case-sensitive after all outer dots are removed. Failure still sets result,
      // as Invalid.
      result = new Entry<NotIfc.Ifc2x3.IfcServiceLifeFactorTypeEnum>(
          isValueParsed ? DataEntry.Value : DataEntry.Invalid,
          value);
      return isValueParsed;
    }

    /// <summary>Formats the value of type Entry&lt;<code>IfcServiceLifeFactorTypeEnum</code>&gt;
    /// as a string in the IFC format.</summary>
    /// <param name="data">An entry of the base type.</param>
    /// <returns>Returns the string value that could be printed into an IFC or XML file.</returns>
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcServiceLifeFactorTypeEnum> data)
    {
      // Only three states have output, and Invalid becomes "ERROR".
      switch (data.Data) {
        case DataEntry.Null: return "$";
        case DataEntry.Inheritance: return "*";
        // A NULL member is written as "$", not as a dotted name.
        case DataEntry.Value: return data.Value != NotIfc.Ifc2x3.IfcServiceLifeFactorTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
      }
      return "ERROR";
    }

    /// <summary>Interprets a string in the IFC format as a value of type Entry&lt;
    /// <code>IfcServiceLifeTypeEnum</code>&gt;.</summary>
    /// <param name="data">String value, as it's defined in an IFC file.</param>
    /// <param name="result">Entry of the given type.</param>
    /// <returns>Returns <code>true</code> if the base does not contain any violations
    /// of the simple data type rules.</returns>
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcServiceLifeTypeEnum> result)
    {
      // A null string throws here. Whitespace is dropped before matching.
      data = data.Trim();

      // Check if the entry must have a null value.
      if (data == "$" || data == "INLINE(-1)") {
        // The null tokens are tested before parsing, because neither is an enum name.
        result = new Entry<NotIfc.Ifc2x3.IfcServiceLifeTypeEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcServiceLifeTypeEnum.NULL);
        return true;
      }

      // Check if the entry must take the value from the parent axis.
      if (data == "*") {
        // "*" defers to the parent, and the member stored here is a filler.
        result = new Entry<NotIfc.Ifc2x3.IfcServiceLifeTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcServiceLifeTypeEnum.NULL);
        return true;
      }

      // Parse the value.
      var isValueParsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcServiceLifeTypeEnum value);
      // There is no ".." default for this type, so ".." parses as "" and returns Invalid with
      // false.
      result = new Entry<NotIfc.Ifc2x3.IfcServiceLifeTypeEnum>(
          isValueParsed ? DataEntry.Value : DataEntry.Invalid,
          value);
      return isValueParsed;
    }

    /// <summary>Formats the value of type Entry&lt;<code>IfcServiceLifeTypeEnum</code>&gt;
    /// as a string in the IFC format.</summary>
    /// <param name="data">An entry of the base type.</param>
    /// <returns>Returns the string value that could be printed into an IFC or XML file.</returns>
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcServiceLifeTypeEnum> data)
    {
      // Invalid entries fall through to "ERROR".
      switch (data.Data) {
        case DataEntry.Null: return "$";
        case DataEntry.Inheritance: return "*";
        // A NULL member in a Value entry is written as "$".
        case DataEntry.Value: return data.Value != NotIfc.Ifc2x3.IfcServiceLifeTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
      }
      return "ERROR";
    }

    /// <summary>Interprets a string in the IFC format as a value of type Entry&lt;
    /// <code>IfcSIPrefix</code>&gt;.</summary>
    /// <param name="data">String value, as it's defined in an IFC file.</param>
    /// <param name="result">Entry of the given type.</param>
    /// <returns>Returns <code>true</code> if the base does not contain any violations
    /// of the simple data type rules.</returns>
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcSIPrefix> result)
    {
      // A null string throws here. The token is trimmed before the exact matches.
      data = data.Trim();

      // Check if the entry must have a null value.
      if (data == "$" || data == "INLINE(-1)") {
        // "$" or "INLINE(-1)" gives Null and must be checked before the parse.
        result = new Entry<NotIfc.Ifc2x3.IfcSIPrefix>(DataEntry.Null, NotIfc.Ifc2x3.IfcSIPrefix.NULL);
        return true;
      }

      // Check if the entry must take the value from the parent axis.
      if (data == "*") {
        // Inheritance stores a filler member. The value comes from the parent.
        result = new Entry<NotIfc.Ifc2x3.IfcSIPrefix>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcSIPrefix.NULL);
        return true;
      }

      // Parse the value.
      var isValueParsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcSIPrefix value);
      // This type has no ".." default, so ".." is Invalid. Names are matched case-sensitively
      // after the outer dots are trimmed.
      result = new Entry<NotIfc.Ifc2x3.IfcSIPrefix>(
          isValueParsed ? DataEntry.Value : DataEntry.Invalid,
          value);
      return isValueParsed;
    }

    /// <summary>Formats the value of type Entry&lt;<code>IfcSIPrefix</code>&gt; as a
    /// string in the IFC format.</summary>
    /// <param name="data">An entry of the base type.</param>
    /// <returns>Returns the string value that could be printed into an IFC or XML file.</returns>
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcSIPrefix> data)
    {
      // Invalid and other states become "ERROR".
      switch (data.Data) {
        case DataEntry.Null: return "$";
        case DataEntry.Inheritance: return "*";
        // A NULL member is written as "$" and reads back as a Null entry.
        case DataEntry.Value: return data.Value != NotIfc.Ifc2x3.IfcSIPrefix.NULL ? "." + data.Value.ToString() + "." : "$";
      }
      return "ERROR";
    }

    /// <summary>Interprets a string in the IFC format as a value of type Entry&lt;
    /// <code>IfcSIUnitName</code>&gt;.</summary>
    /// <param name="data">String value, as it's defined in an IFC file.</param>
    /// <param name="result">Entry of the given type.</param>
    /// <returns>Returns <code>true</code> if the base does not contain any violations
    /// of the simple data type rules.</returns>
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcSIUnitName> result)
    {
      // A null string throws here. Whitespace is trimmed first.
      data = data.Trim();

      // Check if the entry must have a null value.
      if (data == "$" || data == "INLINE(-1)") {
        // The exact null tokens are checked ahead of the parse.
        result = new Entry<NotIfc.Ifc2x3.IfcSIUnitName>(DataEntry.Null, NotIfc.Ifc2x3.IfcSIUnitName.NULL);
        return true;
      }

      // Check if the entry must take the value from the parent axis.
      if (data == "*") {
        // "*" defers to the parent. The stored member is a filler.
        result = new Entry<NotIfc.Ifc2x3.IfcSIUnitName>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcSIUnitName.NULL);
        return true;
      }

      // Parse the value.
      var isValueParsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcSIUnitName value);
      // Without a ".." default branch, ".." trims to "" and is Invalid. Failure sets default(T).
      result = new Entry<NotIfc.Ifc2x3.IfcSIUnitName>(
          isValueParsed ? DataEntry.Value : DataEntry.Invalid,
          value);
      return isValueParsed;
    }

    /// <summary>Formats the value of type Entry&lt;<code>IfcSIUnitName</code>&gt; as a
    /// string in the IFC format.</summary>
    /// <param name="data">An entry of the base type.</param>
    /// <returns>Returns the string value that could be printed into an IFC or XML file.</returns>
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcSIUnitName> data)
    {
      // Only Null, Inheritance and Value are written, and the rest become "ERROR".
      switch (data.Data) {
        case DataEntry.Null: return "$";
        case DataEntry.Inheritance: return "*";
        // A NULL member in a Value entry is written as "$".
        case DataEntry.Value: return data.Value != NotIfc.Ifc2x3.IfcSIUnitName.NULL ? "." + data.Value.ToString() + "." : "$";
      }
      return "ERROR";
    }

    /// <summary>Interprets a string in the IFC format as a value of type Entry&lt;
    /// <code>IfcSlabTypeEnum</code>&gt;.</summary>
    /// <param name="data">String value, as it's defined in an IFC file.</param>
    /// <param name="result">Entry of the given type.</param>
    /// <returns>Returns <code>true</code> if the base does not contain any violations
    /// of the simple data type rules.</returns>
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcSlabTypeEnum> result)
    {
      // A null string throws here. Padded tokens are trimmed before matching.
      data = data.Trim();

      // Check if the entry must have a null value.
      if (data == "$" || data == "INLINE(-1)") {
        // The null tokens are matched exactly, case-sensitively, and before the parse.
        result = new Entry<NotIfc.Ifc2x3.IfcSlabTypeEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcSlabTypeEnum.NULL);
        return true;
      }

      // Check if the entry must take the value from the parent axis.
      if (data == "*") {
        // Inheritance carries a filler member, and the parent supplies the value.
        result = new Entry<NotIfc.Ifc2x3.IfcSlabTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcSlabTypeEnum.NULL);
        return true;
      }

      // Check if the entry must have a default value.
      if (data == "..") {
        // ".." becomes NOTDEFINED as a valid Value and is written back as ".NOTDEFINED.".
        result = new Entry<NotIfc.Ifc2x3.IfcSlabTypeEnum>(
            DataEntry.Value,
            NotIfc.Ifc2x3.IfcSlabTypeEnum.NOTDEFINED);
        return true;
      }

      // Parse the value.
      var isValueParsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcSlabTypeEnum value);
      // Outer dots are stripped before the case-sensitive parse. Failure yields Invalid with
      // default(T).
      result = new Entry<NotIfc.Ifc2x3.IfcSlabTypeEnum>(
          isValueParsed ? DataEntry.Value : DataEntry.Invalid,
          value);
      return isValueParsed;
    }

    /// <summary>Formats the value of type Entry&lt;<code>IfcSlabTypeEnum</code>&gt; as
    /// a string in the IFC format.</summary>
    /// <param name="data">An entry of the base type.</param>
    /// <returns>Returns the string value that could be printed into an IFC or XML file.</returns>
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcSlabTypeEnum> data)
    {
      // Invalid entries have no IFC form and become "ERROR".
      switch (data.Data) {
        case DataEntry.Null: return "$";
        case DataEntry.Inheritance: return "*";
        // A NULL member is written as "$" and re-imports as Null.
        case DataEntry.Value: return data.Value != NotIfc.Ifc2x3.IfcSlabTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
      }
      return "ERROR";
    }

    /// <summary>Interprets a string in the IFC format as a value of type Entry&lt;
    /// <code>IfcSoundScaleEnum</code>&gt;.</summary>
    /// <param name="data">String value, as it's defined in an IFC file.</param>
    /// <param name="result">Entry of the given type.</param>
    /// <returns>Returns <code>true</code> if the base does not contain any violations
    /// of the simple data type rules.</returns>
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcSoundScaleEnum> result)
    {
      // A null string throws here. Whitespace is trimmed first.
      data = data.Trim();

      // Check if the entry must have a null value.
      if (data == "$" || data == "INLINE(-1)") {
        // "$" and "INLINE(-1)" are checked before parsing, which would reject them.
        result = new Entry<NotIfc.Ifc2x3.IfcSoundScaleEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcSoundScaleEnum.NULL);
        return true;
      }

      // Check if the entry must take the value from the parent axis.
      if (data == "*") {
        // "*" defers to the parent, and the stored member is a filler.
        result = new Entry<NotIfc.Ifc2x3.IfcSoundScaleEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcSoundScaleEnum.NULL);
        return true;
      }

      // Check if the entry must have a default value.
      if (data == "..") {
        // ".." maps to NOTDEFINED and counts as a valid Value.
        result = new Entry<NotIfc.Ifc2x3.IfcSoundScaleEnum>(
            DataEntry.Value,
            NotIfc.Ifc2x3.IfcSoundScaleEnum.NOTDEFINED);
        return true;
      }

      // Parse the value.
      var isValueParsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcSoundScaleEnum value);
      // The parse is case-sensitive after dot trimming. Failure gives Invalid with default(T).
      result = new Entry<NotIfc.Ifc2x3.IfcSoundScaleEnum>(
          isValueParsed ? DataEntry.Value : DataEntry.Invalid,
          value);
      return isValueParsed;
    }

    /// <summary>Formats the value of type Entry&lt;<code>IfcSoundScaleEnum</code>&gt; as
    /// a string in the IFC format.</summary>
    /// <param name="data">An entry of the base type.</param>
    /// <returns>Returns the string value that could be printed into an IFC or XML file.</returns>
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcSoundScaleEnum> data)
    {
      // Unmapped states, including Invalid, become "ERROR".
      switch (data.Data) {
        case DataEntry.Null: return "$";
        case DataEntry.Inheritance: return "*";
        // A NULL member in a Value entry is written as "$".
        case DataEntry.Value: return data.Value != NotIfc.Ifc2x3.IfcSoundScaleEnum.NULL ? "." + data.Value.ToString() + "." : "$";
      }
      return "ERROR";
    }

    /// <summary>Interprets a string in the IFC format as a value of type Entry&lt;
    /// <code>IfcSpaceHeaterTypeEnum</code>&gt;.</summary>
    /// <param name="data">String value, as it's defined in an IFC file.</param>
    /// <param name="result">Entry of the given type.</param>
    /// <returns>Returns <code>true</code> if the base does not contain any violations
    /// of the simple data type rules.</returns>
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcSpaceHeaterTypeEnum> result)
    {
      // A null string throws here. The token is trimmed before matching.
      data = data.Trim();

      // Check if the entry must have a null value.
      if (data == "$" || data == "INLINE(-1)") {
        // The null tokens are exact matches tested before the parse.
        result = new Entry<NotIfc.Ifc2x3.IfcSpaceHeaterTypeEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcSpaceHeaterTypeEnum.NULL);
        return true;
      }

      // Check if the entry must take the value from the parent axis.
      if (data == "*") {
        // Inheritance stores a filler member.
        result = new Entry<NotIfc.Ifc2x3.IfcSpaceHeaterTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcSpaceHeaterTypeEnum.NULL);
        return true;
      }

      // Check if the entry must have a default value.
      if (data == "..") {
        // ".." is read as NOTDEFINED and is written back as ".NOTDEFINED.".
        result = new Entry<NotIfc.Ifc2x3.IfcSpaceHeaterTypeEnum>(
            DataEntry.Value,
            NotIfc.Ifc2x3.IfcSpaceHeaterTypeEnum.NOTDEFINED);
        return true;
      }

      // Parse the value.
      var isValueParsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcSpaceHeaterTypeEnum value);
      // Outer dots are trimmed before the case-sensitive parse. Failure yields Invalid.
      result = new Entry<NotIfc.Ifc2x3.IfcSpaceHeaterTypeEnum>(
          isValueParsed ? DataEntry.Value : DataEntry.Invalid,
          value);
      return isValueParsed;
    }

    /// <summary>Formats the value of type Entry&lt;<code>IfcSpaceHeaterTypeEnum</code>&gt;
    /// as a string in the IFC format.</summary>
    /// <param name="data">An entry of the base type.</param>
    /// <returns>Returns the string value that could be printed into an IFC or XML file.</returns>
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcSpaceHeaterTypeEnum> data)
    {
      // Invalid falls through to "ERROR".
      switch (data.Data) {
        case DataEntry.Null: return "$";
        case DataEntry.Inheritance: return "*";
        // A NULL member becomes "$", which reads back as Null.
        case DataEntry.Value: return data.Value != NotIfc.Ifc2x3.IfcSpaceHeaterTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
      }
      return "ERROR";
    }

    /// <summary>Interprets a string in the IFC format as a value of type Entry&lt;
    /// <code>IfcSpaceTypeEnum</code>&gt;.</summary>
    /// <param name="data">String value, as it's defined in an IFC file.</param>
    /// <param name="result">Entry of the given type.</param>
    /// <returns>Returns <code>true</code> if the base does not contain any violations
    /// of the simple data type rules.</returns>
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcSpaceTypeEnum> result)
    {
      // A null string throws here. Whitespace is trimmed first.
      data = data.Trim();

      // Check if the entry must have a null value.
      if (data == "$" || data == "INLINE(-1)") {
        // The null tokens must be checked before parsing.
        result = new Entry<NotIfc.Ifc2x3.IfcSpaceTypeEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcSpaceTypeEnum.NULL);
        return true;
      }

      // Check if the entry must take the value from the parent axis.
      if (data == "*") {
        // "*" defers to the parent. The stored member is a filler.
        result = new Entry<NotIfc.Ifc2x3.IfcSpaceTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcSpaceTypeEnum.NULL);
        return true;
      }

      // Check if the entry must have a default value.
      if (data == "..") {
        // ".." maps to NOTDEFINED as a valid Value.
        result = new Entry<NotIfc.Ifc2x3.IfcSpaceTypeEnum>(
            DataEntry.Value,
            NotIfc.Ifc2x3.IfcSpaceTypeEnum.NOTDEFINED);
        return true;
      }

      // Parse the value.
      var isValueParsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcSpaceTypeEnum value);
      // The parse is case-sensitive after dot trimming. Failure gives Invalid with default(T).
      result = new Entry<NotIfc.Ifc2x3.IfcSpaceTypeEnum>(
          isValueParsed ? DataEntry.Value : DataEntry.Invalid,
          value);
      return isValueParsed;
    }

    /// <summary>Formats the value of type Entry&lt;<code>IfcSpaceTypeEnum</code>&gt; as
    /// a string in the IFC format.</summary>
    /// <param name="data">An entry of the base type.</param>
    /// <returns>Returns the string value that could be printed into an IFC or XML file.</returns>
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcSpaceTypeEnum> data)
    {
      // Only three states are written, and the rest become "ERROR".
      switch (data.Data) {
        case DataEntry.Null: return "$";
        case DataEntry.Inheritance: return "*";
        // A NULL member in a Value entry is written as "$".
        case DataEntry.Value: return data.Value != NotIfc.Ifc2x3.IfcSpaceTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
      }
      return "ERROR";
    }

    /// <summary>Interprets a string in the IFC format as a value of type Entry&lt;
    /// <code>IfcStackTerminalTypeEnum</code>&gt;.</summary>
    /// <param name="data">String value, as it's defined in an IFC file.</param>
    /// <param name="result">Entry of the given type.</param>
    /// <returns>Returns <code>true</code> if the base does not contain any violations
    /// of the simple data type rules.</returns>
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcStackTerminalTypeEnum> result)
    {
      // A null string throws here. Padding is trimmed first.
      data = data.Trim();

      // Check if the entry must have a null value.
      if (data == "$" || data == "INLINE(-1)") {
        // Null tokens are matched exactly before the parse.
        result = new Entry<NotIfc.Ifc2x3.IfcStackTerminalTypeEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcStackTerminalTypeEnum.NULL);
        return true;
      }

      // Check if the entry must take the value from the parent axis.
      if (data == "*") {
        // Inheritance carries a filler member.
        result = new Entry<NotIfc.Ifc2x3.IfcStackTerminalTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcStackTerminalTypeEnum.NULL);
        return true;
      }

      // Check if the entry must have a default value.
      if (data == "..") {
        // ".." becomes NOTDEFINED and is written back as ".NOTDEFINED.".
        result = new Entry<NotIfc.Ifc2x3.IfcStackTerminalTypeEnum>(
            DataEntry.Value,
            NotIfc.Ifc2x3.IfcStackTerminalTypeEnum.NOTDEFINED);
        return true;
      }

      // Parse the value.
      var isValueParsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcStackTerminalTypeEnum value);
      // Outer dots are stripped before the case-sensitive parse. Failure yields Invalid.
      result = new Entry<NotIfc.Ifc2x3.IfcStackTerminalTypeEnum>(
          isValueParsed ? DataEntry.Value : DataEntry.Invalid,
          value);
      return isValueParsed;
    }

    /// <summary>Formats the value of type Entry&lt;<code>IfcStackTerminalTypeEnum</code>&gt;
    /// as a string in the IFC format.</summary>
    /// <param name="data">An entry of the base type.</param>
    /// <returns>Returns the string value that could be printed into an IFC or XML file.</returns>
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcStackTerminalTypeEnum> data)
    {
      // Invalid entries become "ERROR".
      switch (data.Data) {
        case DataEntry.Null: return "$";
        case DataEntry.Inheritance: return "*";
        // A NULL member is written as "$".
        case DataEntry.Value: return data.Value != NotIfc.Ifc2x3.IfcStackTerminalTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
      }
      return "ERROR";
    }

    /// <summary>Interprets a string in the IFC format as a value of type Entry&lt;
    /// <code>IfcStairFlightTypeEnum</code>&gt;.</summary>
    /// <param name="data">String value, as it's defined in an IFC file.</param>
    /// <param name="result">Entry of the given type.</param>
    /// <returns>Returns <code>true</code> if the base does not contain any violations
    /// of the simple data type rules.</returns>
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcStairFlightTypeEnum> result)
    {
      // A null string throws here. Whitespace is trimmed first.
      data = data.Trim();

      // Check if the entry must have a null value.
      if (data == "$" || data == "INLINE(-1)") {
        // The null tokens are tested before parsing, which would reject them.
        result = new Entry<NotIfc.Ifc2x3.IfcStairFlightTypeEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcStairFlightTypeEnum.NULL);
        return true;
      }

      // Check if the entry must take the value from the parent axis.
      if (data == "*") {
        // "*" defers to the parent value.
        result = new Entry<NotIfc.Ifc2x3.IfcStairFlightTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcStairFlightTypeEnum.NULL);
        return true;
      }

      // Check if the entry must have a default value.
      if (data == "..") {
        // ".." maps to NOTDEFINED as a valid Value.
        result = new Entry<NotIfc.Ifc2x3.IfcStairFlightTypeEnum>(
            DataEntry.Value,
            NotIfc.Ifc2x3.IfcStairFlightTypeEnum.NOTDEFINED);
        return true;
      }

      // Parse the value.
      var isValueParsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcStairFlightTypeEnum value);
      // The parse is case-sensitive after trimming dots. Failure gives Invalid with default(T).
      result = new Entry<NotIfc.Ifc2x3.IfcStairFlightTypeEnum>(
          isValueParsed ? DataEntry.Value : DataEntry.Invalid,
          value);
      return isValueParsed;
    }

    /// <summary>Formats the value of type Entry&lt;<code>IfcStairFlightTypeEnum</code>&gt;
    /// as a string in the IFC format.</summary>
    /// <param name="data">An entry of the base type.</param>
    /// <returns>Returns the string value that could be printed into an IFC or XML file.</returns>
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcStairFlightTypeEnum> data)
    {
      // Unmapped states become "ERROR".
      switch (data.Data) {
        case DataEntry.Null: return "$";
        case DataEntry.Inheritance: return "*";
        // A NULL member in a Value entry is written as "$".
        case DataEntry.Value: return data.Value != NotIfc.Ifc2x3.IfcStairFlightTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
      }
      return "ERROR";
    }

    /// <summary>Interprets a string in the IFC format as a value of type Entry&lt;
    /// <code>IfcStairTypeEnum</code>&gt;.</summary>
    /// <param name="data">String value, as it's defined in an IFC file.</param>
    /// <param name="result">Entry of the given type.</param>
    /// <returns>Returns <code>true</code> if the base does not contain any violations
    /// of the simple data type rules.</returns>
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcStairTypeEnum> result)
    {
      // A null string throws here. The token is trimmed before matching.
      data = data.Trim();

      // Check if the entry must have a null value.
      if (data == "$" || data == "INLINE(-1)") {
        // "$" and "INLINE(-1)" are exact, case-sensitive Null tokens.
        result = new Entry<NotIfc.Ifc2x3.IfcStairTypeEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcStairTypeEnum.NULL);
        return true;
      }

      // Check if the entry must take the value from the parent axis.
      if (data == "*") {
        // Inheritance stores a filler member, and the parent supplies the value.
        result = new Entry<NotIfc.Ifc2x3.IfcStairTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcStairTypeEnum.NULL);
        return true;
      }

      // Check if the entry must have a default value.
      if (data == "..") {
        // ".." becomes NOTDEFINED and is written back as ".NOTDEFINED.".
        result = new Entry<NotIfc.Ifc2x3.IfcStairTypeEnum>(
            DataEntry.Value,
            NotIfc.Ifc2x3.IfcStairTypeEnum.NOTDEFINED);
        return true;
      }

      // Parse the value.
      var isValueParsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcStairTypeEnum value);
      // Outer dots are trimmed before the case-sensitive parse. Failure yields Invalid.
      result = new Entry<NotIfc.Ifc2x3.IfcStairTypeEnum>(
          isValueParsed ? DataEntry.Value : DataEntry.Invalid,
          value);
      return isValueParsed;
    }

    /// <summary>Formats the value of type Entry&lt;<code>IfcStairTypeEnum</code>&gt; as
    /// a string in the IFC format.</summary>
    /// <param name="data">An entry of the base type.</param>
    /// <returns>Returns the string value that could be printed into an IFC or XML file.</returns>
    public static string ToIfcString(this Entry<NotIfc.Ifc2x3.IfcStairTypeEnum> data)
    {
      // Invalid entries fall through to "ERROR".
      switch (data.Data) {
        case DataEntry.Null: return "$";
        case DataEntry.Inheritance: return "*";
        // A NULL member is written as "$" and re-imports as Null.
        case DataEntry.Value: return data.Value != NotIfc.Ifc2x3.IfcStairTypeEnum.NULL ? "." + data.Value.ToString() + "." : "$";
      }
      return "ERROR";
    }

    /// <summary>Interprets a string in the IFC format as a value of type Entry&lt;
    /// <code>IfcStateEnum</code>&gt;.</summary>
    /// <param name="data">String value, as it's defined in an IFC file.</param>
    /// <param name="result">Entry of the given type.</param>
    /// <returns>Returns <code>true</code> if the base does not contain any violations
    /// of the simple data type rules.</returns>
    public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc2x3.IfcStateEnum> result)
    {
      // A null string throws here. Whitespace is trimmed first.
      data = data.Trim();

      // Check if the entry must have a null value.
      if (data == "$" || data == "INLINE(-1)") {
        // The null tokens must precede the parse, which would reject them.
        result = new Entry<NotIfc.Ifc2x3.IfcStateEnum>(DataEntry.Null, NotIfc.Ifc2x3.IfcStateEnum.NULL);
        return true;
      }

      // Check if the entry must take the value from the parent axis.
      if (data == "*") {
        // "*" defers to the parent. The stored member is a filler.
        result = new Entry<NotIfc.Ifc2x3.IfcStateEnum>(DataEntry.Inheritance, NotIfc.Ifc2x3.IfcStateEnum.NULL);
        return true;
      }

      // Parse the value.
      var isValueParsed = Enum.TryParse(data.Trim('.'), out NotIfc.Ifc2x3.IfcStateEnum value);
      // This type has no ".." default, so ".." trims to "" and returns Invalid with false. No
      // ToIfcString overload for this type appears here.
      result = new Entry<NotIfc.Ifc2x3.IfcStateEnum>(
          isValueParsed ? DataEntry.Value : DataEntry.Invalid,
          value);
      return isValueParsed;
    }
  }
}
