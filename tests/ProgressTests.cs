/*
 * Saves coins and unlocked levels in a file of its own, clears the in-memory values and checks
 * that InitParams reads them back.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ProgressTests {

	[Fact]
	public void CoinsAndUnlockedLevelAreKeptInTheSaveFile() {
		string file = Path.Combine(Path.GetTempPath(), "progress-test-" + System.Guid.NewGuid().ToString("N") + ".prefs");
		PlayerPrefs.FilePath = file;
		PersistManager.AddGlobalTrashCurrency(250);
		PersistManager.SetNewLevelUnlocked(7);
		// Unlocking 3 after 7 must leave 7 as both the last unlocked and the selected level.
		PersistManager.SetNewLevelUnlocked(3);

		GameParams.GLOBAL_TRASH_CURRENCY = 0;
		GameParams.LAST_UNLOCKED_LEVEL = 0;
		PlayerPrefs.FilePath = file;
		GameParams.InitParams();

		Assert.Equal(GameParams.INITIAL_GLOBAL_TRASH_CURRENCY + 250, GameParams.GLOBAL_TRASH_CURRENCY);
		Assert.Equal(7, GameParams.LAST_UNLOCKED_LEVEL);
		Assert.Equal(7, GameParams.SELECTED_LEVEL);
	}
}
