/*
 * Reads and writes plain key=value text and maps it by reflection onto an object's public fields
 * and properties. Loading splits the lines into a dictionary, then matches keys against member
 * names without regard to case and converts the values for bool, int, double and string members;
 * members of other types are ignored. Saving reads the members into a name-to-text dictionary and
 * writes one key=value line per entry, each ending in CRLF.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace CyteBex
{
	public class StringArrayLoader
	{
		public static void LoadFromFile(string file, object o)
		{
			// A missing file leaves the object untouched.
			if (File.Exists(file))
			{
				string[] lines = File.ReadLines(file).ToArray();
				LoadFromLines(lines, o);
			}
		}

		public static void LoadFromFile(string file, out Dictionary<string, string> o)
		{
			// The out dictionary starts empty, so a missing file yields an empty map; when the
			// file exists, LoadFromLines replaces it with the map it builds.
			o = new Dictionary<string, string>();

			if (File.Exists(file))
			{
				string[] lines = File.ReadLines(file).ToArray();
				LoadFromLines(lines, out o);
			}
		}

		/// <summary>
		/// Properties with no setter are skipped by LoadFromDictionary.
		/// </summary>
		public static void LoadFromLines(string[] lines, object o)
		{
			Dictionary<string, string> k2v;
			LoadFromLines(lines, out k2v);
			LoadFromDictionary(k2v, o);
		}

		public static void Object2File(object o, string file, bool ignoreConstants = false)
		{
			// Deleting the file first and then appending leaves it holding only the new text.
			if (File.Exists(file)) File.Delete(file);
			string lines;
			if (o is Dictionary<string, string>)
				lines = Object2String(o as Dictionary<string, string>);
			else
				lines = Object2String(o, ignoreConstants);
			File.AppendAllText(file, lines);
		}

		public static string Object2String(Dictionary<string, string> k2vs)
		{
			string res = string.Empty;
			foreach (KeyValuePair<string, string> pair in k2vs)
			{
				res += string.Format("{0}={1}\r\n", pair.Key, pair.Value);
			}
			return res;
		}

		public static string Object2String(object o, bool ignoreConstants = false)
		{
			Dictionary<string, string> k2vs = DictionaryName2ValueGet(o, ignoreConstants);

			return Object2String(k2vs);
		}

		public static void LoadFromDictionary(Dictionary<string, string> k2v, object o)
		{
			var fis = o.GetType().GetFields();
			var pis = o.GetType().GetProperties();
			foreach (KeyValuePair<string, string> pair in k2v)
			{
				foreach (var fi in fis)
				{
					// Static and [NonSerialized] fields are never loaded, which matches what
					// DictionaryName2ValueGet writes out.
					if (fi.IsStatic || fi.IsNotSerialized)
						continue;
					if (pair.Key.Equals(fi.Name, StringComparison.InvariantCultureIgnoreCase))
					{
						string val = pair.Value;
						// An empty value on a bool or int field makes Convert throw a
						// FormatException, while properties below fall back to false or 0.
						if (fi.FieldType == typeof(bool))
						{
							fi.SetValue(o, Convert.ToBoolean(val));
						}
						else if (fi.FieldType == typeof(int))
						{
							fi.SetValue(o, Convert.ToInt32(val));
						}
						else if (fi.FieldType == typeof(double))
						{
							var dVal = UtilSmall.ConvertToDouble(val);
							fi.SetValue(o, dVal);
						}
						else if (fi.FieldType == typeof(string))
						{
							fi.SetValue(o, val);
						}
					}
				}

				foreach (PropertyInfo p in pis)
				{
					// Properties are matched by upper-casing both names, and read-only properties
					// are skipped.
					if (pair.Key.ToUpper() != p.Name.ToUpper() || !p.CanWrite) continue;

					string val = pair.Value;
					var pType = p.PropertyType;
					if (pType == typeof(bool))
					{
						if (!string.IsNullOrEmpty(val))
							p.SetValue(o, Convert.ToBoolean(val), null);
						else
							p.SetValue(o, false, null);
					}
					else if (pType == typeof(int))
					{
						if (!string.IsNullOrEmpty(val))
							p.SetValue(o, Convert.ToInt32(val), null);
						else
							p.SetValue(o, 0, null);
					}
					else if (pType == typeof(double))
					{
						if (!string.IsNullOrEmpty(val))
							p.SetValue(o, Convert.ToDouble(val), null);
						else
							p.SetValue(o, 0d, null);
					}
					else if (pType == typeof(string))
					{
						p.SetValue(o, val, null);
						// Reading the value back catches a setter that stores something other than
						// the given text; a mismatch throws.
						if (p.GetValue(o, null).ToString() != val)
							throw new Exception("if (p.GetValue(o).ToString() != val)");
					}
				}
			}
		}

		public static Dictionary<string, string> DictionaryName2ValueGet(object o, bool ignoreConstants = false)
		{
			var res = new Dictionary<string, string>();
			var fis = o.GetType().GetFields();
			foreach (var fi in fis)
			{
				if (fi.IsStatic || fi.IsNotSerialized)
					continue;
				var val = fi.GetValue(o);
				res[fi.Name] = val != null ? val.ToString() : string.Empty;
			}
			var pis = o.GetType().GetProperties();
			foreach (var pi in pis)
			{
				var val = pi.GetValue(o, null);
				res[pi.Name] = val != null ? val.ToString() : string.Empty;
			}
			return res;
		}

		public static void LoadFromLines(string[] lines, out Dictionary<string, string> k2v)
		{
			k2v = new Dictionary<string, string>(lines.Count());
			foreach (string line in lines)
			{
				// Only the first '=' splits the line, so "a=b=c" gives key "a" and value "b=c".
				// Keys and values are not trimmed, and a repeated key keeps its last value.
				int poz = line.IndexOf('=');
				if (poz >= 0)
				{
					string val = line.Substring(poz + 1);
					string key = line.Substring(0, poz);
					k2v[key] = val;
				}
				else
				{
					// A line without '=' becomes a key with an empty value.
					k2v[line] = string.Empty;
				}
			}
		}
	}
}
