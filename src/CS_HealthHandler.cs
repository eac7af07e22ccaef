/*
 * Tracks player health in a keyed config loaded from HealthSystem.txt, which also holds damage
 * amounts under names such as HighDamage. A damage request turns its name into an amount,
 * subtracts it from CurrentHealth, clamps the result and notifies OnHealthUpdate listeners. Each
 * session starts by refilling health from the health upgrade value. Serialize writes the config,
 * current health included, back to the same file.
 */
using UnityEngine;
using System.Collections.Generic;

public class CS_HealthHandler : CS_ComponentBaseClass
{
    public static event healthNotification OnHealthUpdate;
    public delegate void healthNotification(Dictionary<string,object> userInfo);
    
    private const string kHeadonDamage = "HeadonDamage";
    private Dictionary<string, object> m_healthSystemConfig;
    
	public void Init(string rootPath)
	{
        Dictionary<string, object> copyToHash = null; 
        FilePath = rootPath + "HealthSystem.txt"; 
        Load(FilePath, ref copyToHash); 
        m_healthSystemConfig = copyToHash;
	}
    
    public override void Serialize()
    {
        Store(FilePath, m_healthSystemConfig);
    }
    
    public override void OnSessionStart()
    {
        RestoreFullHealth();
    }
    
    public void TakeDamage(DamageType type)
    {
        string damageParamName = GetStringForDamageType(type);
        TakeDamage(damageParamName);
    }
    
    public void TakeDamage(string damageString)
    {
        // In checkpoint mode, damage is ignored entirely, with no change to health and no
        // notification.
        if (ControlSystem.SharedInstance().Mode == GameMode.kGameModeCheckPoint) 
        { 
        	return; 
        }

        int damage = 0;
        if (damageString == kHeadonDamage)
        {
            // A head-on hit removes all the current health, so it always brings health to zero.
            damage = GetHealthSystemParameterValue("CurrentHealth");
        }
        else
        {
            damage = GetHealthSystemParameterValue(damageString);
        }
        
        int health = GetHealthSystemParameterValue("CurrentHealth");
        health -= damage;
        // Health is clamped to 0..FullHealth, so with 30 health and HighDamage 40 the result is 0,
        // not -10, and a negative amount cannot lift health above FullHealth.
        health = Mathf.Clamp(health, 0, GetMaxHealth());   
        
        SetHealthSystemParameter("CurrentHealth", health);
        
        Dictionary<string,object> info = new Dictionary<string,object>();
        info["CurrentHealth"] = health;
        NotifyHealthUpdate(info);
    }
    
    public int GetCurrentHealth()
    {
        return GetHealthSystemParameterValue("CurrentHealth");
    }
    
    public int GetMaxHealth()
    {
        return GetHealthSystemParameterValue("FullHealth");
    }
    
    public void RestoreFullHealth()
    {
        // Full health here comes from the current health upgrade rounded to the nearest int, not
        // from the FullHealth key, so the two values may differ.
        int fullHealth = Mathf.RoundToInt(ControlSystem.SharedInstance().GetJetSkiUpgradeCurrentValue(UpgradeType.kUpgradeHealth));
        SetHealthSystemParameter("CurrentHealth", fullHealth);
        
        Dictionary<string,object> info = new Dictionary<string,object>();
        info["CurrentHealth"] = fullHealth;
        NotifyHealthUpdate(info);
    }
    
    public void OnHeadonCollision()
    {
        TakeDamage(kHeadonDamage);
    }
    
	private void SetHealthSystemParameter(string paramName, object paramValue)
	{
        m_healthSystemConfig[paramName] = paramValue;
	}
    
    private int GetHealthSystemParameterValue(string paramName)
    {
        // Convert.ToDecimal accepts any numeric or numeric-string type the parser stored, and the
        // int cast then truncates toward zero.
        return (int)System.Convert.ToDecimal(m_healthSystemConfig[paramName]);
    }
	
    private string GetStringForDamageType(DamageType type)
    {
        // Any DamageType not listed in the cases below leaves the name as "Invalid".
        string damageParamString= "Invalid";
        
        switch (type)
        {
        case DamageType.kDamageTypeHigh:
            damageParamString = "HighDamage";
            break;
        case DamageType.kDamageTypeMedium:
            damageParamString = "MediumDamage";
            break;
        case DamageType.kDamageTypeLow:
            damageParamString = "LowDamage";
            break;
        case DamageType.kDamageTypeNone:
            damageParamString = "NoDamage";
            break;
        case DamageType.kDamageHeadon:
        	// This maps to the same name that OnHeadonCollision passes, so both routes share one
        	// branch in TakeDamage.
        	damageParamString = kHeadonDamage;
        	break;
        }
        return damageParamString;
    }
    
    private void NotifyHealthUpdate(Dictionary<string,object> userInfo)
    {
        if ( OnHealthUpdate != null ) 
        {
            OnHealthUpdate(userInfo);
        }
    }
}
