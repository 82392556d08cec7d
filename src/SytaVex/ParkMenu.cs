/*
 * Park screen controls for leaving the park, focus, zoom and buying characters. Zoom steps stay
 * within plus or minus ParkCam.ZOOM_LIMIT. The number of characters that can be bought depends on
 * the number of active map cells. UpdateIHM runs on a timer to refresh the character count and the
 * zoom button states.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SytaVex {

	public class ParkMenu : MonoBehaviour {

		public Park park;

		public Button bBack;

		public Button bFocus;

		public Button bZoomPlus;
		
		public Button bZoomMinus;

		public Button bCharacterAdd;

		public Text tNb;

		private void Awake() {
			// Read once in Awake and captured by the add-character handler, so later config
			// changes are not picked up.
			int nbPlayersByMapElement = DataManager.GetConfig().nb_players_by_map_element;

			bBack.onClick.AddListener(() => {
				park.scenePark.SetActive(false);
				park.sceneGame.SetActive(true);
				park.DestroyElements();
			});

			bFocus.onClick.AddListener(() => {
				SetFocus(true);
			});

			bZoomPlus.onClick.AddListener(() => {
				if(park.infos.zoom >= ParkCam.ZOOM_LIMIT)
					return;
				park.infos.zoom++;
			});
			
			bZoomMinus.onClick.AddListener(() => {
				if(park.infos.zoom <= -ParkCam.ZOOM_LIMIT)
					return;
				park.infos.zoom--;
			});

			bCharacterAdd.onClick.AddListener(() => {
				int price = DataManager.GetConfig().character_price;	
				// Capacity grows with the park: 2 players per cell and 3 active cells allow 6
				// characters, so a purchase is offered while fewer than 6 exist.
				int charactersLimitByActiveParkMapElement = nbPlayersByMapElement * park.GetActiveParkMapElements().Length;
				if (DataManager.GetDiamonds() >= price && charactersLimitByActiveParkMapElement >= park.infos.nbCharacters + 1)
				{
					PopUp.DisplayPopUpConfirm(park.resourcesManager,
						"Add Player",
						"Add a player for " + price + " diamonds.",
						() => {
							DataManager.AddDiamonds(-price);
							park.AddCharacter();//Add Character
						}, null, "No", "Yes", 60);
				}
				else if(charactersLimitByActiveParkMapElement <= park.infos.nbCharacters)
				{
					PopUp.DisplayPopUpAlert(park.resourcesManager,
					"Add Player",
					"You must increase the size of your park, before you can do character.",
					null, "Ok", 60);
				}
				else
				{
					PopUp.DisplayPopUpAlert(park.resourcesManager,
					"Add Player",
					"You don't have enough diamonds.\n"
					+ "Price: " + price + " diamonds.",
					null, "Ok", 60);
				}
			});
		}

		// Start is called before the first frame update
		void Start() {
			// UpdateIHM is invoked by name, so renaming the method silently stops these updates.
			InvokeRepeating("UpdateIHM", MenuGame.UPDATE_UI_TIME, MenuGame.UPDATE_UI_TIME);
		}

		private void UpdateIHM() {
			tNb.text = park.infos.nbCharacters+"";

			// Zoom button states update only while a character is focused.
			if(!park.characterController.characterFocus)
				return;

			bZoomMinus.interactable = park.infos.zoom > -ParkCam.ZOOM_LIMIT;
			bZoomPlus.interactable = park.infos.zoom < ParkCam.ZOOM_LIMIT;
		}

		/// <summary>
		/// Focus is stored in the focus button's interactable flag: focused means the button is
		/// disabled, which IsFocus reads back.
		/// </summary>
		public void SetFocus(bool value) {
			bFocus.interactable = !value;
		}

		public bool IsFocus() {
			return !bFocus.interactable;
		}
	}
}
