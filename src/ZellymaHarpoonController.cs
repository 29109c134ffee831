/*
 * Fires the harpoon when StartFire is called. When the attached trigger reports contact, it lets
 * the boss react, deals the fixed damage as a harpoon hit and plays the impact sound.
 */
using UnityEngine;

public class ZellymaHarpoonController : MonoBehaviour
{
    public Zellyma zellyma;
    public Animator animator;
    public AttachToObjectTrigger attachToObjectTrigger;
    public HarpoonLightController lightController;

    public int damage = 500;

    public void StartFire()
    {
        animator.SetTrigger(MetaData.TriggerStart);
        lightController.HarpoonFired();
        zellyma.soundPlayer.OnPlayHarpoonSound(0);
    }

    void OnGigTriggerEnter()
    {
        // This runs before the damage is applied, so HitToHarpoon's state checks see the boss as
        // it was before this hit.
        zellyma.HitToHarpoon();
        zellyma.OnHitByHarpoon(new HitInfo(damage, transform.position, Vector3.up, 2));
        zellyma.soundPlayer.OnPlayHarpoonSound(1);
    }

    void Start()
    {
        // Registers the contact callback once at start.
        attachToObjectTrigger.Init(OnGigTriggerEnter);
    }
}
