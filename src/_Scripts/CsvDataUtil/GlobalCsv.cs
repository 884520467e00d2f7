/*
 * Keeps the single row of the Global table. Csv keys that table by its first column, the float
 * role_fireSpeed, so the row is taken as the first (and only) key rather than looked up by a
 * known key.
 */
using _Scripts.CsvData;

namespace _Scripts.CsvDataUtil
{
	public static class GlobalCsv
	{
		static Global global;

		public static void Load(CsvData.Csv csv)
		{
			global = null;
			foreach (float key in csv.KeysOfGlobal())
			{
				global = csv.GetGlobal(key);
				break;
			}
		}

		public static Global Get()
		{
			return global;
		}
	}
}
