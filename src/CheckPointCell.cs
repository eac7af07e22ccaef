/*
 * Displays one checkpoint challenge as a list cell. SetContent reads the challenge dictionary,
 * formats its title, target distance, time limit, stars and track number into lower-case labels,
 * and shows the lock when the track index is above the unlocked level. OnClick starts that track
 * only if it is unlocked, setting the checkpoint level and checkpoint mode on ControlSystem before
 * loading the play scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CheckPointCell : MonoBehaviour
{
    public UILabel m_title;
    public UILabel m_distance;
    public UILabel m_time;
    public UILabel m_index;

    public List<UISprite> m_stars;
    public int m_cellIndex;
    public GameObject m_lock;

    public void SetContent(Dictionary<string, object> cellInfo)
    {
      
        string title = cellInfo["Title"] as string;
        SetTitle(title);

        // Convert.ToDecimal accepts any numeric or numeric-string entry; the int cast then drops
        // any fraction.
        int distance = (int)Convert.ToDecimal(cellInfo["Distance"]);
        string distanceText = string.Format("Beat {0} M.", distance.ToString());
        SetDistanceText(distanceText);

        int timeHigh = (int)Convert.ToDecimal(cellInfo["TimeHigh"]);
        // Example: TimeHigh 125 gives 2 minutes and 5 seconds, shown as "in 2:05 min." after
        // lower-casing.
        int minutes = timeHigh / 60;
        int seconds = timeHigh % 60;
        string timeText = string.Format("In {0}:{1} min.", minutes.ToString(), seconds.ToString("00"));
        SetTimeText(timeText);

        int stars = (int)Convert.ToDecimal(cellInfo["Stars"]);
        SetStars(stars);

        // Unlike the other fields, id is unboxed directly, so it must be stored as an int; the
        // number shown is id + 1, so id 0 reads "escape track 01".
        m_cellIndex = (int)cellInfo["id"];
        string indexText = string.Format("Escape Track {0}", (m_cellIndex + 1).ToString("00"));
        SetIndexText(indexText);

        int unlockedLevel = ControlSystem.SharedInstance().GetUnlockedLevel();
        // Track indices are compared inclusively, so the track equal to the unlocked level is
        // playable.
        bool isUnlocked = (m_cellIndex <= unlockedLevel);

        SetUnlockStatus(isUnlocked);
        
    }

    public void OnClick()
    {
        Debug.Log("Clicked challenge num " + m_cellIndex);

        int unlockedLevel = ControlSystem.SharedInstance().GetUnlockedLevel();
        if (m_cellIndex <= unlockedLevel)
        {
            ControlSystem.SharedInstance().SetCheckPointLevel(m_cellIndex);
            ControlSystem.SharedInstance().Mode = GameMode.kGameModeCheckPoint;

            SceneLoader.LoadScene("ChunkTestBed");
            AudioManager.SharedInstance.PlaySFX("Button");
            print("checkPoint");
        }
    }

    private void SetTitle(string title)
    {
        m_title.text = title.ToLower();
    }

    private void SetDistanceText(string text)
    {
        m_distance.text = text.ToLower();
    }

    private void SetTimeText(string text)
    {
        m_time.text = text.ToLower();
    }

    private void SetIndexText(string text)
    {
        m_index.text = text.ToLower();
    }

    private void SetStars(int starCount)
    {
        // A count above the number of star sprites leaves every star's colour unchanged.
        if (starCount > m_stars.Count)
        {
            Debug.LogWarning("Stars Earned More Than Max Stars!!");
            return;
        }

        int index = 0;
        for (index = 0; index < starCount; index++)
        {
            m_stars[index].color = Color.white;
        }

        for (; index < m_stars.Count; index++)
        {
            m_stars[index].color = Color.gray;
        }
    }

    private void SetUnlockStatus(bool isUnlocked)
    {
        m_lock.SetActive(!isUnlocked);
    }
}
