/*
 * Door that starts a run: on first use it wipes saved prefs and marks the tutorial complete,
 * records the first-play date if any part of it is missing, then starts the game and pauses the
 * music.
 */
using System;
using UnityEngine;

public class Door : BaseInteractiveObj
{
    protected override void Interact()
    {
        if (!MainMenu.IsCompletedTutorial())
        {
            // The wipe happens before the tutorial flag is written, so the flag survives it and
            // later passes skip this branch.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt(GameStorage.KEY_IS_COMPLETE_TUTORIAL, 1);
        }

		// If any one of the three keys is missing, all three are rewritten together from the
		// current local date.
		if(!PlayerPrefs.HasKey(GameStorage.KEY_FIRST_DAY_PLAY) || !PlayerPrefs.HasKey(GameStorage.KEY_FIRST_MONTH_PLAY) || !PlayerPrefs.HasKey(GameStorage.KEY_FIRST_YEAR_PLAY))
		{
			DateTime nowDate = DateTime.Now;
			PlayerPrefs.SetInt(GameStorage.KEY_FIRST_DAY_PLAY, nowDate.Day);
			PlayerPrefs.SetInt(GameStorage.KEY_FIRST_MONTH_PLAY, nowDate.Month);
			PlayerPrefs.SetInt(GameStorage.KEY_FIRST_YEAR_PLAY, nowDate.Year);
		}

        GameStats.m_chooseHeroMenu.StartGame();
        GameStats.m_musicManager.Pause();
        base.Interact();
    }
}
