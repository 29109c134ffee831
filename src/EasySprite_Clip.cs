using UnityEngine;

// Execute At Editor Mode
[ExecuteInEditMode]

// Add New GameObject Menu
[AddComponentMenu("Easy Sprites 2D/Clipping")]

public class EasySprite_Clip : MonoBehaviour
{

    // Material
    Material material;


    // Default Values
    #region [Initialize Value]

    [Range(0f,1f)]
    public float _Alpha = 1.0f; // Default
    /// <summary>
    /// Every clip value is sent inverted. 0 (no trim) becomes 1, and 0.25 becomes 0.75 on
    /// "_ClipLeft".
    /// </summary>
    [Range(0f, 1f)]
    public float _ClipLeft; // Default
    /// <summary>
    /// The right edge uses the same inversion, and the range keeps the sent value between 0 and 1.
    /// </summary>
    [Range(0f, 1f)]
    public float _ClipRight; // Default
    /// <summary>
    /// Update rewrites all four clip values each frame, so Inspector edits show without
    /// re-enabling.
    /// </summary>
    [Range(0f, 1f)]
    public float _ClipUp; // Default
    /// <summary>
    /// Because OnEnable calls Start, re-enabling builds a fresh material from these values.
    /// </summary>
    [Range(0f, 1f)]
    public float _ClipDown; // Default

    #endregion [Initialize Value]





    // Start is called before the first frame update
    void Start()
    {
        // Material
        material = new Material(Shader.Find("EasySprite2D/Clip_EasyS2D"));

        // Change Material
        GetComponent<Renderer>().sharedMaterial = material;

        #region [Initialize]

        // Left Cliping
        // ( Because Defalut Value is 1 )
        GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipLeft", 1f - _ClipLeft);
        // Right Cliping
        // ( Because Defalut Value is 1 )
        GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipRight", 1f - _ClipRight);
        // Up Cliping
        // ( Because Defalut Value is 1 )
        GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipUp", 1f - _ClipUp);
        // Down Cliping
        // ( Because Defalut Value is 1 )
        GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipDown", 1f - _ClipDown);
        // Alpha
        // ( Because Defalut Value is 1 )
        GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha", 1f - _Alpha);

        #endregion [Initialize]


    }

    // Update is called once per frame
    void Update()
    {
        // Alpha
        GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha", 1f - _Alpha);
        // Left Cliping
        GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipLeft", 1f - _ClipLeft);
        // Right Cliping
        GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipRight", 1f - _ClipRight);
        // Up Cliping
        GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipUp", 1f - _ClipUp);
        // Down Cliping
        GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipDown", 1f - _ClipDown);


    }

    // On Destroy
    void OnDestroy()
    {
        // Runs only in the editor outside Play mode. OnDisable has already reset the shader,
        // without this check, before this runs.
        if (!Application.isPlaying && Application.isEditor)
        {
            // Change Shader Default
            GetComponent<Renderer>().sharedMaterial.shader = Shader.Find("Sprites/Default");
        }
    }

    // When Disable
    private void OnDisable()
    {
        // Change Shader Default
        GetComponent<Renderer>().sharedMaterial.shader = Shader.Find("Sprites/Default");
    }

    // When Enable
    private void OnEnable()
    {
        // Start Method
        Start();
    }
}
