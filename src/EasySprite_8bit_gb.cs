using UnityEngine;

// Add New GameObject Menu
[AddComponentMenu("Easy Sprites 2D/8 Bits - GB")]

// Execute At Editor Mode
[ExecuteInEditMode]



public class EasySprite_8bit_gb : MonoBehaviour
{

    // Material
    Material material;



    // Default Values
    #region [Initialize Value]

    [Range(0f, 1f)]
    public float _Alpha = 1.0f; // Default
    /// <summary>
    /// Passed to the shader unchanged each frame, unlike _Alpha, which is sent as 1 - _Alpha.
    /// </summary>
    [Range(0f, 10f)]
    public float _Size = 1f; // Default
    /// <summary>
    /// Written to the shader property "_Offset2", not "_Offset", so renaming either side breaks the
    /// link.
    /// </summary>
    [Range(0f, 10f)]
    public float _Offset = 1f; // Default


    #endregion [Initialize Value]

    // On Destroy
    void OnDestroy()
    {
        // Runs only in the editor outside Play mode. OnDisable, which resets the shader without
        // this check, has already run by then.
        if (!Application.isPlaying && Application.isEditor)
        {
            // Change Shader Default
            GetComponent<Renderer>().sharedMaterial.shader = Shader.Find("Sprites/Default");
        }
    }

    // When Enable
    private void OnEnable()
    {
        // Start Method
        Start();
    }

    // When Disable
    private void OnDisable()
    {
        // Change Shader Default
        GetComponent<Renderer>().sharedMaterial.shader = Shader.Find("Sprites/Default");
    }



    // Update is called once per frame
    void Update()
    {
        // Alpha
        GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha", 1f - _Alpha);
        // Size
        GetComponent<Renderer>().sharedMaterial.SetFloat("_Size", _Size);
        // Offset
        GetComponent<Renderer>().sharedMaterial.SetFloat("_Offset2", _Offset);

    }

    // Start is called at first time
    void Start()
    {
        // Material
        material = new Material(Shader.Find("EasySprite2D/8BitGB_EasyS2D"));

        // Change Material
        GetComponent<Renderer>().sharedMaterial = material;


        #region [Initialize]

        // Alpha
        GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha", 1f - _Alpha);
        // Size
        GetComponent<Renderer>().sharedMaterial.SetFloat("_Size", _Size);
        // Offset
        GetComponent<Renderer>().sharedMaterial.SetFloat("_Offset2", _Offset);


        #endregion [Initialize]

    }
}
