using UnityEngine;
using System.IO;
using System.Collections.Generic;

[System.Serializable]
public class Data
{
    public float MaxHealth = 50;
    public float Health = 50;
    public string README = "WARNING: DO NOT EDIT THIS SAVE FILE UNLESS YOU KNOW WHAT YOURE DOING";

    public List<int> SavedItemIDs;
    public List<Vector3> SavedItemPos;

    public int[] InventoryContents; 
    public int[] InventoryAmounts;

    public bool[] IsFull;

    public bool HasSaved;
}

public class SaveData : MonoBehaviour
{
    [Header("Use this to spawn items based on their ItemID")]
    public GameObject[] Items;

    public static Data emptyData;

    public static void MakeEmptySaveFile()
    {
        string json = JsonUtility.ToJson(emptyData);
        File.WriteAllText(Application.dataPath + "/SAVE_FILE_DO_NOT_EDIT.txt", json);
    }

    void Start()
    {
        Load();
    }

    public void Save()
    {
        playerHealth health = FindObjectOfType<playerHealth>();
        Inventory inventory = FindObjectOfType<Inventory>();

        Data data = new Data
        {
            MaxHealth = health.MaxHealth,
            Health = health.currentHeath,
            InventoryAmounts = inventory.amountPerSlot,
            InventoryContents = inventory.contents,
            IsFull = inventory.IsFull,
            HasSaved = true
        };

        data.SavedItemIDs = new List<int>();
        data.SavedItemPos = new List<Vector3>();

        data.SavedItemIDs.Clear();
        data.SavedItemPos.Clear();

        ResourcePickup[] pickups = FindObjectsOfType<ResourcePickup>();

        if (pickups.Length > 0)
        {
            foreach (ResourcePickup item in pickups)
            {
                if (item.transform.position.y > 400)
                {
                    data.SavedItemIDs.Add(item.ItemID);
                    data.SavedItemPos.Add(item.transform.position); 
                }
            }
        }

        string json = JsonUtility.ToJson(data);
        File.WriteAllText(Application.dataPath + "/SAVE_FILE_DO_NOT_EDIT.txt", json);
    }

    

    public void Load()
    {
        string json = File.ReadAllText(Application.dataPath + "/SAVE_FILE_DO_NOT_EDIT.txt");

        if (!string.IsNullOrEmpty(json))
        {
            Data data = JsonUtility.FromJson<Data>(json);

            if (data.HasSaved)
            {
                playerHealth health = FindObjectOfType<playerHealth>();
                Inventory inventory = FindObjectOfType<Inventory>();

                inventory.amountPerSlot = data.InventoryAmounts;
                inventory.contents = data.InventoryContents;
                inventory.IsFull = data.IsFull;

                for (int i = 0; i < inventory.slots.Length; i++)
                {
                    if (!inventory.IsFull[i]) continue;

                    Instantiate(Items[inventory.contents[i]].GetComponent<ResourcePickup>().ItemButton, inventory.slots[i].transform, false);
                }

                health.MaxHealth = data.MaxHealth;
                health.currentHeath = data.Health;

                for (int i = 0; i < data.SavedItemIDs.Count; i++)
                {
                    Instantiate(Items[data.SavedItemIDs[i]], data.SavedItemPos[i], Quaternion.identity);
                }
            }
        }
    }
}
