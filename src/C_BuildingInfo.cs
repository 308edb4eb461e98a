/*
 * Holds the per-building state for one map object: its type ID, map cell, description text,
 * required skill, repair integrity and a floating progress bar. Init is the entry point: it works
 * out the doorway offset from the object's Y rotation and footprint, records the map cell, then
 * calls SetInfo. SetInfo calls SetDescription, sets the integrity thresholds from the C_MCP
 * singleton, and picks an upgrade option pair from m_ComboTable. Init then spawns the bar if
 * integrity starts below the threshold. Update shows the bar only while m_IsFocus is set, and
 * gives IDs in the E_ART1 to E_ART3 range random paint effects when the camera is near.
 * m_BuildingID, m_Offset and m_BarPrefab must be set before Init, since every later step reads
 * them.
 */
using UnityEngine;

public class C_BuildingInfo : MonoBehaviour {

	/// <summary>
	/// Index of a pair in m_ComboTable; -1 means none. SetInfo turns -1 into 1 for a build site,
	/// and any value of 0 or more selects a pair when the ID is above 130.
	/// </summary>
	public int m_ComboID = -1;
	/// <summary>
	/// Every unordered pair of the values 1 to 9, smaller value first, in order: 36 pairs in 72
	/// entries. Pair n sits at n*2 and n*2+1, so combo 0 gives 1,2, combo 8 gives 2,3 and combo 35
	/// gives 8,9. A combo ID outside 0 to 35 indexes past the array.
	/// </summary>
	public int[] m_ComboTable = new int[] {1,2, 1,3, 1,4, 1,5, 1,6, 1,7, 1,8, 1,9,
										 2,3, 2,4, 2,5, 2,6, 2,7, 2,8, 2,9,
										3,4, 3,5, 3,6, 3,7, 3,8, 3,9,
							4,5, 4,6, 4,7, 4,8, 4,9,
							5,6, 5,7, 5,8, 5,9,
							6,7, 6,8, 6,9,
							7,8 ,7 ,9,
							8,9};

	public Texture[] m_Textures;
	public int m_WhichTexture;
	/// <summary>
	/// Set by Init from the rotation and m_Offset, and added to transform.position to place the bar
	/// and, in C_BuildingSkillManager, spawned books.
	/// </summary>
	public Vector3 m_DoorwayOffset;
	public float m_CleanTime;
	public int m_BuildingID;
	/// <summary>
	/// Only x is read here; it is compared with exactly 1.0 and 2.5 to pick the footprint scaling
	/// for the doorway and the bar height.
	/// </summary>
	public Vector3 m_Offset;
	public int m_MapX;
	public int m_MapZ;
	public string m_InfoString;
	/// <summary>
	/// An E_SKILLS value needed to work on this building, or 0 when none; each SetDescription call
	/// resets it before choosing.
	/// </summary>
	public int m_NeedSkill;
	/// <summary>
	/// Two option values copied from m_ComboTable. The array is only allocated when SetInfo finds a
	/// combo and an ID above 130, and C_BuildingPanel reads both entries.
	/// </summary>
	public int[] m_UpgradeOptions;
	public bool m_Upgradeable;
	
	/// <summary>
	/// Cleared by Init and DropFocus. While true, Update shows and refreshes the bar; otherwise the
	/// bar is hidden.
	/// </summary>
	public bool m_IsFocus;
	
	public bool m_HasWorkers;
	/// <summary>
	/// Set by SetInfo to 100, or to 0 for the types that need repair. The bar fill compares it
	/// against m_RequiredIntegrity.
	/// </summary>
	public float m_Integrity;
	/// <summary>
	/// Taken from C_MCP by type group; for IDs that match no group it keeps whatever value it
	/// already had.
	/// </summary>
	public float m_RequiredIntegrity;
	public GameObject m_BarPrefab;
	/// <summary>
	/// The spawned bar child; stays null when no bar prefab is set or the building starts at or
	/// above the required integrity.
	/// </summary>
	GameObject m_pBar;
	
	public int m_Score;
	public bool m_IsSolid;
	void Start()
	{
		m_WhichTexture = 0;
		m_Timer = 0.0f;
	}
	
	/// <summary>
	/// Seconds gathered while the camera is close, used to pace the paint effect to at most one
	/// roll per second.
	/// </summary>
	public float m_Timer;
	void Update()
	{
		
		// Only buildings that began below the required integrity have a bar, so every other
		// building skips this block.
		if(m_pBar != null)
		{
			if(m_IsFocus == false )
			{
				// The bar is hidden rather than destroyed, so it comes back with its current fill
				// when focus returns.
				m_pBar.active = false;	
			}
			else
			{
				m_pBar.active = true;
				UpdateBar();
			}
		}
		
			// Buildings with IDs from E_ART1 to E_ART3 inclusive play an occasional paint blob
			// effect.
			if(m_BuildingID >= (int)E_BUILDINGLIST.E_ART1
				&& m_BuildingID <= (int)E_BUILDINGLIST.E_ART3)
			{
			
			// Detect if the building is near the camera.
			float dist = Vector3.Distance(transform.position, C_Camera.m_Instance.transform.position);
			
			// If it is fairly close by to the camera, allow it to create some additional particle effects...
			
			if(dist < 6.0f)
			{
				// The timer only advances while the camera is within 6 units. Moving away does not
				// reset it, so it resumes where it stopped.
				m_Timer += Time.deltaTime;
				
				if(m_Timer > 1.0f)
				{
					
					// The integer overload of Random.Range excludes the upper bound, so it returns
					// 0 to 99. Values 51 to 99 pass, which is 49 chances in 100.
					if(Random.Range(0,100) > 50)
					{
						C_FXManager.m_Instance.AddFx(transform.position, 3, 1.0f);

						C_GlobalSoundManager.m_Instance.PlayInSpace(sounds.SOUND_PAINT_BLOB, transform.position);

				}
					// The reset happens whether or not the roll passed, so a failed roll still
					// waits another full second.
					m_Timer = 0.0f;
				}	
			}
			
			}

	}
	
	/// <summary>
	/// Only clears the flag; the next Update then hides the bar.
	/// </summary>
	public void DropFocus()
	{
		if(m_IsFocus)
		{
			m_IsFocus = false;
		}
	}
	
	/// <summary>
	/// Fills m_InfoString (a title line, a newline, then flavour text) and m_NeedSkill for a
	/// building ID. Ruined variants mostly need E_ART_NEAT and ruined inanimate objects need
	/// E_ART_MENDER. The three obstacle IDs at the end each need their own skill, and tidy, empty
	/// or finished variants leave 0.
	/// </summary>
	public void SetDescription(int ID)
	{
		m_NeedSkill = 0;
		// This fallback text stays for any ID without a case. It prints m_BuildingID rather than
		// ID; SetInfo passes m_BuildingID, so the two match there.
		m_InfoString = "BUILDING TYPE " + m_BuildingID + "\nThis is a generic building text.";
		
		switch(ID)
		{
		
		//---  STREETS  ---//
			case (int)E_BUILDINGLIST.E_ROAD1_CLEAN:
			m_InfoString = "RUINED ROAD\nThe street is filthy, but it won't take long to clean!";
			break;
			case (int)E_BUILDINGLIST.E_ROAD2_CLEAN:
			m_InfoString = "RUINED ROAD\nThe street is filthy, but it won't take long to clean!";
			break;
			case (int)E_BUILDINGLIST.E_ROAD4_CLEAN:
			m_InfoString = "RUINED ROAD\nThe street is filthy, but it won't take long to clean!";
			break;
			case (int)E_BUILDINGLIST.E_ROAD4_CLEAN2:
			m_InfoString = "RUINED ROAD\nThe street is filthy, but it won't take long to clean!";
			break;
			
			
			//  CITY STUFF
			
			case (int)E_BUILDINGLIST.E_ART_HOUSE_NEAT :
			m_InfoString = "TIDY HOUSE\nThat's a nice looking house. Jolly good! Why not sit to celebrate with a cup of tea? We probably have some blackcurrant juice if you prefer...";
			break;
			case (int)E_BUILDINGLIST.E_ART_HOUSE_MESSY :
			m_InfoString = "RUINED HOUSE\nOh dear, this place really is in a sorry state. It shouldn't take too much to get it sorted, though!";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;	
			
			case (int)E_BUILDINGLIST.E_ART_BOOKSHOP_NEAT :
			m_InfoString = "OPEN BOOKSHOP\nReading makes an excellent alternative to staring blankly into space.";
			break;
			case (int)E_BUILDINGLIST.E_ART_BOOKSHOP_MESSY :
			m_InfoString = "RUINED BOOKSHOP\nThis home of printed materials is ruined! Tidy and mend to make them available.";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;
			
			case (int)E_BUILDINGLIST.E_ART_ODD_NEAT :
			m_InfoString = "SORTED ODD BUILDING\nThere's a funny humming noise coming from this building. Vital processes occurring, probably.";
			break;
			case (int)E_BUILDINGLIST.E_ART_ODD_MESSY :
			m_InfoString = "RUINED ODD BUILDING\nElectricity probably happens in here, but right now it's a ruin. Get it fixed!";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;
			
			case (int)E_BUILDINGLIST.E_PHY_WATERTOWER_NEAT :
			m_InfoString = "FINE WATER TOWER\nLovely fresh water to quench the raging thirst of our curry-eating citizens.";
			break;
			case (int)E_BUILDINGLIST.E_PHY_WATERTOWER_MESSY :
			m_InfoString = "RUINED WATER TOWER\nThis won't hold a drop until someone mends those holes! Get it patched up.";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;	
			
			case (int)E_BUILDINGLIST.E_PHY_CLOCKTOWER_NEAT :
			m_InfoString = "SPLENDID CLOCK TOWER\nTell the time from anywhere in the street. Marvellous!";
			break;
			case (int)E_BUILDINGLIST.E_PHY_CLOCKTOWER_MESSY :
			m_InfoString = "RUINED CLOCK TOWER\nAn architectural timepiece gone bad. Let's rennovate for hi-score!";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;
			
			case (int)E_BUILDINGLIST.E_SOC_SHOP_NEAT :
			m_InfoString = "CLEAN SHOP\nThis shop is rather tidy. Good work, shopkeeper!";
			break;
			
			case (int)E_BUILDINGLIST.E_SOC_SHOP_MESSY :
			m_InfoString = "RUINED SHOP\nThis shop was once the proud grocer of tasty spices, it can be again!";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;		
			
			case (int)E_BUILDINGLIST.E_SOC_GARDENS2_NEAT :
			m_InfoString = "BUSHY GARDEN\nOoh lovely fronds in that shrubbery.";
			break;
			
			case (int)E_BUILDINGLIST.E_SOC_GARDENS2_MESSY :
			m_InfoString = "TRASHED GARDEN\nUh-oh, this garden is very messy. Let's sort it out.";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;
		
			case (int)E_BUILDINGLIST.E_PHY_BUILDING1_FINE :
			m_InfoString = "TIDY BUILDING\nThis building is jolly tidy and so forth. That's good news for everyone in the neighbourhood!";
			break;
			case (int)E_BUILDINGLIST.E_PHY_BUILDING1_RUIN :
			m_InfoString = "RUINED BUILDING\nThis place is in a mess, it really needs some sweeping up.";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;
			
			case (int)E_BUILDINGLIST.E_PHY_BUILDING2_FINE :
			m_InfoString = "TIDY BUILDING\nThis building is jolly tidy and so forth. That's good news for everyone in the neighbourhood!";
			break;
			case (int)E_BUILDINGLIST.E_PHY_BUILDING2_RUIN :
			m_InfoString = "RUINED BUILDING\nThis place is in a mess, it really needs some sweeping up! Ugh, look at the broken glass. Terrible.";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;	
			
	//Tower Of Awesome Buildings...
		
		// Curry Pumps
			case (int)E_BUILDINGLIST.E_SOC_BUILDING_ANGRYBOX:
			// Each tower piece has three IDs: the ART ruin, which alone needs a skill, plus the
			// PHY and SOC variants, which need none.
			m_InfoString = "THE CURRY PUMPS\nDelicious spicy curry is being pumped into homes across the city! This is a great day for bellies.";
			break;
			
			case (int)E_BUILDINGLIST.E_PHY_BUILDING_ANGRYBOX:
			m_InfoString = "EMPTY CURRY PUMPS\nAll set for curry pumping, but we'll need spice technicians and sauce managers. See who you can gather to staff it!";
			break;
			
			case (int)E_BUILDINGLIST.E_ART_BUILDING_ANGRYBOX:
			m_InfoString = "RUINED CURRY PUMPS\nFor curry to be pumped around the city into people's homes you need a curry pumping station. This one is a ruin, but we can soon change that.";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;	
		
		// Airship tower
			case (int)E_BUILDINGLIST.E_SOC_BUILDING_FLAT:
			m_InfoString = "THE AIRSHIP TOWER\nAngries can now travel across the world, and also welcome people from other cities to come and help out.";
			break;
			
			case (int)E_BUILDINGLIST.E_PHY_BUILDING_FLAT:
			m_InfoString = "EMPTY AIRSHIP TOWER\nThis fine tower still needs people to run the airships and the travel desks. See if you can gather the folks we need!";
			break;
			
			case (int)E_BUILDINGLIST.E_ART_BUILDING_FLAT:
			m_InfoString = "RUINED AIRSHIP TOWER\nThis is where Airships used to come to bring people from all over the world to Fallen City. We'll need to bring it back to life right away.";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;	
		
		// Trade Plaza
			case (int)E_BUILDINGLIST.E_SOC_BUILDING_KIOSK:
			m_InfoString = "THE TRADE PLAZA\nFantastic! This building will make commerce come alive across the city. Trade is the lifeblood of Fallen City!";
			break;
			
			case (int)E_BUILDINGLIST.E_PHY_BUILDING_KIOSK:
			m_InfoString = "EMPTY TRADE PLAZA\nLooking spangly, but sadly it's still empty. Let's get some people in there to bring it to life!";
			break;
			
			case (int)E_BUILDINGLIST.E_ART_BUILDING_KIOSK:
			m_InfoString = "RUINED TRADE PLAZA\nIf you wanted to buy an exotic teapot there was no better place. Now though it's little more than a broken memory. Let's see if we can set that right.";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;	
		
		// Comms Center
			case (int)E_BUILDINGLIST.E_SOC_BUILDING_ANTENNA:
			m_InfoString = "THE COMMS TOWER\nWe're spreading the word, now! Fallen City is getting back on its feet.";
			break;
			
			case (int)E_BUILDINGLIST.E_PHY_BUILDING_ANTENNA:
			m_InfoString = "EMPTY COMMS TOWER\nJust doing the place up isn't going to fix things, we need the staff to run it! Go gather up these people.";
			break;
			
			case (int)E_BUILDINGLIST.E_ART_BUILDING_ANTENNA:
			m_InfoString = "RUINED COMMS TOWER\nRadio signals, paper aeroplane signals, and wireless tea-makers all depend on this mast. It must be fixed.";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;	
		
		// Idea Yards..
			case (int)E_BUILDINGLIST.E_SOC_BUILDING_IDEAS:
			m_InfoString = "THE IDEA YARDS\nExcellent, this building will make the entire city more interesting, thanks to its ideas.";
			break;
			
			case (int)E_BUILDINGLIST.E_PHY_BUILDING_IDEAS:
			m_InfoString = "EMPTY IDEA YARDS\nWe'll need someone to man the telescope and someone else to man the anti-gravity test chamber. At the very least.";
			break;
			
			case (int)E_BUILDINGLIST.E_ART_BUILDING_IDEAS:
			m_InfoString = "RUINED IDEA YARDS\nThis building contains an observatory to see the stars, and a machine for telling whether a tonne of feathers is heavier than a tonne of steel. Sadly, it's in ruins.";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;	
		
		// The Complete Tower Of Awesome
			case (int)E_BUILDINGLIST.E_SOC_BUILDING_TALLER:
			m_InfoString = "THE TOWER OF AWESOME\nThe greatest of all possible buildings! It celebrates a city getting back on its feet.";
			break;
			
			case (int)E_BUILDINGLIST.E_PHY_BUILDING_TALLER:
			m_InfoString = "EMPTY TOWER OF AWESOME\nThis will need the staff indicated below before it can inspire anyone.";
			break;
			
			case (int)E_BUILDINGLIST.E_ART_BUILDING_TALLER:
			m_InfoString = "SHATTERED TOWER OF AWESOME\nDisaster! The greatest building of all lies in pieces: the Tower Of Awesome is the symbol of everything that is good and strong in the city. We must fix it!";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;	
		
		// Skill Buildings...
			
			case (int)E_BUILDINGLIST.E_SOC_NEWBS_GATE:
			// Skill buildings set no required skill, so m_NeedSkill stays 0 from the reset at the
			// top.
			m_InfoString = "YOUTH CLUB\nAngries need a place to hang out, and by hanging out with different people they learn how to talk to people. Try dealing with particularly grumpy people after visiting here.";
			break;
			
			case (int)E_BUILDINGLIST.E_PHY_NEWBS_GATE:
			m_InfoString = "THE OLD CAFE\nSometimes everyone needs a nice cup of tea. Calm down the super angry by learning to make tea here.";
			break;
			
			case (int)E_BUILDINGLIST.E_ART_NEWBS_GATE:
			m_InfoString = "ANGRY GYM\nStaying fit and healthy cheers angries up, but they can also gain some physical powers from visiting the gym....";
			break;	
			
			
			case (int)E_BUILDINGLIST.E_SKILL_SM_SOCIALA_NEAT:
			m_InfoString = "DEMOLITION HIRE\nHeavy debris requires heavy tools to clear it. There's no better place in the city to clear a path.";
			break;
			
			case (int)E_BUILDINGLIST.E_SKILL_SM_SOCIALB_NEAT:
			m_InfoString = "DANCE ACADEMY\nIf you need to learn to really impress and inspire an audience then the dance academy will teach you what you need to know.";
			break;
			
			case (int)E_BUILDINGLIST.E_SKILL_LG_SOCIAL_NEAT:
			m_InfoString = "DIY STORE\nHammers and spanners galore at Harold's DIY store. Use this to fix up statues, TV towers and fountains.";
			break;
			
			case (int)E_BUILDINGLIST.E_SKILL_SM_PHYSA_NEAT:
			m_InfoString = "GARDEN SUPPLIES\nWeeds in Fallen City can really get out of hand. Get chainsaws in here.";
			break;
			
			case (int)E_BUILDINGLIST.E_SKILL_SM_PHYSB_NEAT:
			m_InfoString = "MUSIC EMPORIUM\nThe guitarists of Fallen City can come here to equip themselves with electric dreams. Rock out, or something.";
			break;
			
			case (int)E_BUILDINGLIST.E_SKILL_LG_PHYSICAL_NEAT:
			m_InfoString = "ART GALLERY\nCulture! This building helps angries to express their inner Banksy. It produces an art skill.";
			break;
			
			
			
			
			
			case (int)E_BUILDINGLIST.E_SOC_HOUSE_NEAT :
			m_InfoString = "TIDY HOUSE\nThat's a nice looking house. Jolly good! Why not sit to celebrate with a cup of tea? We probably have some blackcurrant juice if you prefer...";
			break;
			case (int)E_BUILDINGLIST.E_SOC_HOUSE_MESSY :
			m_InfoString = "RUINED HOUSE\nOh dear, this place really is in a sorry state. It shouldn't take too much to get it sorted, though!";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;
			
			case (int)E_BUILDINGLIST.E_SOC_BUILDING1_FINE :
			m_InfoString = "TIDY BUILDING\nThis building is tidy. That just cheers everyone right up, you know. Good stuff.";
			break;
			case (int)E_BUILDINGLIST.E_SOC_BUILDING1_RUIN :
			m_InfoString = "RUINED BUILDING\nThis place is in a mess, it really needs some sweeping up.";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;

			case (int)E_BUILDINGLIST.E_SOC_BUILDING2_FINE :
			m_InfoString = "TIDY BUILDING\nThis building is tidy. Well done people. There's probably lots more work to do, of course.";
			break;
			case (int)E_BUILDINGLIST.E_SOC_BUILDING2_RUIN :
			m_InfoString = "RUINED BUILDING\nThis place is in a mess, it really needs some sweeping up.";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;

			case (int)E_BUILDINGLIST.E_SOC_BUILDING3_FINE :
			m_InfoString = "TIDY BUILDING\nThis building is jolly tidy and so forth. That's good news for everyone in the neighbourhood!";
			break;
			case (int)E_BUILDINGLIST.E_SOC_BUILDING3_RUIN :
			m_InfoString = "RUINED BUILDING\nThis place is in a mess, it really needs some sweeping up. Ugh, look at the broken glass. Terrible.";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;			
			
			

			
			case (int)E_BUILDINGLIST.E_BUILDING_SITE :
			m_InfoString = "BUILDING SITE\nUse the Build Menu to decide what role this building will take on in the city.";
			
			break;

			case (int)E_BUILDINGLIST.E_BUILDING4_RUIN :
			m_InfoString = "LARGE ABANDONED BUILDING\nBuildings like these lie in ruins, but they could easily be renovated and turned into something useful or interesting. Go take a closer look.";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 

			break;
//---  END of BASICS ---//

			case (int)E_BUILDINGLIST.E_SOC_TREES1:
			m_InfoString = "LIVING TREE\nThis tree is healthy. Mmm, lovely trees. They certainly make a town feel alive.";
			break;
			case (int)E_BUILDINGLIST.E_ART_TREES1:
			m_InfoString = "DEAD TREE\nThis tree is nearly dead, let's spruce it up (Fun Fact: This tree is not a spruce).";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;

			case (int)E_BUILDINGLIST.E_SOC_GARDENS1_NEAT:
			m_InfoString = "TIDY GARDEN\nThis garden is delightful. Ooo look, daisies...";
			break;
			case (int)E_BUILDINGLIST.E_ART_GARDENS1_MESSY:
			m_InfoString = "SCRUFFY GARDEN\nThis garden is a mess. Clean it, quick!";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;

			case (int)E_BUILDINGLIST.E_SOC_TREES2:
			m_InfoString = "LIVING TREE\nThis tree is healthy. Healthy trees mean delicious air - that's science!";
			break;
			case (int)E_BUILDINGLIST.E_ART_TREES2:
			m_InfoString = "DEAD TREE\nThis tree is nearly dead, let's spruce it up (Fun Fact: This tree is not a spruce).";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;
		
			case (int)E_BUILDINGLIST.E_SOC_TREES3:
			m_InfoString = "LIVING TREE\nThis tree is healthy. Mmm, lovely trees.";
			break;
			case (int)E_BUILDINGLIST.E_ART_TREES3:
			m_InfoString = "DEAD TREE\nThis tree is nearly dead, let's spruce it up (Fun Fact: This tree is not a spruce).";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;
		
		
			case (int)E_BUILDINGLIST.E_SOC_INANIMATE1:
			m_InfoString = "TIDY FOUNTAIN\nA lovely fresh water fountain. Sadly not a curry fountain, but we can dream.";
			break;
			case (int)E_BUILDINGLIST.E_ART_INANIMATE1:
			m_InfoString = "RUINED FOUNTAIN\nThis is clogged up Fountain. It'd look great in full flow.";
			// Ruined inanimate objects need E_ART_MENDER instead of the E_ART_NEAT used by ruined
			// houses and plots.
			m_NeedSkill = (int)E_SKILLS.E_ART_MENDER; 
			break;

			case (int)E_BUILDINGLIST.E_SOC_INANIMATE2:
			m_InfoString = "WORKING TELLYBOX\nThis is a working Tellybox, just US sitcom reruns... ";
			break;
			case (int)E_BUILDINGLIST.E_ART_INANIMATE2:
			m_InfoString = "RUINED TELLYBOX\nThis is a trashed Tellybox, no news today.";
			m_NeedSkill = (int)E_SKILLS.E_ART_MENDER; 
			break;
		
			case (int)E_BUILDINGLIST.E_SOC_INANIMATE3:
			m_InfoString = "TIDY STATUE\nThis is an heroic statue, they must have made a lot of tea.";
			break;
			case (int)E_BUILDINGLIST.E_ART_INANIMATE3:
			m_InfoString = "RUINED STATUE\nThis is a fallen hero statue, let's get him back on his feet.";
			m_NeedSkill = (int)E_SKILLS.E_ART_MENDER; 
			break;

			case (int)E_BUILDINGLIST.E_SOC_CONES1:
			m_InfoString = "TUTORIAL CONE\nThis is just here to stop you wandering off without learning anything. Hey you, learn!";
			break;
			case (int)E_BUILDINGLIST.E_ART_CONES2:
			m_InfoString = "TUTORIAL CONE\nThis is just here to stop you wandering off without learning anything. Hey you, learn!";
			break;
			
			case (int)E_BUILDINGLIST.E_SOC_GRASS_NEAT:
			m_InfoString = "NEAT GRASS\nThe grass is lush. Lush!";
			break;			
			
			case (int)E_BUILDINGLIST.E_SOC_GRASS_NEAT2:
			m_InfoString = "NEAT GRASS\nThe grass is lush. Lush!";
			break;
			
			case (int)E_BUILDINGLIST.E_SOC_GRASS_NEAT3:
			m_InfoString = "NEAT GRASS\nThe grass is lush. Lush!";
			break;
			
			case (int)E_BUILDINGLIST.E_SOC_GRASS_NEAT4:
			m_InfoString = "NEAT GRASS\nThe grass is lush. Lush!";
			break;
			
			case (int)E_BUILDINGLIST.E_SOC_GRASS_NEAT5:
			m_InfoString = "NEAT GRASS\nThe grass is lush. Lush!";
			break;
			
			case (int)E_BUILDINGLIST.E_SOC_GRASS_NEAT6:
			m_InfoString = "NEAT GRASS\nThe grass is lush. Lush!";
			break;
			
			case (int)E_BUILDINGLIST.E_SOC_ROADS1:
			m_InfoString = "TIDY ROAD\nThe street is clean. Lovely.";
			break;
			case (int)E_BUILDINGLIST.E_SOC_ROADS2:
			m_InfoString = "TIDY ROAD\nThe street is clean. Lovely.";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;	

			case (int)E_BUILDINGLIST.E_ART_GRASS_MESSY:
			m_InfoString = "RUINED GRASS\nThe grass is dead, but it won't take long to revive!";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;
			
			case (int)E_BUILDINGLIST.E_ART_ROADS1:
			m_InfoString = "RUINED ROAD\nThe street is filthy, but it won't take long to clean!";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;
			
			case (int)E_BUILDINGLIST.E_ART_GRASS_MESSY2:
			m_InfoString = "RUINED GRASS\nThe grass is dead, but it won't take long to revive!";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;
			
			case (int)E_BUILDINGLIST.E_ART_GRASS_MESSY3:
			m_InfoString = "RUINED GRASS\nThe grass is dead, but it won't take long to revive!";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;
			
			case (int)E_BUILDINGLIST.E_ART_GRASS_MESSY4:
			m_InfoString = "RUINED GRASS\nThe grass is dead, but it won't take long to revive!";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;
			
			case (int)E_BUILDINGLIST.E_ART_ROADS1B:
			m_InfoString = "RUINED ROAD\nThe street is filthy, but it won't take long to clean!";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;
			
			case (int)E_BUILDINGLIST.E_ART_GRASS_MESSY5:
			m_InfoString = "RUINED GRASS\nThe grass is dead, but it won't take long to revive!";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;
			
			case (int)E_BUILDINGLIST.E_ART_GRASS_MESSY6:
			m_InfoString = "RUINED GRASS\nThe grass is dead, but it won't take long to revive!";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;
			
			case (int)E_BUILDINGLIST.E_ART_ROADS2:
			m_InfoString = "RUINED ROAD\nThe street is filthy, but it won't take long to clean!";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;
			
			case (int)E_BUILDINGLIST.E_ART_ROADS3:
			m_InfoString = "RUINED ROAD\nThe street is filthy, but it won't take long to clean!";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;
			
			case (int)E_BUILDINGLIST.E_ART_ROADS4:
			m_InfoString = "RUINED ROAD\nThe street is filthy, but it won't take long to clean!";
			m_NeedSkill = (int)E_SKILLS.E_ART_NEAT; 
			break;
		
			
			
			
			case (int)E_BUILDINGLIST.SKILL_BUILDING_DEMOLITION_CONTRACTORS:
			m_InfoString = "COLLAPSED BUILDING\nThis can't be repaired, so let's clear it out of the way. The demolition firm will help.";
			
			// Each obstacle maps to a different skill: demolition to E_GARDENER, grumpy people to
			// E_SOCIALITE, weeds to E_MENDER.
			m_NeedSkill = (int)E_SKILLS.E_GARDENER;
			
			break;
			
			
			
			case (int)E_BUILDINGLIST.SKILL_BUILDING_GRUMPY_PEOPLE:
			m_InfoString = "GRUMPY GUY\nWow, this dude really needs to chill out. Skills learned at the youth club will help.";
			m_NeedSkill = (int)E_SKILLS.E_SOCIALITE;
			break;
			
			case (int)E_BUILDINGLIST.SKILL_BUILDING_OUT_OF_CONTROL_WEEDS:
			m_InfoString = "HORRIBLE WEEDS\nBrambles! They grow everywhere. Let's get rid of them promptly, eh?";
			m_NeedSkill = (int)E_SKILLS.E_MENDER;
			break;
		}
	}
	
		/// <summary>
		/// Sets integrity, the repair threshold and the upgrade options from m_BuildingID. Init
		/// calls it after the doorway offset is known. Later checks override earlier ones, and IDs
		/// matching no check keep integrity 100 with the threshold unchanged.
		/// </summary>
		public void SetInfo()
	{
		
		// This default makes the building count as working, so Init creates no bar unless the
		// threshold is above 100.
		m_Integrity = 100.0f; // Fully functional...
		m_HasWorkers = false;
		
		// Set the required integrity level and description to function..
		
			SetDescription(m_BuildingID);
		
		// Every ID below 30 is treated as a road: it starts at 0 and must reach the road threshold
		// from C_MCP.
		if(m_BuildingID < 30){
			m_RequiredIntegrity = C_MCP.m_Instance.m_RequiredIntegrityRoad;
			m_Integrity = 0;
			}
			
		// 1*1 SIMPLE TREES (Need fixing)
			if(m_BuildingID == (int)E_BUILDINGLIST.E_ART_TREES1)
			{m_Integrity = 0;m_RequiredIntegrity = C_MCP.m_Instance.m_RequiredIntegrity1x1;}
			if(m_BuildingID == (int)E_BUILDINGLIST.E_ART_TREES2)
			{m_Integrity = 0;m_RequiredIntegrity = C_MCP.m_Instance.m_RequiredIntegrity1x1;}
			if(m_BuildingID == (int)E_BUILDINGLIST.E_ART_TREES3)
			{m_Integrity = 0;m_RequiredIntegrity = C_MCP.m_Instance.m_RequiredIntegrity1x1;}
			if(m_BuildingID == (int)E_BUILDINGLIST.E_ART_GARDENS1_MESSY)
			{m_Integrity = 0;m_RequiredIntegrity = C_MCP.m_Instance.m_RequiredIntegrity1x1;}
			if(m_BuildingID == (int)E_BUILDINGLIST.E_SOC_GARDENS2_MESSY)
			{m_Integrity = 0;m_RequiredIntegrity = C_MCP.m_Instance.m_RequiredIntegrity1x1;}
			
				
		// 1*1 RUINED BUILDINGS...
			
			if(m_BuildingID == (int)E_BUILDINGLIST.E_PHY_BUILDING2_RUIN
			 || m_BuildingID == (int)E_BUILDINGLIST.E_PHY_BUILDING1_RUIN
				|| m_BuildingID == (int)E_BUILDINGLIST.E_SOC_BUILDING3_RUIN
				|| m_BuildingID == (int)E_BUILDINGLIST.E_SOC_BUILDING2_RUIN
				|| m_BuildingID == (int)E_BUILDINGLIST.E_SOC_BUILDING1_RUIN
				|| m_BuildingID == (int)E_BUILDINGLIST.E_SOC_HOUSE_MESSY
				|| m_BuildingID == (int)E_BUILDINGLIST.E_SOC_SHOP_MESSY)
			{m_Integrity = 0;m_RequiredIntegrity = C_MCP.m_Instance.m_RequiredIntegrity1x1;}

			// A second list of 1x1 ruins that shares the same 1x1 threshold as the list above.
			if(m_BuildingID == (int)E_BUILDINGLIST.E_PHY_CLOCKTOWER_MESSY
				|| m_BuildingID == (int)E_BUILDINGLIST.E_PHY_WATERTOWER_MESSY
				|| m_BuildingID == (int)E_BUILDINGLIST.E_ART_ODD_MESSY
				|| m_BuildingID == (int)E_BUILDINGLIST.E_ART_BOOKSHOP_MESSY
				|| m_BuildingID == (int)E_BUILDINGLIST.E_ART_HOUSE_MESSY)
			{m_Integrity = 0;m_RequiredIntegrity = C_MCP.m_Instance.m_RequiredIntegrity1x1;}

			
			// The large abandoned building is the only ID given the 2x2 threshold.
			if(m_BuildingID == (int)E_BUILDINGLIST.E_BUILDING4_RUIN)
			{m_Integrity = 0;m_RequiredIntegrity = C_MCP.m_Instance.m_RequiredIntegrity2x2;}
			

		// Tower of awesome bits
			
			if(m_BuildingID == (int)E_BUILDINGLIST.E_ART_BUILDING_IDEAS
			|| m_BuildingID == (int)E_BUILDINGLIST.E_ART_BUILDING_ANTENNA
			|| m_BuildingID == (int)E_BUILDINGLIST.E_ART_BUILDING_KIOSK
			|| m_BuildingID == (int)E_BUILDINGLIST.E_ART_BUILDING_FLAT
			|| m_BuildingID == (int)E_BUILDINGLIST.E_ART_BUILDING_ANGRYBOX
			|| m_BuildingID == (int)E_BUILDINGLIST.E_ART_BUILDING_TALLER)
			{m_Integrity = 0;m_RequiredIntegrity = C_MCP.m_Instance.m_RequiredIntegrity3x3;}
		
		
		
		// Build Plot
		
		if(m_BuildingID == (int)E_BUILDINGLIST.E_BUILDING_SITE && m_ComboID == -1)
			{
				// SET A 1x1 CLEAN BUILD!
				m_ComboID = 1;
			}
			
		// The options are built only for a chosen combo on IDs above 130. A build site starting at
		// -1 has just become combo 1, giving options 1 and 3.
		if(m_ComboID >= 0 && m_BuildingID > 130)
		{
		// Set up option symbols...
		
			
		
		// Have the option symbols appear
		m_UpgradeOptions = new int[2];
		
				// Combo 1 reads entries 2 and 3, which are 1 and 3; combo 20 reads entries 40 and
				// 41, which are 3 and 9.
				m_UpgradeOptions[0] = m_ComboTable[(m_ComboID)*2];
				m_UpgradeOptions[1] = m_ComboTable[(m_ComboID)*2+1];
		
		}
		
	}

	
	/// <summary>
	/// Must run after m_BuildingID, m_Offset and m_BarPrefab are set. It resets focus, places the
	/// doorway, stores the map cell, runs SetInfo and then creates the bar if repair is needed.
	/// </summary>
	public void Init(int startx, int startz)
	{
		m_IsFocus = false;
		
		// Detect orientation / set up doorway
		Vector3 e = transform.eulerAngles;
		// Rounding absorbs small float drift, so 89.7 becomes 90. Only the exact values 0, 90, 180
		// and 270 are handled; any other angle keeps the previous offset.
		e.y = Mathf.Round(e.y);
				if((int)e.y == 0) 	{
										// Each case puts the doorway one unit in front of the
										// building, on the side set by its rotation, and half a
										// unit up.
										m_DoorwayOffset = new Vector3(0.0f,0.5f,-1.0f);
									}
				if((int)e.y == 180) {
										m_DoorwayOffset = new Vector3(0.0f,0.5f,1.0f);
									}
				if((int)e.y == 90) 	{
										m_DoorwayOffset = new Vector3(-1.0f,0.5f,0.0f);
									}
				if((int)e.y == 270) {
										m_DoorwayOffset = new Vector3(1.0f,0.5f,0.0f);
									}
									
		// Adjust for size..
		if(m_Offset.x == 1.0f)
		{
			// A footprint x of 1.0 pushes the doorway out to 1.5 units, and 2.5 pushes it to 3.
			// For example, rotation 0 with x 2.5 gives (0, 0.5, -3). Y is left at 0.5 in both
			// cases.
			m_DoorwayOffset.x *= 1.5f;
			m_DoorwayOffset.z *= 1.5f;
		}
		
		if(m_Offset.x == 2.5)
		{
			m_DoorwayOffset.x *= 3.0f;
			m_DoorwayOffset.z *= 3.0f;
		}
		
		// IDs below 100 put the doorway at the centre, overriding the rotation and size results
		// above.
		if(m_BuildingID < 100)
		{
			m_DoorwayOffset = new Vector3(0.0f,0.5f,0.0f);
		}
									
			m_MapX = startx;
			m_MapZ = startz;
			
			// SetInfo must follow the doorway setup and come before the bar check below, which
			// reads the integrity values it sets.
			SetInfo();
				
			m_pBar = null;
			
			
			// Without a bar prefab, the building simply never shows a bar; Update copes with
			// m_pBar staying null.
			if(m_BarPrefab == null)
			{
				return;
			}
			
			if(m_Integrity < m_RequiredIntegrity)
			{
				Vector3 newpos = transform.position;
				// The bar floats one unit above the base, or two for the 1.0 footprint, which is
				// presumably taller.
				newpos.y += 1;
				
				if(m_Offset.x == 1.0f)
				{
					newpos.y += 1;
				}
				
				// The bar is shifted 80% of the way toward the doorway. For example, a doorway z
				// of -3 moves it 2.4 units.
				newpos.x += (m_DoorwayOffset.x* 0.8f);
				newpos.z += (m_DoorwayOffset.z* 0.8f);
				
				GameObject newL  = Instantiate(m_BarPrefab, newpos, Quaternion.identity) as GameObject;
				// Thin, flat scaling so the bar reads as a strip; UpdateBar later turns it to face
				// the camera.
				newL.transform.localScale = new Vector3(0.3f,1,0.05f);

				// Parenting makes the bar move with the building and be destroyed along with it.
				newL.transform.parent = transform;
				
				m_pBar = newL;
			}
			
			
			
	
	}
	
	/// <summary>
	/// Scrolls the bar texture to show the repair progress, then turns the bar toward the camera.
	/// It is only called from Update while focused and m_pBar exists.
	/// </summary>
	void UpdateBar()
	{
		
		// The texture x offset is (1 - integrity/required) / 2. For example, 25 of 100 gives
		// 0.375, none gives 0.5, and a full bar gives 0.
		float fWidth = m_Integrity / m_RequiredIntegrity;
		
		fWidth = 1.0f - fWidth;
		fWidth = fWidth/2.0f;
		
		m_pBar.renderer.material.SetTextureOffset ("_MainTex", new Vector2(fWidth,0.0f));
		
		// The camera is found by the name "P_Camera" on every call, so an object with that name
		// must exist while a bar is shown.
		GameObject m_pCamera = GameObject.Find("P_Camera").gameObject;
		m_pBar.transform.LookAt(m_pCamera.transform.position );
		// LookAt aims the bar's forward axis at the camera. The 90-degree turn about local x then
		// swings its local up axis onto that direction instead.
		m_pBar.transform.Rotate(90.0f,0.0f,0.0f );
	}
	

	

	
}
