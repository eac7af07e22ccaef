/*
 * Lights the arrow sprites one at a time in order, moving to the next every 0.4 seconds and
 * wrapping from the last back to the first.
 */
using UnityEngine;

public class ArrowMovement : MonoBehaviour {
    public UISprite[] m_arrrow;
    float m_time;
    int  m_litArrow;
    void Update()
    {
        m_time += Time.deltaTime;
        if(m_time > 0.4f)
        {
            m_arrrow [m_litArrow].enabled = false;
            if(m_litArrow == m_arrrow.Length -1)
            {
                m_litArrow = -1;
            
            }
            m_arrrow[++m_litArrow].enabled = true;

            m_time = 0;
        }
    }

}
