/*
 * Keeps the player's hit points and lowers them by each hit's damage, clamping at zero so they
 * never go negative.
 */
using UnityEngine;

/// <summary>
/// The first-person player.
/// </summary>
public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100.0f;
    public PlayerWeapons PlayerWeaponsComponent;

    public void ApplyDamage(float damage, Transform attacker, bool isExplosion)
    {
        hitPoints -= damage;
        if (hitPoints < 0)
        {
            hitPoints = 0;
        }
    }
}
