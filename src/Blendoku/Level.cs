/*
 * One cell of a level, stored as the comma-separated text "index,x,y,cloneIndex,color,show".
 * ParseData and SerializeData use the same field order. filledColor is not part of the text.
 */
namespace Blendoku
{
	public class Level
	{

		public int x = 0;
		public int y = 0;
		public int index = 0;
		public bool defaultShow = false;
		public int cloneIndex = -1;
		public string color = string.Empty;
		public string filledColor;

		//parse delimited string to Level object
		public static Level ParseData(string data)
		{
			Level level = new Level();
			// Needs at least six fields, or indexing throws. The color field therefore cannot
			// contain a comma.
			string[] fields = data.Split(new char[] { ',' });
			level.index = int.Parse(fields[0]);
			level.x = int.Parse(fields[1]);
			level.y = int.Parse(fields[2]);
			level.cloneIndex = int.Parse(fields[3]);
			level.color = fields[4];
			// Only the exact text "1" turns the flag on. Any other value, such as "true", reads as
			// false.
			if (fields[5] == "1")
			{
				level.defaultShow = true;
			}
			else
			{
				level.defaultShow = false;
			}
			return level;
		}

		public static string SerializeData(Level data)
		{
			string str = string.Empty;
			str = str + data.index + ",";
			str = str + data.x + ",";
			str = str + data.y + ",";
			str = str + data.cloneIndex + ",";
			str = str + data.color + ",";
			str = str + defalutShowStr(data.defaultShow);
			return str;
		}

		private static string defalutShowStr(bool show)
		{
			if (show)
			{
				return "1";
			}
			return "0";
		}
	}
}
