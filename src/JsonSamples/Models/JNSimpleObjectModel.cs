/*
 * Holds a plain data model: an integer, a float, a string, a list of integers and an object-type
 * value, each in a private field behind a public get/set property. The DebuggerBrowsable
 * attributes hide the fields, so the debugger shows only the properties.
 */
namespace JsonSamples.Models
{
	using System.Collections.Generic;
	using System.Diagnostics;
	using Newtonsoft.Json;

	public class JNSimpleObjectModel
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int intValue;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float floatValue;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string stringValue;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<int> intList;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DustinHorne.Json.Examples.JNObjectType objectType;

		/// <summary>
		/// The empty public constructor lets the serializer create an instance before filling it.
		/// </summary>
		public JNSimpleObjectModel()
		{
		}

		public string StringValue
		{
			get
			{
				return this.stringValue;
			}
			set
			{
				this.stringValue = value;
			}
		}

		public List<int> IntList
		{
			get
			{
				return this.intList;
			}
			set
			{
				this.intList = value;
			}
		}

		public int IntValue
		{
			get
			{
				return this.intValue;
			}
			set
			{
				this.intValue = value;
			}
		}

		public DustinHorne.Json.Examples.JNObjectType ObjectType
		{
			get
			{
				return this.objectType;
			}
			set
			{
				this.objectType = value;
			}
		}

		public float FloatValue
		{
			get
			{
				return this.floatValue;
			}
			set
			{
				this.floatValue = value;
			}
		}
	}
}
