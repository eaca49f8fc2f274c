/*
 * Drives a settings button on the main menu. At wake-up it finds its on/off icon sprites among its
 * children by object name and shows the pair that matches the saved setting. On tap it flips the
 * sound or music setting, saves it and swaps the icons. Taps are ignored on any menu screen other
 * than the main menu.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {
	private GameObject soundOn;
	private GameObject soundOff;
	private GameObject musicOn;
	private GameObject musicOff;	
	
	void Awake() {
		
		tk2dSprite[] spriteArray = GetComponentsInChildren<tk2dSprite>();
        foreach (tk2dSprite sprite in spriteArray)
        {
            if (sprite.gameObject.name == "sound_icon_on")
			{
                soundOn = sprite.gameObject;

			} else if (sprite.gameObject.name == "sound_icon_off") {
                soundOff = sprite.gameObject;
			}
			else if (sprite.gameObject.name == "music_icon_on")
			{
                musicOn = sprite.gameObject;
			}
			else if (sprite.gameObject.name == "music_icon_off")
			{
                musicOff = sprite.gameObject;
			}
        }
		
			// Only one pair is initialized: a controller with a sound_icon_on child shows the
			// sound state, and any other shows the music state. If it has both, its music icons
			// are left as authored.
			if(soundOn != null) {
				SetSoundIcons(PersistManager.GetSound());
			} else {
				SetMusicIcons(PersistManager.GetMusic());
			}
	}
	
	public void SetSound() {
		
		if(MainMenuController.SCREEN != MainMenuController.MenuScreen.MAIN_MENU) {
			return;
		}
		
		Debug.Log("[SetSound] Params.SOUND_ENABLED -> " + GameParams.SOUND_ENABLED);
		
		if(GameParams.SOUND_ENABLED) {
			
			PersistManager.SetSound(false);
			SetSoundIcons(false);
		} else {
			
			PersistManager.SetSound(true);
			SetSoundIcons(true);
		}
	}
	
	public void SetMusic() {
		
		if(MainMenuController.SCREEN != MainMenuController.MenuScreen.MAIN_MENU) {
			return;
		}
		
		Debug.Log("[SetMusic] Params.MUSIC_ENABLED -> " + GameParams.MUSIC_ENABLED);
		
		// The choice is read from GameParams.MUSIC_ENABLED, not from the saved value.
		if(GameParams.MUSIC_ENABLED) {
			
			PersistManager.SetMusic(false);
			SetMusicIcons(false);
			
			MusicManager.GetInstance().PauseMusic();
			
		} else {
			
			PersistManager.SetMusic(true);
			SetMusicIcons(true);
			
			// PlayCurrentMusicClip plays only if a clip is assigned and GameParams.MUSIC_ENABLED
			// is already true when it runs.
			MusicManager.GetInstance().PlayCurrentMusicClip();
		}
	}
	
	/// <summary>
	/// Leaves exactly one icon of the pair active; a null reference is thrown if Awake did not find
	/// both objects.
	/// </summary>
	private void SetSoundIcons(bool flag) {
		if(flag) {
			soundOn.active = true;
			soundOff.active = false;
		} else {
			soundOn.active = false;
			soundOff.active = true;
		}
	}
	
	private void SetMusicIcons(bool flag) {
		if(flag) {
			musicOn.active = true;
			musicOff.active = false;
		} else {
			musicOn.active = false;
			musicOff.active = true;
		}		
	}
}
