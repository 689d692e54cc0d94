/*
 * Generates random villager names and quotes from word lists set in the inspector. Every list a
 * generator reads needs at least one entry, since each pick indexes it with Random.Range(0,
 * Length).
 */
using UnityEngine;

public class TradesList : MonoBehaviour
{
    [Header("Trade Lists")]
    public GameObject[] VillageTrades;
    public GameObject[] BaseTrades;
    public Transform[] tradePoints;
    public GameObject villagerMenu;
    [Header("Name Generation")]
    [TextArea()]
    public string[] NameParts;

    [TextArea()]
    public string[] NameStarts;

    [TextArea()]
    public string[] NameEnds;

    public Vector2 LengthRange;

    [Header("Quote Generator")]
    [TextArea()]
    public string[] Subjects;

    [TextArea()]
    public string[] Verbs;

    [TextArea()]
    public string[] Adverbs;

    [TextArea()]
    public string[] Adjectives;

    [TextArea()]
    public string[] Conjunctions;

    public string NameGenerator()
    {
        string name = NameStarts[Random.Range(0, NameStarts.Length)];
        // The bound is a float rolled again on each check, so the part count varies. For example,
        // LengthRange (1, 3) in effect always passes i = 0 and 1 and passes 2 about half the time,
        // giving two or three parts.
        for (int i = 0; i < Random.Range(LengthRange.x, LengthRange.y); i++)
        {
            string part = NameParts[Random.Range(0, NameParts.Length)];
            name += part;
        }
        name += NameEnds[Random.Range(0, NameEnds.Length)];
        return name;
    }

    /// <summary>
    /// Builds a subject, a verb, an optional adverb and an adjective, each followed by a space.
    /// With even odds it then adds a conjunction and a second clause of the same shape, and the
    /// result keeps its trailing space.
    /// </summary>
    public string QuoteGenerator()
    {
        string quote = Subjects[Random.Range(0, Subjects.Length)] + " " + Verbs[Random.Range(0, Verbs.Length)] + " ";
        if(Random.value > 0.5f)
        {
            quote += Adverbs[Random.Range(0, Adverbs.Length)] + " ";
        }
        quote += Adjectives[Random.Range(0, Adjectives.Length)] + " ";
        if (Random.value > 0.5f)
        {
            quote += Conjunctions[Random.Range(0, Conjunctions.Length)] + " ";
            string quote2 = Subjects[Random.Range(0, Subjects.Length)] + " " + Verbs[Random.Range(0, Verbs.Length)] + " ";
            if(Random.value > 0.5f)
            {
                quote2 += Adverbs[Random.Range(0, Adverbs.Length)] + " ";
            }
            quote2 += Adjectives[Random.Range(0, Adjectives.Length)] + " ";
            quote += quote2;
        }
        return quote;
    }
}
