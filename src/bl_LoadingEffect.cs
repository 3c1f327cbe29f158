/*
 * Spins a UI Image while Loading is true and fades it in, fading it out once false; Awake caches
 * the Image that Update tints each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class bl_LoadingEffect : MonoBehaviour {

    public bool Loading = false;
    private Image mImage;
    // Speed of rotation
    public float m_Speed = 500.0f;

    void Awake()
    {
        mImage = GetComponent<Image>();
    }


    //Update
    void Update()
    {
        if (Loading)
        {
            transform.Rotate(Vector3.forward * m_Speed * Time.deltaTime);
            Color a = mImage.color;
            // Each frame closes 2*deltaTime of the remaining gap, so alpha eases toward 1 without
            // quite reaching it.
            if (a.a < 1) { a.a = Mathf.Lerp(a.a, 1, Time.deltaTime * 2); }
            mImage.color = a;
        }
        else
        {
            Color a = mImage.color;
            if (a.a > 0) { a.a = Mathf.Lerp(a.a, 0, Time.deltaTime * 2); }
            mImage.color = a;
        }
    }
}
