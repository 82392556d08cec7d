/*
 * Places activities on park map cells and runs the park-wide edit mode. The edit button switches
 * every map element between showing and hiding its unlock and add-activity buttons. Each Buy
 * method hands BuyActivityAnimation an activity's config entry and its matching Add method.
 * BuyActivityAnimation runs BuyActivity's level, challenge and diamond checks, and once the player
 * confirms it spawns the activity with a scale-in tween. ParkMapElement also calls the Add methods
 * directly when it rebuilds cells from saved data, with no purchase and no animation.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

namespace SytaVex {

	public class ParkItemManager : MonoBehaviour {

		private static float UPDATE_FOCUS = 0.1f;

		public Park park;

		public Button bEdit;

		/// <summary>
		/// ParkMapElement.Refresh reads this to decide whether a cell shows its edit buttons; only
		/// the edit button handler changes it.
		/// </summary>
		public bool editModeOn { get; private set; }

		private List<GameObject> listMenuItems;

		private void Awake() {
			listMenuItems = new List<GameObject>();

			// One button toggles both ways, and the sprite swapped in EditModeOn/EditModeOff is
			// the only visual sign of the current state.
			bEdit.onClick.AddListener(() => {
				if(editModeOn == false) {
					EditModeOn();
				} else {
					EditModeOff();
				}
			});
		}

		// Start is called before the first frame update
		void Start() {

		}

		private void EditModeOn() {
			foreach(ParkMapElement pme in park.GetParkMapElements()) {
				pme.EditModeOn();
			}
			editModeOn = true;
			bEdit.image.sprite = park.resourcesManager.EditButtonSpriteOn;
		}

		private void EditModeOff() {
			foreach(ParkMapElement pme in park.GetParkMapElements()) {
				pme.EditModeOff();
			}
			editModeOn = false;
			bEdit.image.sprite = park.resourcesManager.EditButtonSpriteOff;
		}

		/*
		 * hasActivity
		 * */
		public ParkActivity AddToboggan(ParkMapElement pme) {
			// The prefab is spawned under the park at the cell's world position, so the cell must
			// already be placed before this call. Setting pme.info.hasActivity is what later hides
			// the cell's add buttons. Rebuilding the nav mesh lets characters route around the new
			// object. Every Add method below repeats this pattern with its own prefab and Activity
			// value.
			ParkToboggan toboggan = GameObject.Instantiate(
				park.resourcesManager.Toboggan, 
				park.transform
			).GetComponent<ParkToboggan>();
			toboggan.park = park;
			toboggan.transform.position = pme.transform.position;
			pme.info.hasActivity = ParkMapElement.Activity.Toboggan;
			park.navMeshBaker.BuildMap();
			return toboggan;
		}

		/// <summary>
		/// Gates a purchase in order: level and challenge requirements first, then diamonds. A
		/// confirm popup appears only when both requirements are met and the balance covers
		/// info.price. action runs only in the confirm callback, so a declined popup spawns and
		/// charges nothing.
		/// </summary>
		private void BuyActivity(ParkMapElement pme, ActivityJson info, Action action) {
            bool sufficientLevel = DataManager.GetLevel() >= info.min_level;
            bool sufficientChallenge = DataManager.GetNumChallenge() >= info.min_challenge;

            // If both requirements are missing, one combined message is shown; otherwise the first
            // unmet one is reported. For example, min_level 3 with the player at level 2 and
            // enough challenges shows only the level message.
            if (!sufficientLevel && !sufficientChallenge)
            {
                PopUp.DisplayPopUpAlert(park.resourcesManager,
                            "Buy activity",
                            "You need to be at\nlevel " + info.min_level +
                            " and challenge " + info.min_challenge +
                            "\n minimum to buy it", null, "Ok", 60);
                return;
            }

            if (!sufficientLevel)
            {
                PopUp.DisplayPopUpAlert(park.resourcesManager,
                            "Buy activity",
                            "You need to be at\nlevel " + info.min_level +
                            "\nminimum to buy it", null, "Ok", 60);
                return;
            } 
            
            if (!sufficientChallenge)
            {
                PopUp.DisplayPopUpAlert(park.resourcesManager,
                           "Buy activity",
                           "You need to be at\nchallenge " + info.min_challenge +
                           "\nminimum to buy it", null, "Ok", 60);
                return;
            }

            if (DataManager.GetDiamonds() >= info.price) {
				PopUp.DisplayPopUpConfirm(park.resourcesManager,
					"Buy activity",
					"Buy it for "+info.price+" diamonds.",
					() => {
						DataManager.AddDiamonds(-info.price);
						// action spawns the activity and sets pme.info.hasActivity, so the Refresh
						// that follows hides the cell's add-activity buttons; calling Refresh
						// first would leave them visible.
						action();
						pme.Refresh();
					}, null, "No", "Yes", 60);
			} else {
				PopUp.DisplayPopUpAlert(park.resourcesManager,
					"Buy activity",
					"You don't have enough diamonds.\n"
					+ "Price: " + info.price + " diamonds.",
					null, "Ok", 60);
			}		
		}

		/// <summary>
		/// The Buy methods differ only in the config entry and Add method they pass.
		/// </summary>
		public void BuyToboggan(ParkMapElement pme, Action done) {
            BuyActivityAnimation(
				pme,
				done,
				DataManager.GetConfig().toboggan,
				AddToboggan
			);
		}

		/*
		 * hasActivity
		 * */
		public ParkActivity AddTree(ParkMapElement pme) {
			ParkTree tree = GameObject.Instantiate(
				park.resourcesManager.Tree,
				park.transform
			).GetComponent<ParkTree>();
			tree.park = park;
			tree.transform.position = pme.transform.position;
			pme.info.hasActivity = ParkMapElement.Activity.Tree;
			park.navMeshBaker.BuildMap();
			return tree;
		}

		public void BuyTree(ParkMapElement pme, Action done) {
			BuyActivityAnimation(
				pme,
				done,
				DataManager.GetConfig().tree,
				AddTree
			);
        }

		/*
		 * hasActivity
		 * */
		public ParkActivity AddSwing(ParkMapElement pme) {
			ParkSwing swing = GameObject.Instantiate(
				park.resourcesManager.Swing,
				park.transform
			).GetComponent<ParkSwing>();
			swing.park = park;
			swing.transform.position = pme.transform.position;
			pme.info.hasActivity = ParkMapElement.Activity.Swing;
			park.navMeshBaker.BuildMap();
			return swing;
		}

		public void BuySwing(ParkMapElement pme, Action done) {
			BuyActivityAnimation(
				pme,
				done,
				DataManager.GetConfig().swing,
				AddSwing
			);
		}
		
		/*
		 * hasActivity
		 * */
		public ParkActivity AddTurnstile(ParkMapElement pme) {
			ParkTurnstile turnstile = GameObject.Instantiate(
				park.resourcesManager.TurnStile,
				park.transform
			).GetComponent<ParkTurnstile>();
			turnstile.park = park;
			turnstile.transform.position = pme.transform.position;
			pme.info.hasActivity = ParkMapElement.Activity.Turnstile;
			park.navMeshBaker.BuildMap();
			return turnstile;
		}

		public void BuyTurnstile(ParkMapElement pme, Action done) {
			BuyActivityAnimation(
				pme,
				done,
				DataManager.GetConfig().turnstile,
				AddTurnstile
			);
		}
		
		/*
		 * hasActivity
		 * */
		public ParkActivity AddBadcule(ParkMapElement pme) {
			ParkBadcule badcule = GameObject.Instantiate(
				park.resourcesManager.Badcule,
				park.transform
			).GetComponent<ParkBadcule>();
			badcule.park = park;
			badcule.transform.position = pme.transform.position;
			pme.info.hasActivity = ParkMapElement.Activity.Badcule;
			park.navMeshBaker.BuildMap();
			return badcule;
		}

		public void BuyBadcule(ParkMapElement pme, Action done) {
			BuyActivityAnimation(
				pme,
				done,
				DataManager.GetConfig().badcule,
				AddBadcule
			);
		}
		
		/*
		 * hasActivity
		 * */
		public ParkActivity AddBench(ParkMapElement pme) {
			ParkBench bench = GameObject.Instantiate(
				park.resourcesManager.Bench,
				park.transform
			).GetComponent<ParkBench>();
			bench.park = park;
			bench.transform.position = pme.transform.position;
			pme.info.hasActivity = ParkMapElement.Activity.Bench;
			park.navMeshBaker.BuildMap();
			return bench;
		}

		public void BuyBench(ParkMapElement pme, Action done) {
			BuyActivityAnimation(
				pme,
				done,
				DataManager.GetConfig().bench,
				AddBench
			);
		}
		
		/*
		 * hasActivity
		 * */
		public ParkActivity AddSandbox(ParkMapElement pme) {
			ParkSandbox sandbox = GameObject.Instantiate(
				park.resourcesManager.Sandbox,
				park.transform
			).GetComponent<ParkSandbox>();
			sandbox.park = park;
			sandbox.transform.position = pme.transform.position;
			pme.info.hasActivity = ParkMapElement.Activity.Sandbox;
			park.navMeshBaker.BuildMap();
			return sandbox;
		}

		public void BuySandbox(ParkMapElement pme, Action done) {
			BuyActivityAnimation(
				pme,
				done,
				DataManager.GetConfig().sandbox,
				AddSandbox
			);
		}

		/// <summary>
		/// done is called only when the purchase is confirmed, and it runs right after the tween
		/// starts rather than when the tween ends. pa.info is set to the same ParkMapElementJson
		/// object the cell holds, so changes made through either one are shared.
		/// </summary>
		public void BuyActivityAnimation(ParkMapElement pme, Action done, ActivityJson aj, Func<ParkMapElement, ParkActivity> func) {
			BuyActivity(
				pme,
				aj,
				() => {
					ParkActivity pa = func(pme);
					pa.info = pme.info;
					// Scaling from zero to one over 0.5 s gives the pop-in, followed by a 0.25 s
					// scale shake.
					pa.transform.localScale = Vector3.zero;
					pa.transform
						.DOScale(Vector3.one, .5f)
						.OnComplete(() => {
							pa.transform.DOShakeScale(.25f, .5f, 10, 90, true);
						});
					
					done();
				}
			);
		}

	}
}
