/*
 * On Start, keeps the object active only when the current date falls strictly between StartDate
 * and EndDate, each given as year, month and day; otherwise the object is deactivated. With
 * Annually set, today is moved into StartDate's year, so the window repeats every year. Without
 * it, the current year must also equal YearToShow.
 */
using UnityEngine;

public class ShowBetweenDates : MonoBehaviour
{
    [Header("Y/M/D format")]
    public Vector3Int StartDate;
    public Vector3Int EndDate;
    public System.DateTime StartShow;
    public System.DateTime EndShow;
    public bool Annually = true;
    [Header("Optional, only if not annually")]
    public int YearToShow;
    System.DateTime Vector3ToDateTime(Vector3Int input)
    {
        // The DateTime constructor throws for an impossible year, month or day, such as a month of
        // 0 from an unset field.
        return new System.DateTime(input.x, input.y, input.z);
    }
    void Start()
    {
        System.DateTime now = System.DateTime.Now;
        if (Annually)
        {
            // Shifts only the year, keeping today's month and day, so the comparison below checks
            // month and day against dates in StartDate's year.
            now = now.AddYears(StartDate.x - now.Year);
        }
        StartShow = Vector3ToDateTime(StartDate);
        EndShow = Vector3ToDateTime(EndDate);

        if (now > StartShow && now < EndShow)
        {
            if (!Annually)
                if (now.Year == YearToShow)
                    gameObject.SetActive(true);
                else gameObject.SetActive(false);
            else gameObject.SetActive(true);
        }
        else gameObject.SetActive(false);
    }
}
