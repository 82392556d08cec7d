/*
 * One grid cell of the park map, either active (its element shown) or inactive (a spot that can be
 * bought at the edge). Cells are created blank from coordinates, or from saved data, which also
 * re-adds their activity through ParkItemManager. On an active cell, Refresh fences each side that
 * has no active neighbour and spawns an inactive cell there if none exists. Buying a cell
 * therefore widens the ring of purchasable spots around it. Buy checks diamonds and a level-based
 * cap before Active switches a cell on.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;

namespace SytaVex {

	public class ParkMapElement : MonoBehaviour {

		/// <summary>
		/// None marks an empty cell. hasActivity stores these values in the serialized cell data,
		/// so renumbering them changes how saved cells load.
		/// </summary>
		public enum Activity {
			None = -1,
			Toboggan = 0,
			Tree,
			Swing,
			Turnstile,
			Badcule,
			Bench,
			Sandbox
		}

		public static float SIZE = 10;

		public GameObject element;

		public GameObject unlock;

		public GameObject enclosureRight;

		public GameObject enclosureBottom;

		public GameObject enclosureLeft;

		public GameObject enclosureTop;

		public GameObject buttonsAddActivities;

		public NavMeshSurface navMeshSurface;

		public Park park { get; set; }

		public ParkMapElementJson info { get; set; }

		/** MonoBehaviour functions **/

		void Awake() {
			element.SetActive(false);
			unlock.SetActive(false);
			buttonsAddActivities.SetActive(false);
		}

		private void Start() {
			Init();
			Refresh();
		}

		/** Instantiate functions **/

		public void Init() {
			// Grid coordinates are scaled by SIZE: x 2, z -1 gives world position (20, 0, -10).
			transform.position = new Vector3(info.x * SIZE, 0, info.z * SIZE);
		}

		public static ParkMapElement InstantiateParkMapElement(int x, int z, Park park) {
			ParkMapElement ret = GameObject.Instantiate(
				park.resourcesManager.ParkMapElement,
				park.transform
			).GetComponent<ParkMapElement>();
			// This overload leaves placement to Init in Start. The saved-data overload calls Init
			// at once, because the Add methods place the activity at the cell's transform
			// position.
			ret.info = new ParkMapElementJson();
			ret.park = park;
			ret.info.x = x;
			ret.info.z = z;
			ret.info.hasActivity = Activity.None;

			return ret;
		}

		public static ParkMapElement InstantiateParkMapElement(ParkMapElementJson parkMapElementJson, Park park) {
			ParkMapElement ret = GameObject.Instantiate(
				park.resourcesManager.ParkMapElement,
				park.transform
			).GetComponent<ParkMapElement>();
			ret.info = parkMapElementJson;
			ret.park = park;
			ret.Init();

			ParkActivity parkActivity = null;
			if(parkMapElementJson.hasActivity == Activity.Toboggan) {
				parkActivity = park.parkItemManager.AddToboggan(ret);
			}
			if(parkMapElementJson.hasActivity == Activity.Tree) {
				parkActivity = park.parkItemManager.AddTree(ret);
			}
			if(parkMapElementJson.hasActivity == Activity.Swing) {
				parkActivity = park.parkItemManager.AddSwing(ret);
			}
			if(parkMapElementJson.hasActivity == Activity.Turnstile) {
				parkActivity = park.parkItemManager.AddTurnstile(ret);
			}
			if(parkMapElementJson.hasActivity == Activity.Badcule) {
				parkActivity = park.parkItemManager.AddBadcule(ret);
			}
			if(parkMapElementJson.hasActivity == Activity.Bench) {
				parkActivity = park.parkItemManager.AddBench(ret);
			}
			if(parkMapElementJson.hasActivity == Activity.Sandbox) {
				parkActivity = park.parkItemManager.AddSandbox(ret);
			}
			// hasActivity None leaves parkActivity null, so no saved rotation is applied.
			if(parkActivity != null) {
				parkActivity.info = parkMapElementJson;
				parkActivity.Rotate(parkMapElementJson.rotationActivity);
			}

			return ret;
		}

		/** ParkMapElement functions **/

		private bool PosExist(int x, int z, bool isActive) {
			foreach(ParkMapElement pme in park.GetParkMapElements()) {
				if(pme.IsActive() == isActive && pme.info.x == x && pme.info.z == z) {
					return true;
				}
			}
			return false;
		}

		public void Refresh() {
			// Only active cells grow the map; inactive placeholders never spawn further cells.
			if(element.activeSelf) {
				CheckActiveNeighbor(enclosureRight, info.x + 1, info.z);
				CheckActiveNeighbor(enclosureLeft, info.x - 1, info.z);
				CheckActiveNeighbor(enclosureTop, info.x, info.z + 1);
				CheckActiveNeighbor(enclosureBottom, info.x, info.z - 1);
			}
			// Need to because the spot change locked or unlocked (Add a button to add activities if not)
			if(park.parkItemManager.editModeOn) {
				EditModeOn();
			} else {
				EditModeOff();
			}
		}

		private void CheckActiveNeighbor(GameObject enclosure, int x, int z) {
			// A side is fenced when no active cell is next to it. A placeholder is spawned only if
			// no inactive cell already sits at that position.
			enclosure.SetActive(!PosExist(x, z, true));

			// If there enclosure on the side if not ParkMapElement exist for this position, we create one
			if(enclosure.activeSelf && !PosExist(x, z, false)) {
				InstantiateParkMapElement(x, z, park);
			}
		}

		public void Active(bool playAnime = false) {
			element.SetActive(true);
			EditModeOff();
			// The element is shown before the park-wide refresh, so cells refreshed then see this
			// one as active.
			park.MapElementsRefresh();
			if(playAnime) {
				transform.localScale = Vector3.zero;
				transform
					.DOScale(Vector3.one, 0.5f)
					.OnComplete(() => {
						transform.DOShakeScale(.25f, .5f, 10, 90, true)
							.OnComplete(() => {
								// The nav mesh is rebuilt only after the grow-and-shake tween
								// ends, so it is baked with the cell at full scale.
								park.navMeshBaker.BuildMap();
							});
					});
			} else {
				park.navMeshBaker.BuildMap();
			}
		}

		public void EditModeOn() {
			// Both button sets are reset first, so a cell that became active or gained an activity
			// keeps no stale button.
			EditModeOff();
			if(!IsActive()) {
				unlock.SetActive(true);
			} else {
				if(info.hasActivity == Activity.None) {
					buttonsAddActivities.SetActive(true);
				}
			}
		}

		public void EditModeOff() {
			unlock.SetActive(false);
			buttonsAddActivities.SetActive(false);
		}

		public bool IsActive() {
			return element.activeSelf;
		}

		public void Buy() {
			int price = DataManager.GetConfig().map_element_price;
            int levelMultiplier = DataManager.GetConfig().map_element_nb_levels_can_buy;

            // Integer division caps active cells by level. With map_element_nb_levels_can_buy 5,
            // level 12 allows 12 / 5 + 1 = 3 active cells, and a fourth needs level 15.
            bool canBuyMorePlatforms = park.GetActiveParkMapElements().Length < DataManager.GetLevel() / levelMultiplier + 1;

			if (DataManager.GetDiamonds() >= price && canBuyMorePlatforms) {
				PopUp.DisplayPopUpConfirm(park.resourcesManager,
					"Increase map",
					"Increase it for "+price+" diamonds.",
					() => {
						DataManager.AddDiamonds(-price);
						Active(true);
					}, null, "No", "Yes", 60);
			} else if (!canBuyMorePlatforms) {
                // The level shown is the active count times the multiplier: 3 active cells with
                // multiplier 5 reports level 15.
                PopUp.DisplayPopUpAlert(park.resourcesManager,
                    "Increase map",
                    "Your level is to low." +
                    "\nYou need to reach level "
                    + (park.GetActiveParkMapElements().Length * levelMultiplier), null, "Ok", 60);
            }
			else {
				PopUp.DisplayPopUpAlert(park.resourcesManager,
					"Increase map",
					"You don't have enough diamonds.\n"
					+ "Price: " + price + " diamonds.",
					null, "Ok", 60);
			}
		}
	}
}
