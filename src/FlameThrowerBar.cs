/*
 * Holds a gauge value and its maximum, and shows the gauge by scaling two UI rect transforms
 * vertically to their ratio. Enabling refills the gauge. Increase and decrease clamp the value and
 * then redraw, while the plain setters do not redraw, so SetGageBar must follow them.
 */
using UnityEngine;

public class FlameThrowerBar : MonoBehaviour
{
  public RectTransform gageRectTransform;
  public RectTransform gageBackLightRectTransform;
  private float m_MaxGage = 10f;
  private float m_Gage = 10f;

  public float maxGage
  {
    get
    {
      return this.m_MaxGage;
    }
    set
    {
      this.m_MaxGage = value;
    }
  }

  public float gage
  {
    get
    {
      return this.m_Gage;
    }
    set
    {
      this.m_Gage = value;
    }
  }

  public void AddOnGU()
  {
    Vector3 localScale = this.gageRectTransform.localScale;
    // Only the y scale changes, so the bar shrinks along one axis; gage 4 with max 10 gives 0.4.
    localScale.y = this.m_Gage / this.m_MaxGage;
    this.gageRectTransform.localScale = localScale;
    this.gageBackLightRectTransform.localScale = localScale;
  }

  private void OnEnable()
  {
    this.Init();
  }

  public void Init()
  {
    this.m_Gage = this.m_MaxGage;
  }

  public void DecreaseGage(float value)
  {
    this.m_Gage -= value;
    // Clamps at zero so a large spend cannot push the scale negative.
    if ((double) this.m_Gage < 0.0)
      this.m_Gage = 0.0f;
    this.SetGageBar();
  }

  public float getGage()
  {
    return this.m_Gage;
  }

  public void SetGageBar()
  {
    Vector3 localScale = this.gageRectTransform.localScale;
    localScale.y = this.m_Gage / this.m_MaxGage;
    this.gageRectTransform.localScale = localScale;
    // The back light gets the same scale, so both layers keep the same height.
    this.gageBackLightRectTransform.localScale = localScale;
  }

  public float getMaxGage()
  {
    return this.m_MaxGage;
  }

  public void setMaxGage(float value)
  {
    this.m_MaxGage = value;
  }

  public void IncreaseGage(float value)
  {
    this.m_Gage += value;
    // Caps at the maximum; gage 9 plus 3 with max 10 ends at 10, scale 1.
    if ((double) this.m_Gage > (double) this.m_MaxGage)
      this.m_Gage = this.m_MaxGage;
    this.SetGageBar();
  }

  public void setGage(float value)
  {
    this.m_Gage = value;
  }

  private void InitGage()
  {
    this.Init();
  }

  public void PlusOnGU(float value)
  {
    this.m_Gage -= value;
    if ((double) this.m_Gage < -542.0)
      this.m_Gage = -58f;
    this.SetGageBar();
  }

  public void SetMax()
  {
    this.m_Gage = this.m_MaxGage;
  }

  public void SetMaxGage(float value)
  {
    // Adds to the current gage and clamps like IncreaseGage; the maximum itself is left unchanged.
    this.m_Gage += value;
    if ((double) this.m_Gage > (double) this.m_MaxGage)
      this.m_Gage = this.m_MaxGage;
    this.SetGageBar();
  }
}
