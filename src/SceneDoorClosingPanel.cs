/*
 * Controls the closing-door transition panel. Awake records each tracked Image's colour and
 * anchored position, and OnDisable restores them, so every showing starts from the same look. The
 * public hooks play the closing sound, fade out the music and, on finish, ask the scene loader for
 * the next scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneDoorClosingPanel : MonoBehaviour
{
    public delegate void OnCallbackEvent();

    public AudioClip closingClip;
    public SceneLoader sceneLoader;
    private Image[] m_images;
    private Color[] m_originColor;
    private Vector2[] m_originPosition;

    private void Awake()
    {
        // Only Images on active objects at Awake are tracked, including this object's own Image.
        m_images = GetComponentsInChildren<Image>();
        m_originColor = new Color[m_images.Length];
        m_originPosition = new Vector2[m_images.Length];
        for (int i = 0; i < m_images.Length; i++)
        {
            m_originColor[i] = m_images[i].color;
        }
        // Both arrays have the same length as m_images, so index j matches the same image.
        for (int j = 0; j < m_originPosition.Length; j++)
        {
            m_originPosition[j] = m_images[j].rectTransform.anchoredPosition;
        }
    }

    private void OnDisable()
    {
        for (int i = 0; i < m_images.Length; i++)
        {
            m_images[i].color = m_originColor[i];
        }
        // This restores the positions as well as the colours, undoing any movement made while the
        // panel was shown.
        for (int j = 0; j < m_originPosition.Length; j++)
        {
            m_images[j].rectTransform.anchoredPosition = m_originPosition[j];
        }
    }

    public void OnFinishClose()
    {
        sceneLoader.LoadNextScene();
    }

    public void OnPlaySound()
    {
        if (closingClip != null)
        {
            SoundManager.Instance.PlayEffect(closingClip);
        }
        // Looping effects are stopped even when no closing clip is assigned.
        SoundManager.Instance.StopAllEffectLoop();
    }

    public void OnStopMusic()
    {
        SoundManager.Instance.StopMusic(0.5f);
    }
}
