using UnityEngine;

/// <summary>
/// SpawnPoint
/// </summary>
public class bl_SpawnPoint : MonoBehaviour 
{
    public float SpawnSpace = 3;

    void Awake()
    {
#if UNITY_5_3 || UNITY_5_4 || UNITY_5_5 || UNITY_5_6
        ///Set Static Batch useful to many renderer on scene and no texture atlas to combine it, good for optimize.
        StaticBatchingUtility.Combine(gameObject);
#endif
    }

    void OnDestroy()
    {
    }

    public float SpawnRadius
    {
        get
        {
            return SpawnSpace;
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.matrix = Matrix4x4.TRS(transform.position, Quaternion.identity, new Vector3(1, 0.1f, 1));

        Color c = Color.green;
        Gizmos.color = c;
        Gizmos.DrawWireSphere(Vector3.zero, SpawnSpace);
        Gizmos.color = new Color(c.r, c.g, c.b, 0.4f);
        Gizmos.DrawSphere(Vector3.zero, SpawnSpace);
        Gizmos.matrix = Matrix4x4.identity;
        Gizmos.DrawLine(transform.position + transform.forward * SpawnSpace, transform.position + transform.forward * (2 * SpawnSpace));

        
    }
}
