/*
 * Scatters five ore prefabs across the terrain in amounts chosen by world size. Begin maps a size
 * of 250, 500, 750, 1000 or 1500 to index 0 to 4 of each distribution array and copies those
 * counts into the float fields. It then hands each prefab to the ScatterManager found in Start, so
 * Begin must run after Start.
 */
using UnityEngine;

public class OreScatterer : MonoBehaviour
{
    public GameObject Titan, Coal, Iron, Explodium, Exosilicon;
    public int[] IronDistributions, CoalDistributions, TitanDistributions, ExplodiumDistribs, ExosilDistribs;
    public float IronDistrib, CoalDistrib, TitanDistrib, ExplodiumDistrib, ExosilDistrib;
    ScatterManager SM;

    void Start()
    {
        SM = FindObjectOfType<ScatterManager>();
        
    }

    public void Begin(float Size)
    {
        // A size that matches none of the five branches leaves the Distrib fields with whatever
        // values they already held. For example, a size of 750 reads index 2 of every array.
        if(Size == 250)
        {
            IronDistrib = IronDistributions[0];
            CoalDistrib = CoalDistributions[0];
            TitanDistrib = TitanDistributions[0];
            ExplodiumDistrib = ExplodiumDistribs[0];
            ExosilDistrib = ExosilDistribs[0];
        }
        if(Size == 500)
        {
            IronDistrib = IronDistributions[1];
            CoalDistrib = CoalDistributions[1];
            TitanDistrib = TitanDistributions[1];
            ExplodiumDistrib = ExplodiumDistribs[1];
            ExosilDistrib = ExosilDistribs[1];
        }
        if(Size == 750)
        {
            IronDistrib = IronDistributions[2];
            CoalDistrib = CoalDistributions[2];
            TitanDistrib = TitanDistributions[2];
            ExplodiumDistrib = ExplodiumDistribs[2];
            ExosilDistrib = ExosilDistribs[2];
        }
        
        if(Size == 1000)
        {
            IronDistrib = IronDistributions[3];
            CoalDistrib = CoalDistributions[3];
            TitanDistrib = TitanDistributions[3];
            ExplodiumDistrib = ExplodiumDistribs[3];
            ExosilDistrib = ExosilDistribs[3];
        }
        
        if(Size == 1500)
        {
            IronDistrib = IronDistributions[4];
            CoalDistrib = CoalDistributions[4];
            TitanDistrib = TitanDistributions[4];
            ExplodiumDistrib = ExplodiumDistribs[4];
            ExosilDistrib = ExosilDistribs[4];
        }

        // HasLimit and IsUnderwater are both false, so only ScatterManager's general checks apply:
        // ground between -5 and 25 that is not scenery, plus the water check when its
        // CheckUnderwater is set.
        SM.ScatterObjects(Titan, TitanDistrib, false, false, 100);
        SM.ScatterObjects(Coal, CoalDistrib, false, false, 100);
        SM.ScatterObjects(Iron, IronDistrib, false, false, 100);
        SM.ScatterObjects(Explodium, ExplodiumDistrib, false, false, 100);
        SM.ScatterObjects(Exosilicon, ExosilDistrib, false, false, 100);
    }
    

    
}
