/*
 * Animates a background strip between preset positions and heights and keeps its title just above
 * the strip's top edge. Set chooses the targets: coming from hidden, SetTo jumps there at once and
 * fades in, and otherwise Update moves the strip step by step. Each arrival calls AnimComplete,
 * which notifies the owning page.
 */
using UnityEngine;

namespace UIConstants
{
    public class MainStrip : MonoBehaviour
    {
        public UISprite m_bg;
        public GameObject m_title;
        public UILabel m_label;
        public float m_titleOffset;
        public float m_fadeDuration = 1;
        public float m_scaleSpeed = 1;
        public float m_moveSpeed = 1;

        private eMainStripTypes m_currentType;
        private enum eMainStripState
        {
            MSS_ANIMATE,
            MSS_ANIMATION_COMPLETE,
        }
        eMainStripState m_state;
        UIPageBase m_currentOwner;
        Vector3 m_targetPos;
        Vector3 m_targetDimension;
        TweenAlpha m_alphaTween;
        UIPanel m_panel;
        void Start()
        {
            // The UIPanel and TweenAlpha must sit on the same GameObject, and the strip starts
            // fully transparent and hidden.
            m_panel = GetComponent<UIPanel>();
            m_alphaTween = GetComponent<TweenAlpha>();
            m_alphaTween.onFinished.Add(new EventDelegate(this, "AlphaTweenNotification"));
            m_panel.alpha = 0;
            m_currentType = eMainStripTypes.MST_DISABLE;
        }
        /// <summary>
        /// Example: MST_MID_BOTTOM aims for y = -160 and a height of 320. The owner is stored
        /// before the switch so the completion callback reaches the new page.
        /// </summary>
        public void Set(eMainStripTypes type, UIPageBase owner)
        {
            m_currentOwner = owner;
            switch (type)
            {
                case eMainStripTypes.MST_DISABLE:
                default:
                    {
                        //fade out
                        m_alphaTween.duration = m_fadeDuration;
                        // Playing the tween in reverse fades out; the targets stay as before, so
                        // the animation pass only confirms them and then notifies the owner.
                        m_alphaTween.Play(false);
                    } break;
                case eMainStripTypes.MST_MID_BOTTOM:
                    {
                        m_targetPos = new Vector3(0, -160, 0);
                        m_targetDimension = new Vector3(0, 320, 0);
                    } break;
            case eMainStripTypes.MST_MID_CENTERBOTTOM:
                    {
                        m_targetPos = new Vector3(0, -170, 0);
                        m_targetDimension = new Vector3(0, 250, 0);
                    } break;
                case eMainStripTypes.MST_BIG_CENTER:
                    {
                        m_targetPos = new Vector3(0, 0, 0);
                        m_targetDimension = new Vector3(0, 400, 0);
                    } break;
                case eMainStripTypes.MST_SML_BOTTOM:
                    {
                        m_targetPos = new Vector3(0, -220, 0);
                        m_targetDimension = new Vector3(0, 150, 0);
                    } break;
                case eMainStripTypes.MST_LARGE_CENTER:
                    {
                        m_targetPos = new Vector3(0, 300, 0);
                        m_targetDimension = new Vector3(0, 740, 0);
                    } break;

            }// end switch

            // Only a switch from hidden to shown skips the movement; every other switch animates
            // from where the strip is.
            if (m_currentType == eMainStripTypes.MST_DISABLE && type != eMainStripTypes.MST_DISABLE)
            {
                m_state = eMainStripState.MSS_ANIMATION_COMPLETE;
                SetTo(m_targetPos, m_targetDimension, m_fadeDuration);
            }
            else
            {
                m_state = eMainStripState.MSS_ANIMATE;
            }
            m_currentType = type;
        }//end Set()
        public void SetTitle(string text)
        {
            m_label.text = text;
        }

        void Update()
        {
            UpdateAnimation();
            MoveTitleRelativeToBG();
        }
        void UpdateAnimation()
        {
            if (m_state != eMainStripState.MSS_ANIMATE)
            {
                return;
            }
            // Only the height gap is used; width is set only in SetTo.
            Vector3 sizeGap = m_targetDimension - new Vector3(m_bg.width, m_bg.height, 0);

            bool complete = true;
            float delta = Time.deltaTime * m_moveSpeed * 2;
            if (m_bg.transform.localPosition.y != m_targetPos.y)
            {
                complete = false;
                // Position moves 1000 units per second: at 60 fps about 16.7 per frame, so 0 to
                // -160 takes roughly 10 frames.
                m_bg.transform.localPosition = Vector3.MoveTowards(m_bg.transform.localPosition, m_targetPos, 1000f * Time.deltaTime);
            }
            else
            {
                m_bg.transform.localPosition = m_targetPos;
            }

            delta = Time.deltaTime * m_scaleSpeed;
            // Height stops once the gap is no larger than one frame's step, and the snap below
            // closes the remainder. A step under one pixel (m_scaleSpeed at 1 and 60 fps) moves one
            // pixel, so the height still reaches its target.
            if (Mathf.Abs(sizeGap.y) > delta)
            {
                complete = false;
                if (sizeGap.y < 0.001f)
                {
                    // The cast truncates, so a step of 10.8 moves 10 pixels; with m_scaleSpeed 600
                    // at 60 fps, a gap of 70 closes in 7 frames.
                    m_bg.height -= Mathf.Max(1, (int)delta);
                }
                else
                {
                    m_bg.height += Mathf.Max(1, (int)delta);
                }
            }

            if (complete)
            {
                // Snaps to the exact target height before reporting completion.
                m_bg.height = (int)m_targetDimension.y;
                AnimComplete();
            }
        }//end UpdateAnimation()

        void AnimComplete()
        {
            m_state = eMainStripState.MSS_ANIMATION_COMPLETE;

            if (m_currentOwner)
            {
                m_currentOwner.OnMainStripAnimComplete();
            }
            else
            {
            }

        }//AnimComplete()
        void MoveTitleRelativeToBG()
        {
            // Example: bg at y -160 with height 320 and a title offset of 20 puts the title at y
            // 20.
            m_title.transform.localPosition = m_bg.gameObject.transform.localPosition + new Vector3
                ( 
                      m_title.transform.localPosition.x
                    , (m_bg.height * 0.5f) + m_titleOffset
                    , 0
                );

        }//end MoveTitleRelativeToBG()
        public void SetTo(Vector3 pos, Vector3 dimensions, float fadeIn)
        {
            m_bg.gameObject.transform.localPosition = pos;
            // Width scales from the right anchor: an anchor x of 320 gives 1120.
            m_bg.width = (int)(MenuHandler.GetInstance().GetSidePos(UIAnchor.Side.Right).x * 3.5f);
            m_bg.height = (int)dimensions.y;

            // A near-zero fade sets the alpha to 1 directly instead of starting the tween.
            if (fadeIn > 0.0001f)
            {
                m_alphaTween.duration = fadeIn;
                m_alphaTween.Play(true);
            }
            else
            {
                m_panel.alpha = 1;
            }


            // Completion is reported at once, because nothing remains to animate.
            AnimComplete();
        }
        public void AlphaTweenNotification()
        {

        }
    }//end class MainStrip
}
