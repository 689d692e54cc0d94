/*
 * Lets the player leave a challenge. Pressing F within Distance wraps the player in a teleport
 * effect whose shader dissolve value falls, then moves the player and lets the value rise again.
 * When the effect has faded back it is destroyed and the reward drops appear. The finished
 * challenge then leaves its level's pending list on AnomalyChallenges, and the challenge world is
 * deactivated.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnomalyExit : MonoBehaviour
{
    public float Distance;
    public float dissolveTarget;
    public float tpChangeSpeed = 0.003f;

    public int ChalIndex;
    public int levelIndex;
    public GameObject[] Drops;

    Transform player;
    public GameObject ChallengeWorld;

    [Header("Teleportation Effect")]
    public GameObject TPeffect;
    private bool tping;

    MeshRenderer mr;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void Update()
    {
        // The tping check stops a second press from spawning another effect while one is running.
        if (Vector3.Distance(player.position, transform.position) < Distance && !tping && Input.GetKeyDown(KeyCode.F))
        {
            GameObject tp = Instantiate(TPeffect, player.position, Quaternion.identity);
            tp.transform.parent = player;
            tp.transform.localScale = new Vector3(3, 3, 3);

            mr = tp.GetComponent<MeshRenderer>();

            tping = true;
            dissolveTarget = -0.1f;
        }

        if (tping)
        {
            Material[] mats = mr.materials;

            // MoveTowards steps by tpChangeSpeed per frame, not scaled by time; at 0.003 a rise
            // from 0 to above 1 takes about 334 frames.
            float dis = Mathf.MoveTowards(mats[0].GetFloat("_Dissolve"), dissolveTarget, tpChangeSpeed);
            mats[0].SetFloat("_Dissolve", dis);
            mr.materials = mats;

            if (mats[0].GetFloat("_Dissolve") < 0)
            {
                dissolveTarget = 1.1f;
                mats[0].SetFloat("_Dissolve", 0f);

                // The player is moved only once, at the low point, because the dissolve is reset
                // to 0 and the target flipped to 1.1, so it never falls below 0 again.
                player.position = GameObject.Find("Q23Q23Q23").transform.position;
            }

            if (mats[0].GetFloat("_Dissolve") > 1)
            {
                tping = false;
                Destroy(mr.gameObject);

                DoDrops();
            }
        }
    }

    private void DoDrops()
    {
        for (int i = 0; i < Drops.Length; i++)
        {
            // Every drop spawns at the same spot, one unit ahead of the player and one unit up.
            Vector3 pos = player.position + player.forward + new Vector3(0, 1, 0);
            Instantiate(Drops[i], pos, Quaternion.identity);
        }

        // levelIndex 1 to 3 picks the list, and ChalIndex is this challenge's index in its Lvl list;
        // removing it again after the entry portal did changes nothing.
        if (levelIndex == 1)
        {
            FindObjectOfType<AnomalyChallenges>().L1Current.Remove(FindObjectOfType<AnomalyChallenges>().Lvl1Challenges[ChalIndex]);
        }

        if (levelIndex == 2)
        {
            FindObjectOfType<AnomalyChallenges>().L2Current.Remove(FindObjectOfType<AnomalyChallenges>().Lvl2Challenges[ChalIndex]);
        }

        if (levelIndex == 3)
        {
            FindObjectOfType<AnomalyChallenges>().L3Current.Remove(FindObjectOfType<AnomalyChallenges>().Lvl3Challenges[ChalIndex]);
        }

        ChallengeWorld.SetActive(false);
    }
}
