using UnityEngine;

namespace UIConstants
{
	/// <summary>
	/// Coin and gem totals above the menu pages. MenuHandler finds it by the name "TopBar" and the
	/// store by type. The labels are filled at start; the store page keeps them in step
	/// with every change of the totals.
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
	}
}
