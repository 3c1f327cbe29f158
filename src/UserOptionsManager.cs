/*
 * Shows a popup that takes an image's sprite and is placed at the given position and rotation;
 * HideAvatar only deactivates it, leaving the sprite in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserOptionsManager : MonoBehaviour
{
    public GameObject AvatarPopup;
    public Image AvatarImage;

    public void ShowAvatar(Image image, Vector3 position, Quaternion rotation)
    {
        AvatarImage.sprite = image.sprite;
        AvatarPopup.transform.position = position;
        AvatarPopup.transform.rotation = rotation;
        AvatarPopup.SetActive(true);
    }

    public void HideAvatar()
    {
        AvatarPopup.SetActive(false);
    }
}
