/*
 * String helpers for debug output: two put a fixed note before an object's or type's ToString, and
 * two join list elements with a separator.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Teltazo.SolidsSharp.Core;

namespace OblaVio.DebugUtilities
{
	public static class TextUtilities
	{
		public static string ObjectAsString(object obj)
		{
			return "Reflection is needed! " + obj.ToString();
		}

		public static String TypeAsString(Type type)
		{
			return "Reflection is needed! " + type.ToString();
		}

		public static string ListAsString<T>(IList<T> l)
		{
			return String.Join(", ", l.ToArray());
		}

		/// <summary>
		/// Each element after the first starts on a new line indented by two spaces.
		/// </summary>
		public static string ListAsStrings<T>(IList<T> l)
		{
			return String.Join("\n  ", l.ToArray());
		}
	}
}
