/*
 * Drives a menu page of three objective labels whose texts come from one array of eleven strings.
 * On entry the page fills the array and shows entries 0, 1 and 2, or 0, 1 and 7 when m_level is 3.
 * Each objective button advances one shared counter, m_counteasylevel, and writes the indexed
 * string to its own label, retrying until the labels differ. Escape or the back button returns to
 * the main menu with a click sound.
 */
using UnityEngine;

namespace UIConstants
{
	public class objectiveTest:UIPageBase
	{
		
		public GameObject m_objective1Button;
		public GameObject m_objective2Button;
		public GameObject m_objective3Button;
		public GameObject m_objective1Vheckbox;
		public GameObject m_objective2Vheckbox;
		public GameObject m_objective3Vheckbox;
		/// <summary>
		/// Indexed 0 to 2 throughout, so at least three labels must be assigned.
		/// </summary>
		public UILabel[] m_objectiveLable;
		string[] m_objective1contents = new string[11];
		string[] m_objective2contents = new string[5];
		string[] m_objective3contents = new string[4];
		public int m_level;
		 /// <summary>
		 /// Shared by all three buttons; starting at 2, the first easy step shows index 3.
		 /// </summary>
		 int m_counteasylevel = 2;
		
		
		
	
		public override void Start ()
		{
			Init(eMenuStates.MS_OBJECTIVE_PAGE, "Objective");
	
		}
		
		protected  override void RegisterButtons()
		{
			UIEventListener.Get(m_objective1Button).onClick += OnClickObjective1;
			UIEventListener.Get(m_objective2Button).onClick += OnClickObjective2;
			UIEventListener.Get(m_objective3Button).onClick += OnClickObjective3;
			
			
		}
		
		public override void Update()
		{
			// Once per press: holding the key does not repeat the request.
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				RequestPageOnBackButton();
			}
			base.Update();
		}
		
		void OnClickObjective1( GameObject button)
		{
			
			CheckCountEasyLevel(0,3);
			
			
		}	
		void OnClickObjective2( GameObject button)
		{
			
			
			CheckCountEasyLevel(1,3);
		
			
		}	
		void OnClickObjective3( GameObject button)
		{
		
			print("Button3");
			
			// At m_level 3 the third slot switches to medium entries 7 to 10; above 3 neither
			// branch runs, and the click changes nothing.
			if(m_level<3)
			{
				CheckCountEasyLevel(2,3);
			}
			if(m_level==3)
			{
				CheckCountMediumLevel(2,1);	
			}
			
		}
		
		
		
	
		public override void OnEnter()
		{
			base.OnEnter();
			// Must run before the labels are read, since the array slots are null until filled.
			AssignObjectiveText();
				
			m_objectiveLable[0].text = m_objective1contents[0];
			m_objectiveLable[1].text =  m_objective1contents[1];
			m_objectiveLable[2].text =  m_objective1contents[2];	
			if(m_level==3)	
			{
			m_objectiveLable[0].text = m_objective1contents[0];
			m_objectiveLable[1].text =  m_objective1contents[1];
			m_objectiveLable[2].text =  m_objective1contents[7];	
			}
		}
		
		
		
		protected override void OnBackButtonClick(GameObject go)
		{
			RequestPageOnBackButton();	
		}
		
		
		public void RequestPageOnBackButton()
		{
			MenuHandler.GetInstance().RequestState(eMenuStates.MS_MAIN_MENU);
			AudioManager.SharedInstance.PlaySFX("Button");
		}
		
		
		
			public void AssignObjectiveText()
		{
			
			m_objective1contents[0] = "Cover X m distance 0";
			m_objective1contents[1] = "Earn X score 1" ;
			m_objective1contents[2] = "Collect X coins in a ride 2" ;
			m_objective1contents[3] = "Collect X coins 3";
			m_objective1contents[4] = "Earn X coins via magnet 4";
			m_objective1contents[5] = "Cover X m in single ride 5" ;
			m_objective1contents[6] = "Drive X m without any collision 6" ;
			m_objective1contents[7] ="Use Nitro X times 7 " ;
			m_objective1contents[8] ="Use SaveMe X times 8 " ;
			m_objective1contents[9] ="Use Nitro X times in a ride 9" ;
			m_objective1contents[10] ="Collect X NearMiss in a ride 10" ;
			
		
			
		}
		
		/// <summary>
		/// Each step moves the counter through 0 to 6, wrapping by setting -1 before the increment,
		/// and writes that entry to the given label. The loop stops early once the labels differ
		/// (all three below level 3, or the first two at level 3); otherwise it tries up to
		/// numofEasyButton entries. For example, from counter 6 on slot 0 the counter becomes -1
		/// and then 0, showing "Cover X m distance 0".
		/// </summary>
		public void CheckCountEasyLevel(int objective,int numofEasyButton)
		{
			for (int j=0; j<numofEasyButton; ++j)
			{
				if(m_counteasylevel>=6)
				{
					m_counteasylevel = -1;
				}
				m_counteasylevel= m_counteasylevel+1;
					m_objectiveLable[objective].text = m_objective1contents[m_counteasylevel];
		
				
				if(m_level<3)
				{   
					if((m_objectiveLable[0].text!=m_objectiveLable[1].text) && (m_objectiveLable[1].text!=m_objectiveLable[2].text) && (m_objectiveLable[0].text!=m_objectiveLable[2].text))
					{
						break;
					}
				}
				
				if(m_level==3)
				{
					 if(m_objectiveLable[0].text!=m_objectiveLable[1].text)
						{
							break;
						}	
				}
					
			}
			
			
		}
		
		
		public void CheckCountMediumLevel(int objective,int numofMediumButton)
		{
			for (int j=0; j<numofMediumButton; ++j)
			{
				// Resets 10, or an easy index left by another slot, to 6 so the increment gives 7,
				// which makes medium indices cycle 7-10.
				if(m_counteasylevel==10 || m_counteasylevel<6)
				{
					m_counteasylevel=6;
				}
					m_counteasylevel= m_counteasylevel+1;
					m_objectiveLable[objective].text = m_objective1contents[m_counteasylevel];
				// Compares only labels 1 and 2; called with one iteration from OnClickObjective3,
				// the loop takes a single step either way.
				if(m_objectiveLable[1].text!=m_objectiveLable[2].text)
				{
					break;
				}
			}
			
		}
		
		
		
		
		
		
		
		
		
		
		
	

	}
}
