/*
 * Runs the revive screen shown after a loss. Awake sets the game to Losing, hides the panel, wires
 * the skip, revive-with-life and buy-life buttons, and starts a half-second refresh of the life
 * counter. Display resets the skip timer and state, greys out the reward-video button and grows
 * the three buttons in from zero scale. Update advances the progress bar and enables skip after
 * the configured delay. Hide shrinks the buttons and deactivates the panel when the reward-video
 * shrink completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/* This script manages all the revive menu */

namespace SytaVex {

	public class MenuRevive : MonoBehaviour 
	{
		public Game game;

		public Image iProgressBar;
		public Button bSkip;
		public Button bRiveveRewardVideo;
		public Button bReviveLife;
		public Button bBuyLife;
		public Text textLife;

		/// <summary>
		/// Seconds the progress bar in Update takes to go from empty to full.
		/// </summary>
		private static float REWARDED_VIDEO_TIMER = 5f;

		private float _totalTime = 0f;

		/// <summary>
		/// Guards Display and Hide, so a repeated call to either does nothing until the other one
		/// has run.
		/// </summary>
		private bool _isShow = false;

        private bool _skipPress = false;

		public Image iButtonSkip;

		void Awake () 
		{
			game.status = Game.Status.Losing;
			gameObject.SetActive(false);

			bSkip.onClick.AddListener(delegate 
			{
				if (_skipPress)
					return;

				_skipPress = true;
			});

			bReviveLife.onClick.AddListener(delegate 
			{
				// With at least one stored life, one life is consumed and the player is revived;
				// with none, the click goes to BuyLife instead.
				if(DataManager.GetLifes()>0)
				{
					DataManager.ConsumeLife();
					ReStartGame ();
				}
				else
				{
					BuyLife ();
				}
			});
			
			bBuyLife.onClick.AddListener(delegate 
			{
				BuyLife ();
			});

			InvokeRepeating("UpdateIHM",0.5f,0.5f);
		}

		void Update () 
		{
			_totalTime += Time.deltaTime;
			
			// MoveTowards adds deltaTime/5 per frame, so an empty bar fills in 5 s; Display sets
			// the fill to 1, so the bar is already full after Display.
			iProgressBar.fillAmount =  Mathf.MoveTowards(iProgressBar.fillAmount , 1, Time.deltaTime/REWARDED_VIDEO_TIMER);
			
			// The interactable check makes this run once per fill: it disables the button and
			// stops the ButtonAnimation pulse on its RectTransform.
			if(iProgressBar.fillAmount==1 && bRiveveRewardVideo.interactable) 
			{
				bRiveveRewardVideo.interactable = false;
				iProgressBar.color = Color.grey;
				bRiveveRewardVideo.GetComponent<RectTransform>().DOKill();
			}

            // Skip becomes clickable on the first frame after revive_delay_display_skip seconds
            // have passed since Display, and the check is a no-op once it is enabled.
            if (bSkip.interactable || _totalTime<= DataManager.GetConfig().revive_delay_display_skip)
                return;

            bSkip.interactable = true;
        }

		private void BuyLife () 
		{
		}

		private void UpdateIHM () 
		{
			textLife.text = DataManager.GetLifes().ToString();
		}

		private void ReStartGame () 
		{
			// The player and the center are revived before status changes to WillPlaying.
			game.player.Revive();
			game.center.ReviveStart();
			
			game.status = Game.Status.WillPlaying;
		}

		private void ButtonAnimation () 
		{
			var rt = bRiveveRewardVideo.GetComponent<RectTransform>();
			// Pulses the scale 1 → 0.9 → 1 over 1 s per cycle and restarts itself until the
			// progress bar is full.
			rt.DOScale(0.9f, 0.5f).SetEase(Ease.Linear).OnComplete(delegate
			{
				rt.DOScale(1, 0.5f).SetEase(Ease.Linear).OnComplete(delegate
				{
					if(iProgressBar.fillAmount>=1)
						return;

					ButtonAnimation();
				});
			});
		}

		public void Hide () 
		{ 
			if(!_isShow)
				return;

    		_isShow = false;

			// Stops any grow tween still running from Display so it does not compete with the
			// shrink.
			KillAll();
			
			// Only this tween deactivates the panel; the other two use the same duration and ease,
			// so all three finish together.
			bRiveveRewardVideo.transform.DOScale(0f, Menu.ANIMATION_TIME_HIDE).SetEase(Menu.ANIMATION_EFFECT_HIDE).OnComplete(delegate 
			{
				gameObject.SetActive(false);   
			});
			
			bReviveLife.transform.DOScale(0f, Menu.ANIMATION_TIME_HIDE).SetEase(Menu.ANIMATION_EFFECT_HIDE);
			bBuyLife.transform.DOScale(0f, Menu.ANIMATION_TIME_HIDE).SetEase(Menu.ANIMATION_EFFECT_HIDE);
		}

		public void Display () 
		{ 
			if(_isShow)
				return;

			_skipPress = false;

			_isShow = true;
			gameObject.SetActive(true);

			// Skip starts disabled with its image fully transparent; Update re-enables the button
			// after the delay.
			bSkip.interactable = false;
    		iButtonSkip.color = new Color(1, 1, 1, 0f);
			_totalTime = 0f;
			
			// Old tweens are killed and the scales are zeroed first, so every Display grows the
			// buttons from nothing.
			KillAll();
			ScaleAll(Vector3.zero);

			bRiveveRewardVideo.transform.DOScale(1, Menu.ANIMATION_TIME).SetEase(Menu.ANIMATION_EFFECT).OnComplete(delegate 
			{
			}); 

			bReviveLife.transform.DOScale(1, Menu.ANIMATION_TIME).SetEase(Menu.ANIMATION_EFFECT);
			bBuyLife.transform.DOScale(1, Menu.ANIMATION_TIME).SetEase(Menu.ANIMATION_EFFECT);

			DoUpdate();
		}

		private void DoUpdate()
		{
			// Leaves the reward-video button disabled with a full grey bar, so the fill step in
			// Update has nothing to do until the fill is lowered.
			bRiveveRewardVideo.interactable = false;
			iProgressBar.color = Color.grey;
			iProgressBar.fillAmount = 1f;
		}
		
		private void ScaleAll(Vector3 scale) 
		{
			bRiveveRewardVideo.transform.localScale  = scale;
			bReviveLife.transform.localScale  = scale;
			bBuyLife.transform.localScale  = scale;
		}
		
		private void KillAll () 
		{
			// DOKill(false) stops tweens where they are, without jumping to their end values.
			bRiveveRewardVideo.transform.DOKill(false);
			bReviveLife.transform.DOKill(false);
			bBuyLife.transform.DOKill(false);
		}

	} 
}
