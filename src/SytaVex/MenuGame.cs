/*
 * Drives the in-game overlay. Display shows it and starts an UpdateIHM poll every UPDATE_UI_TIME
 * seconds, which shows or hides two hint images according to game.status, and Hide stops that
 * poll. DisplayText sets the label and plays a grow-then-shrink tween. CoolDown chains DisplayText
 * calls into a countdown that ends by running a callback.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SytaVex {

	public class MenuGame : MonoBehaviour 
	{
		public Game game;
		public Text textSpeed;
		public Image iPressToPlay;
		public Image iPressToRun;
		
	    /// <summary>
	    /// Interval in seconds between UpdateIHM polls, used both as the first delay and as the
	    /// repeat rate.
	    /// </summary>
	    static public float UPDATE_UI_TIME = 0.1f;
	    
		void Start () {}

		public void Hide () 
		{
			gameObject.SetActive(false);
			// Stops the UpdateIHM poll that Display started.
			CancelInvoke();
		}

		public void Display () 
		{
			gameObject.SetActive(true);
			iPressToPlay.gameObject.SetActive(true);
			
			InvokeRepeating("UpdateIHM",MenuGame.UPDATE_UI_TIME , MenuGame.UPDATE_UI_TIME);
		}

		
		public void UpdateIHM () 
		{
			// Once status has left WillPlaying, the play hint is hidden 1.5 s later; the check
			// runs on every poll while the image stays active.
			if(iPressToPlay.IsActive() && game.status != Game.Status.WillPlaying)
				Utils.DelayCallback(1.5f,this,() => { iPressToPlay.gameObject.SetActive(false); });

			iPressToRun.gameObject.SetActive(game.status == Game.Status.WillDiamonds || game.status == Game.Status.Diamonds);
		}

		public void CoolDown (int cooldown,System.Action callback) 
		{
			SoundManager.PlayEffect(SoundManager.e_Effects.CountDown,transform);
			// CoolDown(3, cb) shows 3, then 2, then 1, each with a sound and a 0.5 speed factor
			// (0.125 s up, 0.375 s down), and invokes cb only after the 1 has finished.
			DisplayText(cooldown.ToString(),0.5f,() => { if(cooldown-1>0) { CoolDown(cooldown-1,callback); } else { callback.Invoke(); } });
		}

		public void DisplayText (string text,float textSpeed = 1f,System.Action callback = null) 
		{
			this.textSpeed.text = text;
			// DOKill(true) completes any running tween on the label and its transform before the
			// new scale tween starts.
			this.textSpeed.DOKill(true);
			this.textSpeed.transform.DOKill(true);
			// Scales to 2 over 0.25×textSpeed seconds and back to 1 over 0.75×textSpeed seconds,
			// so the default speed of 1 takes 1 s; the callback runs only after the second tween.
			this.textSpeed.transform.DOScale(2f,0.25f*textSpeed).OnComplete(() => { this.textSpeed.transform.DOScale(1f,0.75f*textSpeed).OnComplete(() => { if(callback!=null) callback(); });});
		}
		
		public void DisplaySpeed () 
		{
			DisplayText("回合 "+game.center.round);
		}

	}
}
