/*
 * Wind projectile that resets, jumps to its start point and tweens linearly to its end point over
 * one second through DOTween's getter and setter.
 */
using UnityEngine;
using DG.Tweening;

public class SnortingWind : Projectile
{
  
    public void Init(Vector3 startPos,Vector3 endPos)
    {
        Reset();
        transform.position = startPos;
        DOTween.To(GetPosition, SetPosition, endPos, 1f).SetEase(Ease.Linear);
    }
    void SetPosition(Vector3 vector)
    {
        transform.position = vector;
    }
    Vector3 GetPosition()
    {
        return transform.position;
    }
}
