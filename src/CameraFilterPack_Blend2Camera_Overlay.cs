/*
 * Blends a second camera's image into this camera's output through an overlay shader. Camera2
 * renders into a screen-sized render texture, which is recreated in Start, OnEnable and OnValidate
 * after destroying the camera's previous target. OnRenderImage passes that texture, the blend
 * amount and the camera-switch value to the material and blits the frame through it. In play mode,
 * Update copies the static ChangeValue fields into the instance fields every frame, so other code
 * can drive the effect without a reference to the component.
 */
using UnityEngine;
[AddComponentMenu("Camera Filter Pack/Blend 2 Camera/Overlay")]
[ExecuteInEditMode]
public class CameraFilterPack_Blend2Camera_Overlay : MonoBehaviour {
		#region Variables
		public Shader SCShader;
		public Camera Camera2;
		Vector4 ChangeClipPlaneCamera2;
		private Material CurrentFilterMaterial;
		string ShaderName = "CameraFilterPack/Blend2Camera_Overlay";
		float TimeX = 1.0f;
		[Range(0.0f, 1.0f)]
		public float BlendFX = 0.5f;
		[Range(0.0f, 1.0f)]
		public float SwitchCameraToCamera2 = 0.0f;
		
		public static float ChangeValue;
		public static float ChangeValue2;
		
		private RenderTexture RenderTexture2;
		#endregion
		void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
		{
		if (SCShader != null)
		{	TimeX+=Time.deltaTime;
		// Wraps the time value to 0 once it passes 100, so the value sent as _TimeX stays between
		// about 0 and 100.
		if (TimeX>100)  TimeX = 0f;
		
		if (Camera2!=null)
		 {	
			material.SetTexture("_MainTex2", RenderTexture2);
			
			}
		material.SetFloat("_TimeX", TimeX);
		material.SetFloat("_Value", BlendFX);
		material.SetFloat("_Value2", SwitchCameraToCamera2);	
		material.SetVector("_ScreenResolution", new Vector4(sourceTexture.width, sourceTexture.height,0.0f,0.0f));
		
 Graphics.Blit(sourceTexture, destTexture, material);
		}
		else
		{
		// With no shader, the frame is copied through unchanged.
		Graphics.Blit(sourceTexture, destTexture);
		}
		}
		Material material
		{
		get
		{
		// The material is created lazily from SCShader. HideAndDontSave keeps it out of the scene
		// and out of saved data, so OnDisable destroys it explicitly.
		if(CurrentFilterMaterial == null)
		{
		CurrentFilterMaterial =  new Material(SCShader);
		CurrentFilterMaterial.hideFlags = HideFlags.HideAndDontSave;		
		}
		return CurrentFilterMaterial;
		}
		}
		
		  void Start () 
		  {
		  	if (Camera2!=null)
			{
				DestroyImmediate(Camera2.targetTexture);
				// The texture takes the screen size at the time of this call and is not resized
				// afterwards.
				RenderTexture2 = new RenderTexture(Screen.width, Screen.height, 24);
				Camera2.targetTexture = RenderTexture2;
			}

				
			ChangeValue=BlendFX;
			ChangeValue2=SwitchCameraToCamera2;
			 // The shader found by name replaces any shader assigned in the inspector.
			 SCShader = Shader.Find(ShaderName);
			if (!SystemInfo.supportsImageEffects)
			{
			enabled = false;
			return;
			}
		  }

		 void OnEnable ()
	 {
		 if(Camera2!=null)
		{
		DestroyImmediate(Camera2.targetTexture);
		RenderTexture2 = new RenderTexture(Screen.width, Screen.height, 24);
		Camera2.targetTexture = RenderTexture2;
		}
	 }

		 void OnDisable ()
	 {
		 if(Camera2!=null)
		{
		DestroyImmediate(Camera2.targetTexture);
		Camera2.targetTexture = null;
		}
		
		if(CurrentFilterMaterial)
		{
		DestroyImmediate(CurrentFilterMaterial);
		}
		
	 }
		

 void OnValidate ()
	 {
		 if(Camera2!=null)
		{
		DestroyImmediate(Camera2.targetTexture);
		RenderTexture2 = new RenderTexture(Screen.width, Screen.height, 24);
		Camera2.targetTexture = RenderTexture2;
		}
		
		
		ChangeValue=BlendFX;
		ChangeValue2=SwitchCameraToCamera2;
		
	 }	

 void Update () 
 {
	 if (Application.isPlaying) 
	{
		// During play the static values override inspector edits, but OnValidate copies inspector
		// values back into the statics.
		BlendFX=ChangeValue;
		SwitchCameraToCamera2=ChangeValue2;
	}
 }
}
