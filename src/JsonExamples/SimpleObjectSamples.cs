/*
 * Round-trips a populated JNSimpleObjectModel2 through Newtonsoft.Json. Each sample builds an
 * object, serializes it to a JSON string, deserializes that string into a new instance and logs
 * the list count read back. The two samples differ only in the float and list values.
 */
using DustinHorne.Json.Examples;
using UnityEngine;
using System.Collections.Generic;

namespace JsonExamples
{
	public class SimpleObjectSamples
	{
		public void Sample()
		{
			JsonModels.JNSimpleObjectModel2 sampleObject =
				new JsonModels.JNSimpleObjectModel2
				{
					IntValue = 5,
					FloatValue = -1395f,
					StringValue = "Simple Object",
					IntList = new List<int> {4, 7, 24, 107},
					ObjectType = JNObjectType.BaseClass
				};
			// Json.NET writes the public properties; the Get, Set, Fetch and Assign methods play
			// no part in serialization.
			string s = Newtonsoft.Json.JsonConvert.SerializeObject(sampleObject);
			JsonModels.JNSimpleObjectModel2 sampleDeObject =
				Newtonsoft.Json.JsonConvert.DeserializeObject<JsonModels.JNSimpleObjectModel2>(s);
			// Logs 4 for the four-item list, since IntList is rebuilt from the JSON array.
			Debug.Log(sampleDeObject.IntList.Count);
		}

		public void SampleWithLargerValues()
		{
			JsonModels.JNSimpleObjectModel2 sampleObject =
				new JsonModels.JNSimpleObjectModel2
				{
					IntValue = 5,
					FloatValue = -675f,
					StringValue = "Simple Object",
					IntList = new List<int> {4, 7, 102, 112},
					ObjectType = JNObjectType.BaseClass
				};
			string s = Newtonsoft.Json.JsonConvert.SerializeObject(sampleObject);
			JsonModels.JNSimpleObjectModel2 sampleDeObject =
				Newtonsoft.Json.JsonConvert.DeserializeObject<JsonModels.JNSimpleObjectModel2>(s);
			Debug.Log(sampleDeObject.IntList.Count);
		}
	}
}
