/*
 * Holds a name and an address fixed at construction, exposing both through read-only properties.
 */
using UnityEngine;

public class MNT_BluetoothDeviceTemplate  {

	public string Name {
		get {
			return name;
		}
	}
	
	private string name = string.Empty;
	private string address = string.Empty;

	public MNT_BluetoothDeviceTemplate(string name, string address) {
		this.name = name;
		this.address = address;
	}



	public string Address {
		get {
			return address;
		}
	}
}
