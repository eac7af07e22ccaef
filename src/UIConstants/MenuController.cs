/*
 * Boots the menu scene: it supplies anchor positions, opens the page saved under StartWithPage,
 * and calls the MenuHandler page switch every frame. On destroy it tears the handler down so the
 * next scene builds a fresh one.
 */
using UnityEngine;

namespace UIConstants
{
    public class MenuController : MonoBehaviour
    {
        public MainStrip m_mainStrip;

        public GameObject[] m_anchors;
        public Vector3 GetSidePos(UIAnchor.Side side)
        {
            // The anchors array is indexed by the UIAnchor.Side value, so its order must match
            // that enum.
            return m_anchors[(int)side].transform.localPosition;
        }

        void Awake()
        {
            ChallengeFriendManager.SharedInstance();
        }


        void Start()
        {
            // A missing key reads as 0, so page 0 opens by default.
            UIPageBase.eMenuStates state = (UIPageBase.eMenuStates)PlayerPrefs.GetInt("StartWithPage");

            if (state == UIPageBase.eMenuStates.MS_FACEBOOKSENTCHALLENGERESULT_PAGE)
            {
                
                // The challenge-result page opens half a second later through Invoke, which finds
                // the method by name.
                Invoke("LoadChallangeResultPage", 0.5f);
            }
            else
            {
                StartWithPage(state);
            }


            // Reset right away, even before the delayed load, so the next scene load starts at
            // page 0.
            PlayerPrefs.SetInt("StartWithPage", 0);
        }
		void LoadChallangeResultPage()
		{
			StartWithPage (UIPageBase.eMenuStates.MS_FACEBOOKSENTCHALLENGERESULT_PAGE);
		}

        void OnDestroy()
        {
            MenuHandler.GetInstance().Destroy();
        }
        void StartWithPage(
              UIPageBase.eMenuStates inState
            )
        {
            MenuHandler.GetInstance().RequestState(inState);
        }
        void Update()
        {
            MenuHandler.GetInstance().SelectState();
        }

    } // end of MenuController class

}
