/*
 * Shows the end-of-level panel. Display shows an ad, sets the ranking text from the player's rank
 * in Standard mode or from the challenge result otherwise, and plays the win effect and sound on a
 * first place or a challenge win. It also sets the level or challenge label. Hide deactivates the
 * panel and destroys any spawned win effect.
 */
using UnityEngine;
using UnityEngine.UI;


/* This script manage the win menu */

namespace SytaVex {
	public class MenuWin : MonoBehaviour 
	{
		public Game game;

		public Text levelText;
		public Text rankingText;

		private GameObject _fxWin;

		public void Display () 
		{ 
			gameObject.SetActive(true);

			AdManager.Instance.ShowAD();

			if(game.mode == Game.Mode.Standard)
			{
				rankingText.text = Utils.DisplayRanking(game.playerRanking);
				
				if(game.playerRanking==1) 
				{
					InstantiateWinFX ();
					SoundManager.PlayEffect(SoundManager.e_Effects.Win,transform);
				}
				
			}
			else
			{
				if(game.menuChallenge.IsWinning())
				{
					InstantiateWinFX ();
					SoundManager.PlayEffect(SoundManager.e_Effects.Win,transform);
					rankingText.text = "胜利";
				}
				else
				{
					rankingText.text = "失败";
				}
			}

			// Both labels are set to zero alpha here, so they start invisible.
			rankingText.color = new Color(0f,1f,0f,0f);

			levelText.text = game.mode == Game.Mode.Standard ? "关卡 "+DataManager.GetLevel() : "挑战 "+game.menuChallenge.numChallenge;
			levelText.color = new Color(1f,1f,1f,0f);
		}

		public void Hide () 
		{ 
			gameObject.SetActive(false);

			if(_fxWin!=null)
				Destroy(_fxWin);
		}

		private void InstantiateWinFX () 
		{
			// The effect is parented to the center's pillar and kept in _fxWin so Hide can destroy
			// it; Vibration then runs immediately, at 0.5 s and at 1 s.
			_fxWin = Instantiate(game.resourcesManager.FXWin,game.center.pillar.transform);
			Vibration();
			Invoke("Vibration",0.5f);
			Invoke("Vibration",1f);
		}

		private void Vibration () 
		{
		}		
	} 
}
