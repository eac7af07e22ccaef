/*
 * Holds one player's profile fields and score; either constructor just copies its arguments into
 * the public fields.
 */
using UnityEngine;

public class FacebookUser
{
	public string m_id, m_name, m_mailID, m_firstName, m_lastName, m_locale;
	public float m_timezone;
	public long m_score;
	public bool m_gender;
	
	
	public FacebookUser(string id, string name, long score)
	{
		m_id = id;
		m_name = name;
		m_score = score;
	}

	/// <summary>
	/// Unlike the three-argument constructor, which leaves the other strings null and m_gender
	/// false, this one defaults strings to empty and gender to true.
	/// </summary>
	public FacebookUser(string id="", string name="", string mailid="", string fname="", string lname="", string locale="", float timezone=0f, bool gender=true, long score=0)
	{
		m_id = id;
		m_name = name;
		m_mailID = mailid;
		m_firstName = fname;
		m_lastName = lname;
		m_locale = locale;
		m_timezone = timezone;
		m_score = score;
		m_gender = gender;
		
	}
}
