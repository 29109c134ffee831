/*
 * Holds one achievement's data, built either from just an id and name or from seven strings. The
 * long constructor parses step counts and numeric type and state codes, mapping the codes to enums
 * through PlayServiceUtil. Lowercase obsolete properties forward to their capitalized
 * counterparts, and only id, name, description and texture have setters.
 */
using System;
using UnityEngine;

[Serializable]
public class GPAchievement
{
	
	/// <summary>
	/// Leaves description empty, both step counts zero, and type and state at their enum defaults.
	/// </summary>
	public GPAchievement(string id, string name)
	{
		this._id = id;
		this._name = name;
	}
	
	
	public GPAchievement(string aId, string aName, string aDescr, string aCurentSteps, string aTotalSteps, string aState, string aType)
	{
		this._id = aId;
		this._name = aName;
		this._description = aDescr;

		// Convert.ToInt32 returns 0 for null but throws FormatException on non-numeric text,
		// aborting construction.
		this._currentSteps = System.Convert.ToInt32(aCurentSteps);
		this._totalSteps = System.Convert.ToInt32(aTotalSteps);
		
		
		// Type and state arrive as integer ids and become enums through lookup helpers.
		this._type = PlayServiceUtil.GetAchievementTypeById( System.Convert.ToInt32(aType) );
		this._state = PlayServiceUtil.GetAchievementStateById( System.Convert.ToInt32(aState) );
		
		
		
		
	}
	
	public string Id {
		get {
			return this._id;
		}
		
		set {
			this._id = value;
		}
	}
	
	
	public string Name {
		get {
			return this._name;
		}
		
		set {
			this._name = value;
		}
	}

	public string Description {
		get {
			return this._description;
		}
		
		set {
			this._description = value;
		}
	}
	
	
	public GPAchievementType Type {
		get {
			return this._type;
		}
	}

	
	public GPAchievementState State {
		get {
			return this._state;
		}
	}
	
	
	
	
	public int CurrentSteps {
		get {
			return this._currentSteps;
		}
	}
	
	
	public int TotalSteps {
		get {
			return this._totalSteps;
		}
	}
	
	
	
	public Texture2D Texture {
		get {
			return this._Texture;
		}
		
		set {
			this._Texture = value;
		}
		
	}
	
	
	[Obsolete("id is deprectaed, please use Id instead")]
	public string id {
		get {
			return this.Id;
		}
	}
	
	[Obsolete("name is deprectaed, please use Name instead")]
	public string name {
		get {
			return this.Name;
		}
	}
	
	[Obsolete("description is deprectaed, please use Description instead")]
	public string description {
		get {
			return this.Description;
		}
	}
	
	[Obsolete("type is deprectaed, please use Type instead")]
	public GPAchievementType type {
		get {
			return this.Type;
		}
	}
	
	[Obsolete("state is deprectaed, please use State instead")]
	public GPAchievementState state {
		get {
			return this.State;
		}
	}
	
	[Obsolete("currentSteps is deprectaed, please use CurrentSteps instead")]
	public int currentSteps {
		get {
			return this.CurrentSteps;
		}
	}
	
	[Obsolete("totalSteps is deprectaed, please use TotalSteps instead")]
	public int totalSteps {
		get {
			return this.TotalSteps;
		}
	}
	
		
	/// <summary>
	/// Only texture, id, name and description carry SerializeField; steps, type and state are
	/// private and unmarked, so Unity does not serialize them.
	/// </summary>
	[SerializeField]
	private Texture2D _Texture;
	
	[SerializeField]
	private string _id 			= string.Empty;
	
	[SerializeField]
	private string _name 		= string.Empty;
	
	[SerializeField]
	private string _description = string.Empty;
	
	private int _currentSteps;
	private int _totalSteps;
	
	private GPAchievementType _type;
	private GPAchievementState _state;
	
	/// <summary>
	/// Public flag defaulting to true; neither constructor sets it.
	/// </summary>
	public bool IsOpen = true;
	
	
}
