/*
 * Fires a one-time expanding shockwave when the player comes within attackDist. Start gives the
 * flower and the wave their own material copies, so later color and dissolve changes stay on this
 * object, and hides the wave. Update starts the attack once, then each frame grows the wave toward
 * scale 14 and moves its dissolve toward endDissolve. Past 13.9 it hides the wave, recolors the
 * flower and marks it used, so it never fires again.
 */
using UnityEngine;

public class shockLily : MonoBehaviour {
    public float expandSpeed;
    public Transform shockWave;
    public float attackDist = 7f;
    public Color usedColour;//Preety Colour :)
    public float Damage = 2.5f;
    [Header("Shockwave Stuff")] public float startDissolve;
    [Header("Shockwave Stuff")] public float endDissolve;
    [Header("Shockwave Stuff")] public float Speed;

    Material runMat;
    Material shockMat;
    Renderer rend;
    Transform player;
    bool attacking;
    bool IsUsed = false;
    void Start () {
        rend = GetComponent<Renderer>();
        runMat = new Material(rend.material);
        rend.material = runMat;
        player = PlayerLocManager.Player;
        shockMat = new Material(shockWave.GetComponent<Renderer>().material);
        shockWave.GetComponent<Renderer>().material = shockMat;
        shockWave.gameObject.SetActive(false);

    }

    private void Update () {
        if (Vector3.Distance(this.transform.position, this.player.position) < this.attackDist && !IsUsed && !attacking) {
            shockWave.gameObject.SetActive(true);
            shockWave.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            attacking = true;
            shockMat.SetFloat("_Dissolve", startDissolve);

        }
        if (attacking) {

            float newDissolve = Mathf.MoveTowards(shockMat.GetFloat("_Dissolve"), endDissolve, Speed);
            shockMat.SetFloat("_Dissolve", newDissolve);

            
            Vector3 newSize = Vector3.MoveTowards(shockWave.localScale, new Vector3(14, 14, 14), expandSpeed);
            shockWave.transform.localScale = newSize;

            // Vector3.MoveTowards limits the length of the whole step, so each axis grows by about
            // expandSpeed/1.73 per frame and finally lands exactly on 14, which passes this check.
            if (shockWave.localScale.x > 13.9f) {
                attacking = false;
                runMat.color = usedColour;
                IsUsed = true;
                shockWave.gameObject.SetActive(false);
            }
        }
    }
}
