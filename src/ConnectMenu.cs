/*
 * Connects to Photon in the cae region with game version "1". Pressing C creates an open, visible
 * room named test for up to 64 players, and pressing J joins it. Once a room is joined, the test
 * scene loads asynchronously.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class ConnectMenu : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        PhotonNetwork.ConnectToRegion(CloudRegionCode.cae, "1");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            // Random.Range on ints excludes the upper bound, so names run from PlayerName1 to
            // PlayerName9999.
            PhotonNetwork.playerName = "PlayerName" + Random.Range(1, 10000);
            RoomOptions op = new RoomOptions();
            op.IsOpen = true;
            op.IsVisible = true;
            op.MaxPlayers = 64;
            PhotonNetwork.CreateRoom("test", op, null);
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            PhotonNetwork.playerName = "PlayerName" + Random.Range(1, 10000);
            PhotonNetwork.JoinRoom("test");
        }
    }
    IEnumerator LoadMap(string sceneName)
    {
        // Incoming network messages are held back while the scene changes, so none are handled
        // before the new scene exists.
        PhotonNetwork.isMessageQueueRunning = false;

        yield return new WaitForSeconds(0.01f);

        Application.backgroundLoadingPriority = ThreadPriority.High;

        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);
        yield return async;

        Debug.Log("Loading complete");
    }

    void OnJoinedRoom()
    {
        StartCoroutine(LoadMap("test"));
        print("Joined room");
    }
}
