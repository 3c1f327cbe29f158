/*
 * Keeps a list of spawn slots and spawns networked vehicles into them through Photon. Each slot
 * pairs a spawn-point transform with candidate vehicle prefabs and the vehicle currently there.
 * AddVehicleToList turns a vehicle name into prefabs loaded from Resources and registers a new
 * slot. Every 25 seconds the master client fills empty slots with a random prefab. It then sends
 * each slot's car view ID, keyed by the slot transform's name, to the other clients, which store
 * it in their matching slot. Vehicle purchases go through PlayerBuyCar, which runs the spawn on
 * the master client, directly or by RPC.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnCarsInMap : Photon.MonoBehaviour
{
    /// <summary>
    /// PhotonView used to send the RPCs in this class; the RPC methods below must live on the same
    /// object as this view so the calls can reach them.
    /// </summary>
    public PhotonView view;
    /// <summary>
    /// Spawn slots, filled by AddVehicleToList and read by InstantiateCar and UpdateCarGameObject
    /// on every client.
    /// </summary>
    public List<CarsSpawn> carsSpawn;
    [System.Serializable]
    public class PropData
    {
        public List<GameObject> CarPrefab;
        public string name;
        public float value;
    }

    /// <summary>
    /// One spawn slot: its candidate prefabs, the transform where vehicles appear, and the vehicle
    /// instance currently occupying it.
    /// </summary>
    [System.Serializable]
    public class CarsSpawn
    {
        public List<GameObject> CarPrefab;
        /// <summary>
        /// Its name is the key UpdateCarGameObject uses to match slots across clients, so slot
        /// transforms need matching names on every client.
        /// </summary>
        public Transform Position;
        /// <summary>
        /// Empty until a vehicle is spawned or received by RPC. Because a destroyed Unity object
        /// compares equal to null, a slot whose car was destroyed counts as empty again.
        /// </summary>
        public GameObject Car;
   
    }
    public List<PropData> propData = new List<PropData>();

    /// <summary>
    /// These prefabs are only used for their names, which InstantiateSingleCar passes to
    /// PhotonNetwork.InstantiateSceneObject.
    /// </summary>
    public GameObject Sedan;
    public GameObject Truck;
    public GameObject Muscle;
    public GameObject ArmyTruck;
    public GameObject ArmyTruck2;
    public GameObject Helicopter;
    public GameObject ArmoredVehicle;
    public GameObject APC;
    public GameObject APC2;
    public GameObject Tank2;
    public GameObject Tank;
    public GameObject AttackHelicopter;
    private GameObject tempVehicle;

    void Start()
    {
        // Starts at once and repeats every 25 seconds, so an emptied slot is refilled within 25
        // seconds on the master client.
        InvokeRepeating("InstantiateCar", 0, 25);
    }

    /// <summary>
    /// Builds the prefab list for a vehicle name, then adds a new slot at the given transform. Each
    /// child of that transform is destroyed, so any placeholder objects under the spawn point are
    /// removed.
    /// </summary>
    public void AddVehicleToList(string vehicle, Transform position)
    {
        List<GameObject> vehicleGameObjectList = new List<GameObject>();

        // Matching is by substring and the first matching branch wins. For example, "Van 2_red"
        // takes the Van 2_ branch and gets three prefabs. A name that no branch matches leaves the
        // list empty.
        if (vehicle.Contains("4x4_"))
        {
            // Resources.Load returns null when no asset has that name, so a missing asset adds a
            // null entry rather than skipping it.
            vehicleGameObjectList.Add(Resources.Load("4x4_blue", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("4x4_green", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("4x4_red", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Ambulance"))
        {
            vehicleGameObjectList.Add(Resources.Load("Ambulance", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("APC 2(Tank)"))
        {
            vehicleGameObjectList.Add(Resources.Load("APC 2(Tank)", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("APC(Tank)"))
        {
            vehicleGameObjectList.Add(Resources.Load("APC(Tank)", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Armored Vehicle (Tank)"))
        {
            vehicleGameObjectList.Add(Resources.Load("Armored Vehicle (Tank)", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Army Truck 1"))
        {
            vehicleGameObjectList.Add(Resources.Load("Army Truck 1", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Army Truck 2"))
        {
            vehicleGameObjectList.Add(Resources.Load("Army Truck 2", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Attack Helicopter"))
        {
            vehicleGameObjectList.Add(Resources.Load("Attack Helicopter", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Bus_"))
        {
            vehicleGameObjectList.Add(Resources.Load("Bus_green", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Bus_white", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Fire Truck"))
        {
            vehicleGameObjectList.Add(Resources.Load("Fire Truck", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Forklift"))
        {
            vehicleGameObjectList.Add(Resources.Load("Forklift", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Helicopter_"))
        {
            vehicleGameObjectList.Add(Resources.Load("Helicopter_brown", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Helicopter_green", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Helicopter_grey", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Ice Cream Truck"))
        {
            vehicleGameObjectList.Add(Resources.Load("Ice Cream Truck", typeof(GameObject)) as GameObject);
        }
        else if (vehicle.Contains("Limo_"))
        {
            vehicleGameObjectList.Add(Resources.Load("Limo_black", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Limo_blue", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Limo_white", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Mail Truck"))
        {
            vehicleGameObjectList.Add(Resources.Load("Mail Truck", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Milk Truck"))
        {
            vehicleGameObjectList.Add(Resources.Load("Milk Truck", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Muscle_"))
        {
            vehicleGameObjectList.Add(Resources.Load("Muscle_blue", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Muscle_orange", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Muscle_pink", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Muscle_purple", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Muscle_red", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Old Car 2_"))
        {
            vehicleGameObjectList.Add(Resources.Load("Old Car 2_blue", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Old Car 2_dark", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Old Car 2_grey", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Old Car 2_red", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Old Car_"))
        {
            vehicleGameObjectList.Add(Resources.Load("Old Car_black", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Old Car_blue", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Old Car_grey", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Old Car_red", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Police Car"))
        {
            vehicleGameObjectList.Add(Resources.Load("Police Car", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Rubbish Truck"))
        {
            vehicleGameObjectList.Add(Resources.Load("Rubbish Truck", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Sedan_"))
        {
            vehicleGameObjectList.Add(Resources.Load("Sedan_black", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Sedan_blue", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Sedan_green", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Sedan_white", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Station Wagon_"))
        {
            vehicleGameObjectList.Add(Resources.Load("Station Wagon_blue", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Station Wagon_green", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Station Wagon_red", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Swat"))
        {
            vehicleGameObjectList.Add(Resources.Load("Swat", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Tank 1"))
        {
            vehicleGameObjectList.Add(Resources.Load("Tank 1", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Tank 2"))
        {
            vehicleGameObjectList.Add(Resources.Load("Tank 2", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Taxi"))
        {
            vehicleGameObjectList.Add(Resources.Load("Taxi", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Troop Vehicle"))
        {
            vehicleGameObjectList.Add(Resources.Load("Troop Vehicle", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Truck 2_"))
        {
            vehicleGameObjectList.Add(Resources.Load("Truck 2_black", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Truck 2_blue", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Truck 2_grey", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Truck 2_red", typeof(GameObject)) as GameObject);
        }
        else if (vehicle.Contains("Truck 3_"))
        {

            vehicleGameObjectList.Add(Resources.Load("Truck 3_red", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Truck 3_white", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Truck_"))
        {
            vehicleGameObjectList.Add(Resources.Load("Truck_black", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Truck_blue", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Truck_red", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Truck_white", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Ute_"))
        {
            vehicleGameObjectList.Add(Resources.Load("Ute_blue", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Ute_red", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Ute_yellow", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("Van 2_"))
        {
            vehicleGameObjectList.Add(Resources.Load("Van 2_aqua", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Van 2_green", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Van 2_red", typeof(GameObject)) as GameObject);


        }
        else if (vehicle.Contains("Van_"))
        {
            vehicleGameObjectList.Add(Resources.Load("Van_aqua", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Van_red", typeof(GameObject)) as GameObject);
            vehicleGameObjectList.Add(Resources.Load("Van_yellow", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("BigMonsterTruck"))
        {
            // "BigMonsterTruck" also contains "MonsterTruck", so this branch has to stay ahead of
            // the MonsterTruck one.
            vehicleGameObjectList.Add(Resources.Load("BigMonsterTruck", typeof(GameObject)) as GameObject);
        }else if (vehicle.Contains("BigUte"))
        {
            vehicleGameObjectList.Add(Resources.Load("BigUte", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("DuneBuggy"))
        {
            vehicleGameObjectList.Add(Resources.Load("DuneBuggy", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("MonsterTruck"))
        {
            vehicleGameObjectList.Add(Resources.Load("MonsterTruck", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("MonsterUte"))
        {
            vehicleGameObjectList.Add(Resources.Load("MonsterUte", typeof(GameObject)) as GameObject);

        }
        else if (vehicle.Contains("MuscleCar"))
        {
            vehicleGameObjectList.Add(Resources.Load("MuscleCar", typeof(GameObject)) as GameObject);
        }          
        else if (vehicle.Contains("Troopcar"))
        {
            vehicleGameObjectList.Add(Resources.Load("Troopcar", typeof(GameObject)) as GameObject);
        }
        else if (vehicle.Contains("Van"))
        {
            // Any name containing "Van" matches here, so "Van 2_aqua" or "Van_red" reach their
            // colour lists only because the Van 2_ and Van_ branches come first.
            vehicleGameObjectList.Add(Resources.Load("Van", typeof(GameObject)) as GameObject);
        }
        else if (vehicle.Contains("WarTruck"))
        {
            vehicleGameObjectList.Add(Resources.Load("WarTruck", typeof(GameObject)) as GameObject);

        }

        // Car is left unset, so the new slot counts as empty and InstantiateCar fills it on its
        // next run.
        CarsSpawn cS = new CarsSpawn();
        cS.CarPrefab = vehicleGameObjectList;
        cS.Position = position;
        carsSpawn.Add(cS);
        // Destroy is deferred until the end of the frame, so the children remain in place while
        // the loop enumerates them.
        foreach (Transform t in position)
        {
            Destroy(t.gameObject);
        }

    }

    /// <summary>
    /// Scene objects in Photon can only be created by the master client, so a non-master client
    /// forwards the request to it by RPC. The master client spawns the vehicle directly.
    /// </summary>
    public void PlayerBuyCar(string vehicle, string playerName)
    {
        if (PhotonNetwork.isMasterClient)
        {
            InstantiateSingleCar(vehicle, playerName);
        }
        else
        {
            view.RPC("InstantiateSingleCar", PhotonTargets.MasterClient, vehicle, playerName);
        }
      
    }

    [PunRPC]
    void InstantiateSingleCar(string vehicle, string playerName)
    {
        if (vehicle == "Sedan")
        {
            // Spawns the vehicle 15 units in front of the player, facing the player's direction,
            // as a room-owned object in group 0 with no instantiation data.
            PhotonNetwork.InstantiateSceneObject(Sedan.name, GameObject.Find(playerName).transform.position + GameObject.Find(playerName).transform.forward*15, GameObject.Find(playerName).transform.rotation, 0, null);
            return;
        }if (vehicle == "Truck")
        {
            PhotonNetwork.InstantiateSceneObject(Truck.name, GameObject.Find(playerName).transform.position + GameObject.Find(playerName).transform.forward*15, GameObject.Find(playerName).transform.rotation, 0, null);
            return;
        }
        if (vehicle == "Muscle")
        {
            PhotonNetwork.InstantiateSceneObject(Muscle.name, GameObject.Find(playerName).transform.position + GameObject.Find(playerName).transform.forward*15, GameObject.Find(playerName).transform.rotation, 0, null);
            return;
        }

        if (vehicle == "Army Truck")
        {

            PhotonNetwork.InstantiateSceneObject(ArmyTruck.name, GameObject.Find(playerName).transform.position + GameObject.Find(playerName).transform.forward*15, GameObject.Find(playerName).transform.rotation, 0, null);
            return;
        }
        if (vehicle == "Army Truck 2")
        {
            PhotonNetwork.InstantiateSceneObject(ArmyTruck2.name, GameObject.Find(playerName).transform.position + GameObject.Find(playerName).transform.forward*15, GameObject.Find(playerName).transform.rotation, 0, null);
            return;
        }
        if (vehicle == "Helicopter")
        {
            PhotonNetwork.InstantiateSceneObject(Helicopter.name, GameObject.Find(playerName).transform.position + GameObject.Find(playerName).transform.forward*15, GameObject.Find(playerName).transform.rotation, 0, null);
            return;
        }
        if (vehicle == "Armored Vehicle")
        {
            PhotonNetwork.InstantiateSceneObject(ArmoredVehicle.name, GameObject.Find(playerName).transform.position + GameObject.Find(playerName).transform.forward*15, GameObject.Find(playerName).transform.rotation, 0, null);
            return;
        }
        if (vehicle == "APC")
        {
            PhotonNetwork.InstantiateSceneObject(APC.name, GameObject.Find(playerName).transform.position + GameObject.Find(playerName).transform.forward*15, GameObject.Find(playerName).transform.rotation, 0, null);
            return;
        }
        if (vehicle == "APC 2")
        {
            PhotonNetwork.InstantiateSceneObject(APC2.name, GameObject.Find(playerName).transform.position + GameObject.Find(playerName).transform.forward*15, GameObject.Find(playerName).transform.rotation, 0, null);
            return;
        }
        if (vehicle == "Tank 2")
        {
            PhotonNetwork.InstantiateSceneObject(Tank2.name, GameObject.Find(playerName).transform.position + GameObject.Find(playerName).transform.forward*15, GameObject.Find(playerName).transform.rotation, 0, null);
            return;
        }
        if (vehicle == "Tank")
        {
            PhotonNetwork.InstantiateSceneObject(Tank.name, GameObject.Find(playerName).transform.position + GameObject.Find(playerName).transform.forward*15, GameObject.Find(playerName).transform.rotation, 0, null);
            return;
        }
        if (vehicle == "Attack Helicopter")
        {
            PhotonNetwork.InstantiateSceneObject(AttackHelicopter.name, GameObject.Find(playerName).transform.position + GameObject.Find(playerName).transform.forward*15, GameObject.Find(playerName).transform.rotation, 0, null);
            return;
        }
    }
    /// <summary>
    /// Runs on every client on the repeat timer, but each branch also requires the master client,
    /// so only the master spawns vehicles or sends RPCs.
    /// </summary>
    void InstantiateCar()
    {
        for (int i = 0; i < carsSpawn.Count; i++)
        {
            // Requires a prefab list and an empty slot. After the spawned car is destroyed, the
            // slot qualifies again.
            if (carsSpawn[i].CarPrefab != null && carsSpawn[i].Car == null && PhotonNetwork.isMasterClient)
            {
                // With three candidate prefabs, Range(0, 3) yields 0, 1 or 2.
                int vehicleRand = UnityEngine.Random.Range(0, carsSpawn[i].CarPrefab.Count);
                carsSpawn[i].Car = PhotonNetwork.InstantiateSceneObject(carsSpawn[i].CarPrefab[vehicleRand].name, carsSpawn[i].Position.transform.position, carsSpawn[i].Position.transform.rotation, 0, null);
                // The other clients get the new car's view ID plus the slot transform's name,
                // which lets them find the same slot in their own list.
                view.RPC("UpdateCarGameObject", PhotonTargets.Others, carsSpawn[i].Car.gameObject.GetViewID(), carsSpawn[i].Position.transform.name);
            }else if(carsSpawn[i].Car != null && PhotonNetwork.isMasterClient)
            {
                // The view ID of an occupied slot is sent again on every tick, so clients that
                // missed the first RPC still get the reference within 25 seconds.
                view.RPC("UpdateCarGameObject", PhotonTargets.Others, carsSpawn[i].Car.gameObject.GetViewID(), carsSpawn[i].Position.transform.name);
            }
        }
    }

    /// <summary>
    /// Runs on non-master clients. It stores the networked car in every slot whose spawn point has
    /// the given name, so two slots with the same name receive the same car.
    /// </summary>
    [PunRPC]
    void UpdateCarGameObject(int ViewID, string id)
    {
        for (int i = 0; i < carsSpawn.Count; i++)
        {           
            if (carsSpawn[i].Position.name == id)
            {
                // PhotonView.Find resolves the view ID to the local copy of the networked object.
                carsSpawn[i].Car = PhotonView.Find(ViewID).gameObject;

            }
        }
    }
}
