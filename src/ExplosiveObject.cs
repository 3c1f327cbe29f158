/*
 * A component that carries one public flag, DisableDamage, and no behaviour.
 */
using UnityEngine;

public class ExplosiveObject : MonoBehaviour
{
    public bool DisableDamage;
}
