/*
 * At scene start, loads the saved game data, turns on the shared UI root and spawns the player
 * prefab chosen by skinID, so skin 2003 loads Player/Player_2003. It registers that player with
 * PlayingCol before calling InitInfo, then sets the main camera's field of view to 50.
 */
using UnityEngine;

public class WaterShooty_ScenceLoad : MonoBehaviour
{
    public GameObject player;
    private WaterShooty_GameData gameData;
    private GameObject people;

    // Use this for initialization
    private void Start()
    {
        gameData = Singleton<WaterShooty_DataManager>.Instance.ReadJsonData();

        WaterShooty_GameLoder.uiObj.SetActive(true);

        player = Instantiate(Singleton<WaterShooty_ResManager>.Instance.LoadPeople("Player/Player_" + gameData.skinID));
        MonoSingleton<PlayingCol>.Instance.player = player;
        player.GetComponent<PlayerCol>().InitInfo();

        Camera.main.fieldOfView = 50.0f;
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
