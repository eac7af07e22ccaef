/*
 * Holds the fixed notification texts as string constants grouped in one class.
 */
using UnityEngine;

public class NotificationDB
{
    /// <summary>
    /// These are compile-time constants, so callers embed the values; the NITRO BOOST text keeps a
    /// trailing space.
    /// </summary>
    public const string
	c_Notificaton_Nearmiss = "NEAR MISS",
	c_Notificaton_Crashed = "CRASHED",
	c_Notificaton_Magnet = "MAGNET",
	c_Notificaton_MegaCoin = "MEGACOINS",
	c_Notificaton_Multiplier = "MULTIPLIER",
	c_Notificaton_Mystery = "MYSTERY",
	c_Notificaton_Nitro = "NITRO",
    c_Notification_BririnexNitro = "NITRO BOOST ",
	c_Notificaton_Sonic = "SONIC",
	c_Notificaton_Shield = "SHIELD",
	c_Notificaton_Highscore = "HIGH SCORE",
	c_Notificaton_LevelUp = "LEVEL UP",
	c_Notificaton_Gem = "GEM";
}
