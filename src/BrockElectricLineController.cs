/*
 * Turns on a boss's electric line segments outward in timed batches. SortCloseEletricLine orders
 * the array by distance from the boss. StartElectric then resets the counter and shows sparks, and
 * Update switches on up to eight lines per interval in array order until every line is on.
 * StopEletric only halts further activation; lines already on stay active until RemoveAll
 * deactivates them.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class BrockElectricLineController : MonoBehaviour
{
    private Brock m_Brock;
    public BrockElectricLine[] elecLineArray;

    public Animator[] sparkArray;

    private Vector3 m_CenterPosition;
    private float m_computeTemp1;
    private float m_computeTemp2;
    private bool m_isElectric = false;
    private float m_ElectricDeltaTime = 0f;
    private int m_ElectricCount = 0;
    private float m_ElectricFrameRate;
    /// <summary>
    /// Number of lines switched on per interval.
    /// </summary>
    private int m_ElectricCountPerFrame = 8;

    public void Init(Brock brock)
    {
        m_Brock = brock;
        m_isElectric = false;
    }

    public void SortCloseEletricLine()
    {
        m_CenterPosition = m_Brock.transform.position;
        // The comparer reads m_CenterPosition, so it is captured first; the sort is ascending by
        // distance.
        Array.Sort<BrockElectricLine>(elecLineArray, CompareEletricLine);
    }

    public void StopEletric()
    {
        m_isElectric = false;
    }

    private void ShowSpark()
    {
        foreach (Animator anim in sparkArray)
        {
            anim.transform.position = elecLineArray[Random.Range(0, elecLineArray.Length)].transform.position; 
            anim.gameObject.SetActive(true);
            // Each spark restarts its first state at a random normalized time between 0 and 0.5,
            // so the sparks don't play in step.
            anim.Play(0, 0, Random.Range(0, 0.5f));
        }
    }

    private void Update()
    {
        if (!m_isElectric)
        {
            return;
        }

        m_ElectricDeltaTime += Time.deltaTime;
        // At most one batch runs per frame, and the leftover time is kept. With 20 lines, batches
        // of 8, 8 and 4 turn on over three intervals.
        if (m_ElectricDeltaTime >= m_ElectricFrameRate)
        {
            m_ElectricDeltaTime -= m_ElectricFrameRate;
            for(int i = 0; i < m_ElectricCountPerFrame; i++)
            {
                if(m_ElectricCount >= elecLineArray.Length)
                {
                    StopEletric();
                    break;
                }
                elecLineArray[m_ElectricCount].StartElec();
                ++m_ElectricCount;
            }
            
        }
    }

    public void RemoveAll()
    {
        StopEletric();
        for (int i = 0; i < elecLineArray.Length; ++i)
        {
            elecLineArray[i].OnDeactive();
        }
    }

    private int CompareEletricLine(BrockElectricLine line1, BrockElectricLine line2)
    {
        m_computeTemp1 = Vector3.Distance(line1.transform.position, m_CenterPosition);
        m_computeTemp2 = Vector3.Distance(line2.transform.position, m_CenterPosition);
        return m_computeTemp1.CompareTo(m_computeTemp2);
    }

    public void StartElectric(float electricSpeed)
    {

        m_ElectricCount = 0;
        m_isElectric = true;
        // Starting the timer at a full interval lets the first batch fire on the next Update.
        m_ElectricDeltaTime = electricSpeed;
        m_ElectricFrameRate = electricSpeed;
        ShowSpark();
    }
}
