/*
 * Parses the list cells of the CSV tables. A cell cannot hold a comma (CsvData splits lines on ','
 * with no quoting), so items are separated by '|', as LocalDataManager.SetIntArray does, and lists
 * of lists by ';'. Examples: "3|7|12" gives [3,7,12]; "50|120;40|100" gives [[50,120],[40,100]].
 * An empty cell gives an empty array. Floats are parsed culture-invariant ("0.5", never "0,5").
 */
using System;
using System.Globalization;

namespace _Scripts.CsvDataUtil
{
	public static class ParseUtil
	{
		const char ItemSeparator = '|';
		const char ListSeparator = ';';

		public static int[] ParseInt2(string cell)
		{
			string[] items = Split(cell, ItemSeparator);
			int[] result = new int[items.Length];
			for (int i = 0; i < items.Length; i++)
			{
				result[i] = int.Parse(items[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
			}
			return result;
		}

		public static float[] ParseFloat2(string cell)
		{
			string[] items = Split(cell, ItemSeparator);
			float[] result = new float[items.Length];
			for (int i = 0; i < items.Length; i++)
			{
				result[i] = float.Parse(items[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
			}
			return result;
		}

		public static int[][] ParseInt3(string cell)
		{
			string[] lists = Split(cell, ListSeparator);
			int[][] result = new int[lists.Length][];
			for (int i = 0; i < lists.Length; i++)
			{
				result[i] = ParseInt2(lists[i]);
			}
			return result;
		}

		public static float[][] ParseFloat3(string cell)
		{
			string[] lists = Split(cell, ListSeparator);
			float[][] result = new float[lists.Length][];
			for (int i = 0; i < lists.Length; i++)
			{
				result[i] = ParseFloat2(lists[i]);
			}
			return result;
		}

		static string[] Split(string cell, char separator)
		{
			if (string.IsNullOrWhiteSpace(cell))
			{
				return new string[0];
			}
			return cell.Trim().Split(separator);
		}
	}
}
