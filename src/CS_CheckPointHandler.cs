/*
 * Runs a timed distance challenge for the selected checkpoint level. Each session resets the
 * counters, and each Scheduler tick adds elapsed time and distance until the level's time limit
 * runs out or its target distance is reached. Listeners get a progress dictionary after every
 * tick. On success the run is graded in stars by time, the level keeps its best stars and fastest
 * time, and the next level is unlocked.
 */
using UnityEngine;
using System.Collections.Generic;

public class CS_CheckPointHandler : CS_ComponentBaseClass
{    
    private Dictionary<string, object> m_checkPointSystem;
    private List<object> m_checkPointsConfig;
    
    private int m_checkPointLevelIndex;
    private float m_currentCheckPointTime;
    private float m_currentCheckPointDistance;
    private CheckPointState m_currentCheckPointState;
    
    /// <summary>
    /// The event is static, so subscribers hear from any instance; Notify raises it with
    /// DistanceCovered, RemainingTime and CheckPointState.
    /// </summary>
    public static CheckPointSystemNotification OnCheckPointSystemUpdate;
    public delegate void CheckPointSystemNotification(Dictionary<string,object> userInfo);
    
    //Stars
    private int m_currentStarsEarned;
    
	public void Init(string rootPath)
	{
        Dictionary<string, object> copyToHash = null; 
        FilePath = rootPath + "CheckPointSystem.txt"; 
        Load(FilePath, ref copyToHash); 
        m_checkPointSystem = copyToHash; 
        // The "as" cast gives a reference to the list inside m_checkPointSystem, not a copy, so
        // changes to a level's Stars or TimeTaken are saved when Serialize stores the whole
        // dictionary.
        m_checkPointsConfig = copyToHash["CheckPoints"] as List<object>;
	}
    
    public override void OnSessionStart()
    {
        m_currentCheckPointTime = 0;
        m_currentCheckPointDistance = 0;
        m_currentCheckPointState = CheckPointState.kCheckPointInProgress;
        m_currentStarsEarned = 0;
    }
    
	public override void Scheduler(float displacedAmount, float deltaTime)
	{
        // After the state becomes success or fail, time and distance stop accumulating, but Notify
        // still runs so listeners keep getting the final values.
        if (m_currentCheckPointState == CheckPointState.kCheckPointInProgress) 
        {
            m_currentCheckPointTime += deltaTime;
            m_currentCheckPointDistance += displacedAmount;
            UpdateCurrentCheckPointState();
        }
        Notify();
	}
    
	public override void Serialize()
	{
        Store(FilePath, m_checkPointSystem);
	}
      
    public float GetCurrentCheckPointTargetDistance()
    {
        return GetCurrentCheckPointValue("Distance");
    }
    
    public float GetCurrentCheckPointMaxTime()
    {
        return GetCurrentCheckPointValue("TimeHigh");
    }
    
    public int GetUnlockedLevel()
    {
        return (int)System.Convert.ToDecimal(m_checkPointSystem["UnlockedLevel"]);
    }
    
    public int GetCheckPointsLevelCount()
    {
        return m_checkPointsConfig.Count;
    }
    
    public void SetCheckPointLevel(int levelIndex)
    {
        // Any index from 0 up to and including the unlocked level is accepted. With UnlockedLevel
        // 2, indices 0 to 2 are set, and 3 is logged and ignored.
        if (levelIndex >= 0 && levelIndex <= GetUnlockedLevel())
        {
            m_checkPointLevelIndex = levelIndex;
        }
        else
        {
            Debug.LogError("Invalid Check Point level!");
        }
    }
    
    public int GetCurrentCheckPointStarsEarned()
    {
        return m_currentStarsEarned;
    }
    
    public List<object> CheckPointChallenges 
    {
    	get { return m_checkPointsConfig; }
    } 
    
    public int GetCheckPointLevel()
    {
        return m_checkPointLevelIndex;
    }
    
    public float GetCurrentCheckPointTime()
    {
        return m_currentCheckPointTime;
    }
    
    public int GetCurrentCheckpointStatus()
    {
        return (int)m_currentCheckPointState;
    }
    
    private float GetCurrentCheckPointValue(string paramName)
    {
        Dictionary<string,object> currentCheckPoint = m_checkPointsConfig[m_checkPointLevelIndex] as Dictionary<string,object>;
        return (float)System.Convert.ToDecimal(currentCheckPoint[paramName]);
    }
    
    private void UpdateCurrentCheckPointState()
    {
        // The time limit is checked before distance, so a tick that both passes TimeHigh and
        // reaches the target distance counts as a fail.
        if (m_currentCheckPointTime > GetCurrentCheckPointValue("TimeHigh"))
        {
            m_currentCheckPointState = CheckPointState.kCheckPointFail;
        }
        else if (m_currentCheckPointDistance >= GetCurrentCheckPointValue("Distance"))
        {
            m_currentCheckPointState = CheckPointState.kCheckPointSuccess;
        	UpdateStarsEarned();
            UpdateTimeTaken();
            // UnlockLevel only raises UnlockedLevel and ignores the call on the last level or when
            // the next level is already unlocked.
            UnlockLevel(m_checkPointLevelIndex + 1);
        }
        else
        {
            m_currentCheckPointState = CheckPointState.kCheckPointInProgress;
        }
    }
    
    private void Notify()
    {
        Dictionary<string,object> info = new Dictionary<string,object>();
        
        info["DistanceCovered"] = m_currentCheckPointDistance;
        // Both values are truncated before the subtraction: with TimeHigh 60.7 and 12.9 seconds
        // elapsed, this gives 60 - 12 = 48.
        int remainingTime = (int)GetCurrentCheckPointValue("TimeHigh") - (int)m_currentCheckPointTime;
        info["RemainingTime"] = remainingTime;
        info["CheckPointState"] = m_currentCheckPointState;
        
        if ( OnCheckPointSystemUpdate != null ) 
        {
            OnCheckPointSystemUpdate(info);
        }
    }
    
    private void UnlockLevel(int level)
    {
        if (level > GetUnlockedLevel() && level < GetCheckPointsLevelCount())
        {
            m_checkPointSystem["UnlockedLevel"] = level;
        }
    }
    
    private void SetCurrentCheckPointValue(string param, object val)
    {
        Dictionary<string,object> currentCheckPoint = m_checkPointsConfig[m_checkPointLevelIndex] as Dictionary<string,object>;
        currentCheckPoint[param] = val;
    }
    
    private void UpdateStarsEarned()
    {
        int starsEarned = 0;
        // Faster finishes earn more stars. With TimeLow 30 and TimeMedium 45, a finish at 40
        // seconds earns 2 stars and one at 50 seconds earns 1.
        if (m_currentCheckPointTime <= GetCurrentCheckPointValue("TimeLow"))
        {
            starsEarned = 3;
        }
        else if (m_currentCheckPointTime <= GetCurrentCheckPointValue("TimeMedium")) 
        {
            starsEarned = 2;
        }
        else
        {
            starsEarned = 1;
        }
            
        m_currentStarsEarned = starsEarned;
        // Stars holds the level's best result, so it is overwritten only by a higher count.
        if (starsEarned > GetCurrentCheckPointValue("Stars"))
        {
            SetCurrentCheckPointValue("Stars", starsEarned);
        }
    }
    
    private void UpdateTimeTaken()
    {
        // TimeTaken keeps the fastest finish, and a slower run leaves it unchanged.
        if (m_currentCheckPointTime < GetCurrentCheckPointValue("TimeTaken"))
        {
            SetCurrentCheckPointValue("TimeTaken", m_currentCheckPointTime);
        }
    }
}
