/*
 * A component that only stores the index of the current weapon.
 */
using UnityEngine;

public class PlayerWeapons : MonoBehaviour
{
    public int currentWeapon;
}
