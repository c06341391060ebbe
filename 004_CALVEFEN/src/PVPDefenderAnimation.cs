/*
 * Replaces the clips of a legacy Animation component with the set matching a gun. Bows use
 * bowAnimation, the Secondary and Primary categories use their own arrays, and any other category
 * uses heavyAnimation.
 */
using CALVEFEN;
using UnityEngine;

public class PVPDefenderAnimation : MonoBehaviour
{
    public AnimationClip[] secondaryAnimation;
    public AnimationClip[] primaryAnimation;
    public AnimationClip[] bowAnimation;
    public AnimationClip[] heavyAnimation;

    public void SwitchAnim(Animation anim, Gun gun)
    {
        var cur = anim.clip.name;
        anim.clip = null;

        AnimationClip[] ClipAnims = null;
        if (gun.m_isBow)
        {
            ClipAnims = bowAnimation;
        }
        else if (gun.Category == WeaponItemType.WeaponCategory.Secondary)
        {
            ClipAnims = secondaryAnimation;
        }
        else if(gun.Category == WeaponItemType.WeaponCategory.Primary)
        {
            ClipAnims = primaryAnimation;
        }
        else
        {
            ClipAnims = heavyAnimation;
        }

        // Each clip replaces any clip of the same name, so state names stay the same across
        // weapons. GetClip returns null for a missing name, so the default clip becomes null if
        // the new set lacks it.
        foreach (var s in ClipAnims)
        {
            AnimationClip clip = anim.GetClip(s.name);
            if (clip != null)
            {
                anim.RemoveClip(clip);
            }
            anim.AddClip(s, s.name);
        }

        //try to restore current clip
        anim.clip = anim.GetClip(cur);
    }
}
