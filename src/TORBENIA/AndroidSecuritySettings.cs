using UnityEngine;
using SysStr = System.String;

namespace TORBENIA
{
	public class AndroidSecuritySettings : ScriptableObject
	{
		/// <summary>
		/// This must equal the asset's file name inside a Resources folder, or Resources.Load
		/// returns null.
		/// </summary>
		public const SysStr SETTINGS_NAME = "AndroidSecuritySettings";

		/// <summary>
		/// Holds the expected hash as UTF-8 text bytes.
		/// </summary>
		[HideInInspector]
		public byte[] signature;
		public SysStr keystoreSignature { get { return SysStr.Empty; } }
		public bool lockAsset = false;
		public bool autoImportSignature = true;
		public SysStr error {
			get
			{
				return SysStr.Empty;
			}
		}

		public SysStr GetEmptyText()
		{
			return SysStr.Empty;
		}
		public SysStr GetEmptyLabel() { return SysStr.Empty; }
	}
}
