/*
 * Answers which features and tutorials the UI may show, combining GameState (mode, current level,
 * active tutorial) with flags persisted through PersistManager, and forwards tutorial and popup
 * flags to PersistManager. Endless mode passes the rocket button, before-start shop and armor
 * checks regardless of level.
 */
using UnityEngine;

public class PlayerFlowManager
{
	/// <summary>
	/// Starts true and holds the stored flag only after Init runs; ArmorTutorialDone sets memory
	/// and storage together.
	/// </summary>
	public static bool ARMOR_TUTORIAL_DONE = true;

	public class FLOW_TUTORIAL {
		public const int OVERALL_0 = 0, OVERALL_1 = 1, OVERALL_2 = 2, OVERALL_3 = 3, OVERALL_4 = 4;
	}

	public class FlowTutorialStep {
		/// <summary>
		/// Aliases of OVERALL_3 and OVERALL_4, so they share those persisted tutorial keys.
		/// </summary>
		public const int GOGGLES = FLOW_TUTORIAL.OVERALL_3, PROMO_POWERUP = FLOW_TUTORIAL.OVERALL_4;
	}

	public static void Init () {
		ARMOR_TUTORIAL_DONE = PersistManager.IsArmorTutorialDone ();
	}

    public static bool IsFirstPlay()
    {
        return PersistManager.IsFirstPlay();
    }

    public static void FirstPlayDone()
    {
        PersistManager.FirstPlayDone();
    }

    public static bool CanShowRocketButton()
    {
        if (GameState.GAMEPLAY == GameState.Gameplay.ENDLESS) {
            return true;
        }
		
		// Later checks override earlier ones: tutorial 0 or 2 active hides it, level 4 outside a
		// tutorial shows it even if OVERALL_1 is not done, and any level below 4 hides it.
		// Example: level 5 with tutorial 2 active gives false; level 3 with OVERALL_1 done also
		// gives false.
		bool canShowRocketButton = IsFlowTutorialDone (FLOW_TUTORIAL.OVERALL_1);
		if (GameState.TUTORIAL_ACTIVE && GameState.TUTORIAL_NUM == 0) {
			canShowRocketButton = false;
		}
		if (GameState.TUTORIAL_ACTIVE && GameState.TUTORIAL_NUM == 2) {
			canShowRocketButton = false;
		}
		
		if (GameState.CURRENT_LEVEL_NUM == 4 && !GameState.TUTORIAL_ACTIVE) {
			canShowRocketButton = true;
		}
		if (GameState.CURRENT_LEVEL_NUM < 4) {
			canShowRocketButton = false;
		}
		
		return canShowRocketButton;
    }

    public static bool CanShowBeforeStartShop()
    {
        if (GameState.GAMEPLAY == GameState.Gameplay.ENDLESS) {
            return true;
        }

		return GameState.CURRENT_LEVEL_NUM > 0;
    }
	
	public static bool CanShowMenuIndicators ()
	{
		return !PersistManager.IsFirstPlay();
    }

    public static bool CanShowEnergySystem()
    {
        // Uses the cached GameParams value kept by SetNewLevelUnlocked, not storage.
        return GameParams.LAST_UNLOCKED_LEVEL > 100;        
    }

    public static bool CanShowArmor()
    {
        if (GameState.GAMEPLAY == GameState.Gameplay.ENDLESS) {
            return true;
        }
		
		return PersistManager.IsFlowTutorialDone(FLOW_TUTORIAL.OVERALL_0);
	}
	
	public static bool CanShowRevive ()
	{
		return GameState.CURRENT_LEVEL_NUM > 0;
	}

    //Flow Tutorial
    public static bool IsFlowTutorialDone (int tutorialNum) {
        return PersistManager.IsFlowTutorialDone(tutorialNum);
    }
    public static void FlowTutorialDone (int tutorialNum) {
        PersistManager.FlowTutorialDone(tutorialNum);
    }

	//Armor Tutorial
	public static void ArmorTutorialDone () {
		ARMOR_TUTORIAL_DONE = true;
		PersistManager.ArmorTutorialDone();
	}
	
	//Fuel popup
	public static bool FuelPopupShown () {
		return PersistManager.FuelPopupShown();
	}
	public static void ShowFuelPopup () {
		PersistManager.ShowFuelPopup();
	}
}
