/*
 * Camera image effect that draws each frame through a material built from the shader. It passes
 * the source image and two scanline values that count down over time. Each value jumps to a random
 * spot when it reaches zero, and also by chance on some frames.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class VCREffect : MonoBehaviour {
	public Shader shader;
	/// <summary>
	/// Static, so every instance shares one material; disabling any instance destroys it, and the
	/// getter builds a new one on next use.
	/// </summary>
	private static Material m_Material;
	private float m_yScanline;
	private float m_xScanline;

	protected void OnDisable() {
		if ( m_Material ) {
			DestroyImmediate( m_Material );
		}
	}

	void OnRenderImage( RenderTexture source, RenderTexture destination ) {
		material.SetTexture( "_VCRTex", source );
		m_yScanline -= Time.deltaTime * 0.6f;
		m_xScanline -= Time.deltaTime * 0.8f;
		// Besides reaching zero, each frame has a 4% chance of a new y value and a 5% chance of a
		// new x value.
		if (m_yScanline <= 0 || Random.value < 0.04f)
			m_yScanline = Random.value;
		if (m_xScanline <= 0 || Random.value < 0.05f)
			m_xScanline = Random.value;
		material.SetFloat( "_yScanline", m_yScanline );
		material.SetFloat("_xScanline", m_xScanline);
		Graphics.Blit (source, destination, material);
	}

	protected Material material {
		get {
			if ( m_Material == null ) {
				m_Material = new Material ( shader );
				m_Material.hideFlags = HideFlags.DontSave;
			}
			return m_Material;
		}
	}
}
