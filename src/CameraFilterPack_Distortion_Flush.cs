using UnityEngine;
[ExecuteInEditMode]
[AddComponentMenu("Camera Filter Pack/Distortion/Flush")]
public class CameraFilterPack_Distortion_Flush : MonoBehaviour {
#region Variables
	public Shader SCShader;
	private Vector4 ScreenResolution;
	private Material SCMaterial;
	[SerializeField][Range(0.0001f,0.5f)]
	private float _Distortion=0.01f;
	[SerializeField][Range(-1.5f,1.5f)]
	private float _MotionRot=0.5f;
	[SerializeField][Range(0.0f,10.0f)]
	private float _MotionRotIntensity=1.0f;
	[SerializeField][Range(0.0f,10.0f)]
	private float _Speed=1.0f;
	public static	float ChangeValue;
	public static	float ChangeValue2;
	public static	float ChangeValue3;
	public static	float ChangeValue4;
    private float TimeX = 1.0f;
#if UNITY_WEBPLAYER
	public static string ShaderName() {return "CameraFilterPack/Distortion_Flush";}
#else
	private static string ShaderName() {return "CameraFilterPack/Distortion_Flush";}
#endif
	#endregion
	#region Properties
	Material material 
	{
		get
		{
			if(SCMaterial == null)
			{
				SCMaterial = new Material(SCShader);
				SCMaterial.hideFlags = HideFlags.HideAndDontSave;	
			}
			return SCMaterial;
		}
	}
	#endregion
		void Start () 
	{ 
	ChangeValue = _Distortion;
	ChangeValue2 = _MotionRot;
	ChangeValue3 = _MotionRotIntensity;
	ChangeValue4 = _Speed;
		SCShader = Shader.Find(ShaderName());
		if (!SystemInfo.supportsImageEffects)
		{
			enabled = false;
			return;
		}
	}
	
	void ChangeParameters()
	{
	ChangeValue = _Distortion;
	ChangeValue2 = _MotionRot;
	ChangeValue3 = _MotionRotIntensity;
	ChangeValue4 = _Speed;
	}
	
	void Update () 
	{
		#if UNITY_EDITOR
		if (Application.isPlaying!=true) 
		{
		SCShader = Shader.Find(ShaderName());
		}
		#endif
		
		
		if (Application.isPlaying) 
		{
		_Distortion = ChangeValue;
		_MotionRot = ChangeValue2;
		_MotionRotIntensity = ChangeValue3;
		_Speed = ChangeValue4;
		}
	}
	
	void OnDisable ()
	{
		 if(SCMaterial)
		 DestroyImmediate(SCMaterial);
	}
	void UpdateShaderParameters()
	{
		if (Application.isPlaying) 
		{
		_Distortion = ChangeValue;
		_MotionRot = ChangeValue2;
		_MotionRotIntensity = ChangeValue3;
		_Speed = ChangeValue4;
		}
	
	}
	
	
	void OnValidate()
	{
	ChangeValue = _Distortion;
	ChangeValue2 = _MotionRot;
	ChangeValue3 = _MotionRotIntensity;
	ChangeValue4 = _Speed;
	}
	
	void OnDisabled ()
	{
		 if(SCMaterial)
		 DestroyImmediate(SCMaterial);
	}
	void OnRenderImage (RenderTexture sourceTexture, RenderTexture destTexture)
	{
		if(SCShader != null)
		{
			TimeX+=Time.deltaTime; 
			if (TimeX>100) TimeX = 0; 
			material.SetFloat("_TimeX", TimeX);
			material.SetFloat("_Value", _Distortion);
			material.SetFloat("_Value2", _MotionRot);
			material.SetFloat("_Value3", _MotionRotIntensity);
			material.SetFloat("_Value4", _Speed);
			material.SetVector("_ScreenResolution", new Vector4(sourceTexture.width,sourceTexture.height,0.0f,0.0f));
			Graphics.Blit(sourceTexture, destTexture, material);
		}
		else
		{
			Graphics.Blit (sourceTexture, destTexture);
		}
	}
	}
