/*
 * Runs a portal that opens when the player comes near and sends the player into a random anomaly
 * challenge. Within DistanceThreshold it plays the rays and slides its top and bottom halves
 * apart, and it closes them again when the player leaves. Pressing F starts a dissolve teleport
 * effect. At the effect's low point the challenge world is shown and the player is moved to a
 * challenge position taken from AnomalyChallenges, with level 1 positions used up before level 2
 * and level 2 before level 3.
 */
using UnityEngine;

public class AnomalyScatter : MonoBehaviour
{
    public float DistanceThreshold = 10f;
    public float openSpeed = 0.1f;

    public ParticleSystem rays;

    public Transform topPart;
    public Transform bottomPart;

    bool lerping;

    Vector3 topTarget;
    Vector3 bottomTarget;

    Vector3 topDef;
    Vector3 bottomDef;

    Vector3 topOpen;
    Vector3 bottomOpen;

    Transform player;

    [Header("Teleportation Effect")]
    public GameObject TPeffect;
    public float dissolveTarget;
    public float tpChangeSpeed;
    bool tping;

    MeshRenderer mr;

    public GameObject challengeWorld;

    void Start()
    {
        player = PlayerLocManager.Player;

        topDef = topPart.position;
        bottomDef = bottomPart.position;
        // The top half opens 0.75 units up and the bottom half 0.75 units down.
        topOpen = new Vector3(topPart.position.x, topPart.position.y + 0.75f, topPart.position.z);
        bottomOpen = new Vector3(bottomPart.position.x, bottomPart.position.y - 0.75f, bottomPart.position.z);

        // The challenge world starts hidden and is shown only when a teleport reaches its low
        // point.
        challengeWorld = GameObject.Find("AnomalyChallenge");
        challengeWorld.SetActive(false);
    }

    void Update()
    {
        if(Vector3.Distance(player.position, transform.position) <= DistanceThreshold)
        {
            // While a teleport runs, the opening branch is skipped, so F cannot start a second
            // effect.
            if (tping == false)
            {
                rays.Play();

                lerping = true;

                topTarget = topOpen;
                bottomTarget = bottomOpen;
                if (Input.GetKeyDown(KeyCode.F))
                {
                    GameObject tp = Instantiate(TPeffect, player.position, Quaternion.identity);
                    tp.transform.parent = player;
                    tp.transform.localScale = new Vector3(3, 3, 3);

                    mr = tp.GetComponent<MeshRenderer>();

                    tping = true;
                    dissolveTarget = -0.1f;
                }
            }
        }
        else
        {
            rays.Stop();

            lerping = true;

            topTarget = topDef;
            bottomTarget = bottomDef;
        }

        if (lerping)
        {
            // Both halves move openSpeed units per frame; at 0.1 the 0.75 gap takes 8 frames.
            topPart.position = Vector3.MoveTowards(topPart.position, topTarget, openSpeed);
            bottomPart.position = Vector3.MoveTowards(bottomPart.position, bottomTarget, openSpeed);

            // Only the bottom half is tested because both halves travel the same 0.75 at the same
            // speed and arrive together; the snap then removes any leftover offset.
            if(Vector3.Distance(bottomPart.position, bottomTarget) < 0.0001)
            {
                lerping = false;
                topPart.position = topTarget;
                bottomPart.position = bottomTarget;
            }
        }

        if (tping)
        {
            Material[] mats = mr.materials;

            float dis = Mathf.MoveTowards(mats[0].GetFloat("_Dissolve"), dissolveTarget, tpChangeSpeed);
            mats[0].SetFloat("_Dissolve", dis);
            mr.materials = mats;

            if (mats[0].GetFloat("_Dissolve") < 0)
            {
                dissolveTarget = 1.1f;
                mats[0].SetFloat("_Dissolve", 0f);
                AnomalyChallenges challenges = FindObjectOfType<AnomalyChallenges>();

                challengeWorld.SetActive(true);

                // Lists are tried in level order, so level 2 is used only once L1Current is empty;
                // when all three are empty the player is not moved.
                if (challenges.L1Current.Count == 0)
                {
                    if (challenges.L2Current.Count == 0)
                    {
                        if (challenges.L3Current.Count == 0)
                        {
                            Debug.Log("he beat the game");
                        }
                        else
                        {
                            // The int overload of Random.Range excludes its upper bound, so the
                            // index is always valid, and removing the chosen entry keeps it from
                            // being picked again.
                            int index = Random.Range(0, challenges.L3Current.Count);
                            player.position = challenges.L3Current[index];

                            challenges.L3Current.Remove(challenges.L3Current[index]);
                        }
                    }
                    else
                    {
                        int index = Random.Range(0, challenges.L2Current.Count);
                        player.position = challenges.L2Current[index];

                        challenges.L2Current.Remove(challenges.L2Current[index]);
                    }
                }
                else
                {
                    int index = Random.Range(0, challenges.L1Current.Count);
                    player.position = challenges.L1Current[index];

                    challenges.L1Current.Remove(challenges.L1Current[index]);
                }
            }

            // Once the dissolve climbs past 1 the effect object is destroyed and F can start a new
            // teleport.
            if (mats[0].GetFloat("_Dissolve") > 1)
            {
                tping = false;
                Destroy(mr.gameObject);
            }
        }
    }
}
