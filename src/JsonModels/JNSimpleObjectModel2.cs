/*
 * Holds five values, an int, a float, a string, an int list and a JNObjectType, each in one
 * private field. Each value can be read and written through a public property and through several
 * method pairs (Get/Set, Fetch/Assign). All of these paths touch the same field, so a write
 * through any one of them is seen by all the others. The properties are what Json.NET serializes
 * in the samples.
 */
using System.Collections.Generic;
using DustinHorne.Json.Examples;

namespace JsonModels
{
	public class JNSimpleObjectModel2
	{
		private int intValue;
		private float floatValue;
		private string stringValue;
		/// <summary>
		/// Null until a list is assigned, so readers get null rather than an empty list.
		/// </summary>
		private List<int> intList;
		private JNObjectType objectType;

		public void SetIntValue(int value)
		{
			intValue = value;
		}

		public int GetIntValue()
		{
			return intValue;
		}

		/// <summary>
		/// Stores the caller's list reference as is, so later changes to that list show through
		/// IntList and every list getter.
		/// </summary>
		public void SetIntList(List<int> value)
		{
			intList = value;
		}

		public string StringValue
		{
			get { return stringValue; }
			set
			{
				stringValue = value;
			}
		}

		public string GetStringValue()
		{
			return stringValue;
		}

		public JNObjectType GetObjectType()
		{
			return objectType;
		}

		public int IntValue
		{
			get { return intValue; }
			set
			{
				intValue = value;
			}
		}

		public JNObjectType ObjectType
		{
			get { return objectType; }
			set
			{
				objectType = value;
			}
		}

		public int FetchIntValue()
		{
			return intValue;
		}

		public void AssignIntValue(int value)
		{
			intValue = value;
		}

		public float GetFloatValue()
		{
			return floatValue;
		}

		public void SetFloatValue(float value)
		{
			floatValue = value;
		}

		public void AssignIntList(List<int> value)
		{
			intList = value;
		}

		public void SetObjectType(JNObjectType value)
		{
			objectType = value;
		}

		public List<int> IntList
		{
			get { return intList; }
			set
			{
				intList = value;
			}
		}

		public float FloatValue
		{
			get { return floatValue; }
			set
			{
				floatValue = value;
			}
		}

		public List<int> GetIntList()
		{
			return intList;
		}

		public List<int> FetchIntList()
		{
			return intList;
		}

		public void SetStringValue(string value)
		{
			stringValue = value;
		}

		public float FetchFloatValue()
		{
			return floatValue;
		}

		public void AssignFloatValue(float value)
		{
			floatValue = value;
		}
	}
}
