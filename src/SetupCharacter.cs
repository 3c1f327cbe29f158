using UnityEngine;
using System.Collections.Generic;

public class SetupCharacter : MonoBehaviour
{
    public List<GameObject> Skins;

    /// <summary>
    /// Shows skin skinId (1 to 6) and hides the others.
    /// </summary>
    public void Setup(int skinId)
    {
        for (int i = 0; i < Skins.Count; i++)
        {
            Skins[i].SetActive(i == skinId - 1);
        }
    }
}
