/*
 * Stores achievement progress, made up of clear time, death, bomb and clear counters, a run total
 * and the cleared mission ids, as obscured values. GetObjectData writes each one out as a plain
 * int, float or string array, so the serialized form holds unwrapped values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class AchievementManager
{
	[Serializable]
	public class State : ISerializable
	{
		public ObscuredInt clearTime;

		public ObscuredInt totalDeath;

		public ObscuredFloat totalRun;

		public ObscuredInt totalBombs;

		public ObscuredInt totalClear;

		public List<ObscuredString> clearMissionIdList;

		/// <summary>
		/// Every counter starts at zero and the list starts empty, so a new State serializes
		/// without meeting a null list.
		/// </summary>
		public State()
		{
			clearTime = 0;
			totalDeath = 0;
			totalRun = 0f;
			totalBombs = 0;
			totalClear = 0;
			clearMissionIdList = new List<ObscuredString>();
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("clearTime", (int)clearTime);
			info.AddValue("totalDeath", (int)totalDeath);
			info.AddValue("totalRun", (float)totalRun);
			info.AddValue("totalBombs", (int)totalBombs);
			info.AddValue("totalClear", (int)totalClear);
			// The array has one slot per id. For example, two ids fill indexes 0 and 1 in list
			// order.
			string[] array = new string[clearMissionIdList.Count];
			using (List<ObscuredString>.Enumerator enumerator = clearMissionIdList.GetEnumerator())
			{
				int num = default(int);
				while (enumerator.MoveNext())
				{
					// Assigning to string unwraps the ObscuredString through its implicit
					// conversion.
					string current = enumerator.Current;
					array[num] = current;
					num++;
				}
			}
			// The type is given as string[] so the ids come back as a plain string array rather
			// than as obscured values.
			info.AddValue("clearMissionIdList", array, typeof(string[]));
		}
	}
}
