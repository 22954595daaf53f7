/*
 * Holds a level's game type, item size and list of Level cells, and converts them to and from text
 * like "type|size|cell;cell". ParseData splits on '|' and then on ';', and hands each piece to
 * Level.ParseData. SerializeData joins the pieces back in the same order.
 */
using System;
using System.Collections.Generic;

namespace Blendoku
{
	public class LevelData
	{
		private int gameType;
		private int itemSize;
		/// <summary>
		/// getLevelList returns this same list object, so changes a caller makes to it change this
		/// LevelData. setLevelList swaps in the caller's list.
		/// </summary>
		private List<Level> levelList = new List<Level>();

		public int getType()
		{
			return gameType;
		}

		public void setType(int type)
		{
			this.gameType = type;
		}

		public int getItemSize()
		{
			return itemSize;
		}

		public void setItemSize(int size)
		{
			this.itemSize = size;
		}

		public List<Level> getLevelList()
		{
			return levelList;
		}

		public void setLevelList(List<Level> llist)
		{
			this.levelList = llist;
		}

		//parse delimited string to LevelData object
		public static LevelData ParseData(string data)
		{
			LevelData lData = new LevelData();
			string[] fields = data.Split(new char[] { '|' });
			lData.gameType = int.Parse(fields[0]);
			lData.itemSize = int.Parse(fields[1]);
			// An empty third field still splits into one empty piece, and int.Parse cannot read
			// that. The text therefore needs at least one cell.
			string[] levels = fields[2].Split(new char[] { ';' });
			foreach (string lstr in levels)
			{
				lData.levelList.Add(Level.ParseData(lstr));
			}
			return lData;
		}

		//level data to delimited string
		public static string SerializeData(LevelData levelData)
		{
			string lstr = string.Empty;
			lstr = levelData.gameType + "|";
			lstr = lstr + levelData.itemSize + "|";
			for (int i = 0; i < levelData.levelList.Count; ++i)
			{
				Level l = levelData.levelList[i];
				// The ';' goes before every cell except the first, so there is never a trailing
				// separator, which keeps the text splittable by ParseData.
				if (i != 0)
				{
					lstr += ";";
				}
				lstr += Level.SerializeData(l);
			}
			return lstr;
		}
	}
}
