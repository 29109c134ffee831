/*
 * Builds a sample model, writes it to BSON in memory with Json.NET, logs the bytes as Base64
 * through Unity's Debug.Log, then reads the same bytes back into a new model and logs its string
 * value. Both methods follow the same write-then-read order and differ only in the values put into
 * the model.
 */
namespace JsonSamples
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using JsonSamples.Models;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Bson;
	using UnityEngine;

	public class JNBsonSample
	{
		public void Sample()
		{
			JNSimpleObjectModel value = new JNSimpleObjectModel
			{
				IntValue = 5,
				FloatValue = 4.98f,
				StringValue = "Simple Object",
				IntList = new List<int> { 4, 7, 25, 34 },
				ObjectType = DustinHorne.Json.Examples.JNObjectType.BaseClass
			};
			// Starting empty keeps data assigned outside the write block, so the read step can use
			// whatever bytes ToArray produced.
			byte[] data = new byte[0];
			MemoryStream stream;
			BsonWriter writer;
			using (stream = new MemoryStream())
			{
				// The writer is disposed before ToArray below, so the finished document is already
				// in the stream when it is copied.
				using (writer = new BsonWriter(stream))
				{
					JsonSerializer j_sz = new JsonSerializer();
					j_sz.Serialize(writer, value);
				}
				// ToArray copies the bytes out, so they stay usable after this stream is disposed.
				data = stream.ToArray();
				{
					string b64str = System.Convert.ToBase64String(data);
					Debug.Log(b64str);
				}
			}
			{
				JNSimpleObjectModel result;
				MemoryStream readStream;
				BsonReader reader;
				// The read stream wraps the exact array written above, so the round trip uses
				// identical bytes.
				using (readStream = new MemoryStream(data))
				{
					using (reader = new BsonReader(readStream))
					{
						JsonSerializer b_sz = new JsonSerializer();
						result = b_sz.Deserialize<JNSimpleObjectModel>(reader);
					}
				}
				// Deserialize can yield null, so the log is guarded.
				if (result != null)
				{
					Debug.Log(result.StringValue);
				}
			}
		}

		public void SampleWithOtherValues()
		{
			JNSimpleObjectModel value = new JNSimpleObjectModel
			{
				IntValue = 5,
				FloatValue = 404,
				StringValue = "Simple Object",
				IntList = new List<int> { 4, 7, 87, 95 },
				ObjectType = DustinHorne.Json.Examples.JNObjectType.BaseClass
			};
			byte[] data = new byte[0];
			MemoryStream stream;
			BsonWriter writer;
			using (stream = new MemoryStream())
			{
				using (writer = new BsonWriter(stream))
				{
					JsonSerializer j_sz = new JsonSerializer();
					j_sz.Serialize(writer, value);
				}
				data = stream.ToArray();
				{
					string b64str = System.Convert.ToBase64String(data);
					Debug.Log(b64str);
				}
			}
			{
				JNSimpleObjectModel result;
				MemoryStream readStream;
				BsonReader reader;
				using (readStream = new MemoryStream(data))
				{
					using (reader = new BsonReader(readStream))
					{
						JsonSerializer b_sz = new JsonSerializer();
						result = b_sz.Deserialize<JNSimpleObjectModel>(reader);
					}
				}
				if (result != null)
				{
					Debug.Log(result.StringValue);
				}
			}
		}
	}
}
