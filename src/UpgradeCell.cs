/*
 * Sets the text of one upgrade entry's cost and upgrade-amount labels from the given strings.
 */
using UnityEngine;

public class UpgradeCell : MonoBehaviour
{
		public UILabel m_costLabel;
		public UILabel m_upgradeByLabel;
        public UpgradeCell()
		{
		}

        public void SetCost(string cost)
		{
				m_costLabel.text = cost;
		}

        public void SetUpgradeBy(string upgradeBy)
		{
			m_upgradeByLabel.text = upgradeBy;
		}

}
