using UnityEngine;
using System.Collections.Generic;

namespace UIConstants
{
	/// <summary>
	/// Coin and gem totals above the menu pages. MenuHandler finds it by the name "TopBar" and the
	/// store by type. The labels are filled at start and follow every change of the totals.
	/// </summary>
	public class TopBar : MonoBehaviour
	{
		public UILabel m_coinslabel;
		public UILabel m_gemslabel;

		void Start()
		{
			ControlSystem controlSys = ControlSystem.SharedInstance();
			m_coinslabel.text = controlSys.GetTotalCoinsInLifetime().ToString();
			m_gemslabel.text = controlSys.GetTotalGemsInLifetime().ToString();
		}

		#region Notification Handling
		void OnEnable()
		{
			ControlSystem.OnControlSystemUpdate += UIUpdate;
		}

		void OnDisable()
		{
			ControlSystem.OnControlSystemUpdate -= UIUpdate;
		}

		void UIUpdate(ControlSystemNotificationType type, Dictionary<string, object> userInfo)
		{
			if (type == ControlSystemNotificationType.kCSNCoinSpent)
			{
				m_coinslabel.text = userInfo["TotalCoins"].ToString();
			}
			else if (type == ControlSystemNotificationType.kCSNGemsSpent)
			{
				m_gemslabel.text = userInfo["TotalGems"].ToString();
			}
		}
		#endregion
	}
}
