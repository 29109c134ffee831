/*
 * Extends the simple model with one more string property, whose backing field the debugger hides,
 * beside the inherited values.
 */
namespace JsonSamples.SubClasses
{
	using System.Diagnostics;
	using JsonSamples.Models;
	using Newtonsoft.Json;

	public class JNSubClassModel : JNSimpleObjectModel
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string subClassStringValue;

		public string SubClassStringValue
		{
			get
			{
				return this.subClassStringValue;
			}
			set
			{
				this.subClassStringValue = value;
			}
		}
	}
}
