/*
 * Wraps one string field. It is written through the property or WriteSubClassString and read
 * through the property, ReadSubClassString or FetchSubClassString.
 */
using DustinHorne.Json.Examples;

namespace JsonSubModels
{
	public class JNSubClassModel
	{
		private string subClassStringValue;

		public void WriteSubClassString(string value)
		{
			subClassStringValue = value;
		}

		public string SubClassStringValue
		{
			get { return subClassStringValue; }
			set
			{
				subClassStringValue = value;
			}
		}

		public string ReadSubClassString()
		{
			return subClassStringValue;
		}

		public string FetchSubClassString()
		{
			return subClassStringValue;
		}
	}
}
