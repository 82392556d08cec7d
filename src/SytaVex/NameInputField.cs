/*
 * Keeps the player's pseudo in step across the two name texts, DataManager and game.player. Start
 * loads the stored pseudo with a default, and every end of edit stores the new value through the
 * same four assignments. Two methods slide the field to one of two anchored positions.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SytaVex {

	public class NameInputField : MonoBehaviour 
	{
		public InputField inputField;
		public Text PlaceOlderPlayerName;
		public Text TextPlayerName;
		public Game game;

		void Awake () 
		{
			inputField.onEndEdit.AddListener(OnPseudoEdit);
		}

		void Start()
		{
			string value = DataManager.GetPseudo("玩家");
			PlaceOlderPlayerName.text = value;
			TextPlayerName.text = value;
			DataManager.SetPseudo(value);
			game.player.SetPseudo(value);
		}

		public void OnPseudoEdit (string value) 
		{
			// An empty entry is replaced by DataManager.GetPseudo, called with a random entry of
			// Utils.PSEUDOS as its argument.
			if(value=="") 
			{
				value = DataManager.GetPseudo(Utils.PSEUDOS[Random.Range(0,Utils.PSEUDOS.Length)]);
			}

			PlaceOlderPlayerName.text = value;
			TextPlayerName.text = value;
			DataManager.SetPseudo(value);
			game.player.SetPseudo(value);
		}

		public void InputFieldAds() 
		{
			// Moves the field to (-230, 280) over 0.5 s, while InputFieldNoAds moves it to (0,
			// 280).
			inputField.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-230,280),0.5f);
		}

		public void InputFieldNoAds()
		{
			inputField.GetComponent<RectTransform>().DOAnchorPos(Vector2.up*280,0.5f);
        }
	}
}
