/*
 * Drives the game's phases through the status property. Each assignment of a new status runs that
 * phase's side effects, such as showing one menu after hiding the others, scheduling a return to
 * the menu or recording level and challenge progress, and only then stores the value. A standard
 * win advances the stored level and computes which park activities and map extension it unlocks; a
 * challenge win does the same from the challenge side. These pending unlocks, plus characters
 * whose diamond price was crossed since the snapshot in nbDiamonds, appear as popups the next time
 * the menu opens. Update ends a standard round once every opponent is dead, and SetRank derives
 * the player's place from the opponents still alive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace SytaVex {
    public class Game : MonoBehaviour
    {
        public enum Status
        {
            None,
            Menu,
            MenuCustom,
            MenuChallenges,
            WillChallenge,
            WillPlaying,
            Playing,
            WillDiamonds,
            Diamonds,
            Winning,
            Revive,
            Losing
        }

        public enum Mode
        {
            Standard,
            Challenge
        }

        public GameObject sceneGame;
        public GameObject scenePark;
        public Park park;
        public ResourcesManager resourcesManager;
        public Cam cam;
        public Player player;

        public Center center;

        public Menu menu;
        public MenuGame menuGame;
        public MenuChallenge menuChallenge;
        public MenuCustom menuCustom;
        public MenuChallenges menuChallenges;
        public MenuWin menuWin;
        public MenuRevive menuRevive;

        public Background background;
        public Diamonds diamonds;

        public GameObject water;

        public Canvas canvasBack;

        public BackGroundEffect backGroundEffect;

        public Mode mode { get; set; }

        private Status _status = Status.None;
        public Status status {
            get{
                return _status;
            }

            set{

                // Assigning the current status does nothing, so side effects never repeat. The
                // handlers below run before _status is updated, so they still see the previous
                // status.
                if(_status == value)
                    return;

                switch(value)
                {
                    case Status.Menu:
                        StatusMenu();
                    break;
                    case Status.MenuCustom:
                        HideAllMenus();
                        menuCustom.Display();
                    break;
                    case Status.MenuChallenges:
                        StatusChallenges();
                    break;
                    // Returns the round to its start without a full reset of the player or
                    // background, then shows the challenge screen.
                    case Status.WillChallenge:
                        Reset(false, false);
                        HideAllMenus();
                        menuChallenge.Display();
                    break;
                    case Status.WillPlaying:
                        
                        HideAllMenus();
                        menuGame.Display();

                        if(mode == Mode.Challenge)
                            menuChallenge.Display();

                        center.WillPlay();
                    break;
                    case Status.Playing:
                        GANewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start);
                    break;
                    // Snapshots the diamond total before the bonus phase, so CheckUnlockItem can
                    // later find character prices crossed by the diamonds gained afterwards.
                    case Status.WillDiamonds:
                        nbDiamonds = DataManager.GetDiamonds();
                    break;
                    case Status.Winning:
                        
                        GANewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete);
                        HideAllMenus();
                        menuWin.Display();
                        
                        // DisplayMenu is invoked by name, so renaming that method silently breaks
                        // this delayed return to the menu.
                        Invoke("DisplayMenu", 3);

                        // NextLevel runs before CompleteLevel, so unlocks are checked against the
                        // level just reached.
                        if(mode == Mode.Standard){
                            DataManager.NextLevel();
                            unlockableItem = CompleteLevel();
                        } else if(mode == Mode.Challenge)
                        {
                            // SetNumChallenge only raises the record, so replaying an older
                            // challenge leaves CompleteChallenge checking the unchanged highest
                            // number.
                            DataManager.SetNumChallenge(menuChallenge.numChallenge);
                            unlockableItem = CompleteChallenge();
                        }

                        center.EndGame();
                    break;
                    // Ranks the player immediately and shows the revive screen one second later.
                    case Status.Revive:
                        SetRank();
                        menuRevive.Invoke("Display", 1.0f);
                    break;
                    // If the config has revive off yet marked as configured, the game goes straight
                    // back to the menu and the early return keeps Losing from being stored.
                    case Status.Losing:
                        GANewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail);
                        if(DataManager.GetConfig().revive == false && DataManager.GetConfig().IsConfigRevive()){
                            DisplayMenu();
                            return;
                        }else{
                            // Shows the end screen with the rank, then returns to the mode's menu
                            // after 2 seconds.
                            SetRank();
                            HideAllMenus();
                            menuWin.Display();
                            Invoke("DisplayMenu", 2);
                        }
                    break;
                }

                _status = value;
            }
        }

        public int nbPopUp { get; set; }

        public int playerRanking { get; private set; }

        /// <summary>
        /// Diamond total at the last snapshot (start, WillDiamonds or Reset), compared with the
        /// current total to detect newly affordable characters.
        /// </summary>
        public int nbDiamonds { get; set; }

        /// <summary>
        /// Activities unlocked by the last win, or null when there are none;
        /// DisplayUnlockableParkElement shows them and clears the field.
        /// </summary>
        private ParkMapElement.Activity[] unlockableItem;
        /// <summary>
        /// Whether the last standard win unlocked a map extension; cleared together with
        /// unlockableItem.
        /// </summary>
        private bool unlockableMapExtension;
        private bool _showAds;

        void GANewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus status)
        {
            string level = "level-" + DataManager.GetLevel();
            if(mode == Mode.Challenge)
                level = "challenge-" + DataManager.GetNumChallenge();
        }

        /// <summary>
        /// The player and background get a full reset only when arriving from startup, a win or a
        /// loss; from other menus only the round state is reset. CheckUnlockItem must run before
        /// Reset, because Reset overwrites nbDiamonds with the current total and would hide any
        /// crossed price.
        /// </summary>
        void StatusMenu(){
            bool reset = _status == Status.None || _status == Status.Winning || _status == Status.Losing;

            mode = Mode.Standard;
            HideAllMenus();
            menu.Display();

            CheckUnlockItem();
            
            Reset(reset, reset);

            // _status still holds the previous status here, so the rating box appears only when
            // returning from a win.
            if(_status == Status.Winning)
                PaperPlaneTools.RateBox.Instance.Show();
        }

        void StatusChallenges(){
            HideAllMenus();
            menuChallenges.Display();
        }

        void Awake()
        {
        }

        /// <summary>
        /// Every menu is hidden before a status shows its own, so each switch starts from a blank
        /// UI.
        /// </summary>
        void HideAllMenus()
        {
            menu.Hide();
            menuGame.Hide();
            menuChallenge.Hide();
            menuCustom.Hide();
            menuChallenges.Hide();
            menuWin.Hide();
            menuRevive.Hide();
        }

        void InitAF()
        {
        }

        /// <summary>
        /// The park scene starts hidden, and setting Menu from None performs the first full reset.
        /// </summary>
        void Start()
        {
            nbDiamonds = DataManager.GetDiamonds();
            scenePark.SetActive(false);

            InitAF();

            status = Status.Menu;
        }

        void DisplayMenuStatus(){
            if(mode == Mode.Standard)
                status = Game.Status.Menu;
            else
                status = Game.Status.MenuChallenges;
        }

        /// <summary>
        /// Returns to the menu of the current mode, whatever the config's revive flag.
        /// </summary>
        void DisplayMenu(){
            DisplayMenuStatus();
        }

         /// <summary>
         /// Returns true when no opponent (any player not flagged isThePlayer) is alive, including
         /// when there are no opponents; on that path it also refreshes the rank.
         /// </summary>
         bool IsWinningMulti(){
            Player[] players = GetPlayer();
            foreach(Player p in players){

                if(p.isThePlayer)
                    continue;

                if(p.status != Player.Status.Dead)
                    return false;
            }

            SetRank();
            return true;
        }

        void Update()
        {         
            // Only standard rounds end this way. Checking during Revive as well lets the last
            // opponent's death end the round while the player waits to revive.
            if((status == Status.Playing || status == Status.Revive) && mode == Mode.Standard && IsWinningMulti()){
                status = Game.Status.WillDiamonds;
            }
        }

        /// <summary>
        /// Restores the round: it rereads the diamond snapshot, clears the popup count and rank,
        /// resets the centre, and turns the player 180° about y. The two flags choose whether the
        /// player and background get a full reset.
        /// </summary>
        public void Reset(bool player, bool background)
        {
            nbDiamonds = DataManager.GetDiamonds();
            nbPopUp = 0;
            playerRanking = 0;
            center.Reset();
            this.player.isThePlayer = true;
            this.player.transform.eulerAngles = Vector3.up * 180.0f;
            this.player.Reset(player);
            this.background.Reset(background);
            menuChallenge.Reset();
        }

        /// <summary>
        /// Lists locked characters whose diamond price lies above nbDiamonds and at or below the
        /// current total. For example, a snapshot of 90, a total of 120 and a price of 100 adds
        /// that character. An unchanged total returns an empty array.
        /// </summary>
        int[] GetNumCharactersNewUnlockable()
        {
            int diamondsTotal = DataManager.GetDiamonds();
            
            List<int> list = new List<int>();
            
            if(nbDiamonds != diamondsTotal){
                for(int i = 0; i < Characters.infos.Length; ++i){
                    if(!DataManager.IsUnlockNumCharacter(i) && nbDiamonds < Characters.infos[i].diamonds && diamondsTotal >= Characters.infos[i].diamonds){
                        list.Add(i);
                    }
                }
            }


            return list.ToArray();
        }

        /// <summary>
        /// Unlike the method above, lists every locked character the current total can pay for, no
        /// matter when the price was reached.
        /// </summary>
        public int[] GetNumCharactersUnlockable()
        {
            int diamondsTotal = DataManager.GetDiamonds();
            
            List<int> list = new List<int>();
            
            for(int i = 0; i < Characters.infos.Length; ++i){
                if(!DataManager.IsUnlockNumCharacter(i) && diamondsTotal >= Characters.infos[i].diamonds){
                    list.Add(i);
                }
            }


            return list.ToArray();
        }

        /// <summary>
        /// Shows the character popup first and defers the park unlocks to its later callback; with
        /// no new characters, the park popup opens straight away.
        /// </summary>
        void CheckUnlockItem(){
            int[] list = GetNumCharactersNewUnlockable();

            Debug.Log("Wololo cLength : " + list.Length + " unlackableItem Size : " + unlockableItem?.Length + "plateform : " + unlockableMapExtension);

            if(list.Length != 0){
                GameObject goPopupCharacter = Instantiate(resourcesManager.popUpCharacters);
                PopupCharacters popupCharacter = goPopupCharacter.GetComponent<PopupCharacters>();
                popupCharacter.game = this;
                popupCharacter.AddCharacters(list);
                popupCharacter.AddCallbackOnLater(DisplayUnlockableParkElement);
            } else {
                DisplayUnlockableParkElement();
            }
        }

        /// <summary>
        /// Does nothing when nothing is pending. Otherwise it shows one popup and clears the
        /// pending activities and extension, so they are shown only once.
        /// </summary>
        private void DisplayUnlockableParkElement() {
            if(unlockableItem == null && !unlockableMapExtension)
                return;

            GameObject goPopupUnlockableActivities = Instantiate(resourcesManager.popUpUnlockableItem);
            PopupUnlackableParkItem popupUnlockableActivities = goPopupUnlockableActivities.GetComponent<PopupUnlackableParkItem>();
            popupUnlockableActivities.game = this;
            popupUnlockableActivities.AddActivities(unlockableItem);
            popupUnlockableActivities.AddParkMapElement(unlockableMapExtension);

            unlockableItem = null;
            unlockableMapExtension = false;

        }

        /// <summary>
        /// Rank is 1 plus the number of opponents still alive among active players, so three
        /// opponents with one alive gives 2.
        /// </summary>
        public void SetRank()
        {
            Player[] players = GetPlayer();
            int rank = 1;
            foreach (Player p in players)
            {
                if (p.isThePlayer)
                    continue;

                if (p.status != Player.Status.Dead)
                    rank++;
            }
            playerRanking = rank;
        }

        /// <summary>
        /// Passing false leaves out inactive Player components.
        /// </summary>
        public Player[] GetPlayer()
        {
            return GetComponentsInChildren<Player>(false);
        }

        /// <summary>
        /// An activity unlocks on the challenge whose number equals its min_challenge, provided the
        /// level already meets its min_level. CompleteLevel covers the reverse order, so each
        /// activity unlocks when the later of its two thresholds is reached. For example, with tree
        /// at min_level 5 and min_challenge 2, finishing challenge 2 at level 3 adds nothing, and
        /// reaching level 5 later adds it.
        /// </summary>
        ParkMapElement.Activity[] CompleteChallenge()
        {
            
            List<ParkMapElement.Activity> list = new List<ParkMapElement.Activity>();
            int numChallenge = DataManager.GetNumChallenge();
            int level = DataManager.GetLevel();

            // Turnstile
            if(numChallenge == DataManager.GetConfig().turnstile.min_challenge && level >= DataManager.GetConfig().turnstile.min_level)
                list.Add(ParkMapElement.Activity.Turnstile);

            // Tree
            if(numChallenge == DataManager.GetConfig().tree.min_challenge && level >= DataManager.GetConfig().tree.min_level)
                list.Add(ParkMapElement.Activity.Tree);

            // Toboggan
            if(numChallenge == DataManager.GetConfig().toboggan.min_challenge && level >= DataManager.GetConfig().toboggan.min_level)
                list.Add(ParkMapElement.Activity.Toboggan);

            // Swing
            if(numChallenge == DataManager.GetConfig().swing.min_challenge && level >= DataManager.GetConfig().swing.min_level)
                list.Add(ParkMapElement.Activity.Swing);
            
            // Bench
            if(numChallenge == DataManager.GetConfig().bench.min_challenge && level >= DataManager.GetConfig().bench.min_level)
                list.Add(ParkMapElement.Activity.Bench);
            
            // Badcule
            if(numChallenge == DataManager.GetConfig().badcule.min_challenge && level >= DataManager.GetConfig().badcule.min_level)
                list.Add(ParkMapElement.Activity.Badcule);

            // Returns null rather than an empty array, which DisplayUnlockableParkElement treats
            // as nothing pending.
            if(list.Count != 0)
                return list.ToArray();

            return null;
        }

        /// <summary>
        /// Mirrors CompleteChallenge but tests for equality on the level. It also offers a map
        /// extension on every level that is a multiple of map_element_nb_levels_can_buy: with 5,
        /// that is levels 5, 10 and 15.
        /// </summary>
        ParkMapElement.Activity[] CompleteLevel(){
            
            List<ParkMapElement.Activity> list = new List<ParkMapElement.Activity>();
            int numChallenge = DataManager.GetNumChallenge();
            int level = DataManager.GetLevel();

            // Turnstile
            if(level == DataManager.GetConfig().turnstile.min_level && numChallenge >= DataManager.GetConfig().turnstile.min_challenge)
                list.Add(ParkMapElement.Activity.Turnstile);

            // Tree
            if(level == DataManager.GetConfig().tree.min_level && numChallenge >= DataManager.GetConfig().tree.min_challenge)
                list.Add(ParkMapElement.Activity.Tree);

            // Toboggan
            if(level == DataManager.GetConfig().toboggan.min_level && numChallenge >= DataManager.GetConfig().toboggan.min_challenge)
                list.Add(ParkMapElement.Activity.Toboggan);

            // Swing
            if(level == DataManager.GetConfig().swing.min_level && numChallenge >= DataManager.GetConfig().swing.min_challenge)
                list.Add(ParkMapElement.Activity.Swing);
            
            // Bench
            if(level == DataManager.GetConfig().bench.min_level && numChallenge >= DataManager.GetConfig().bench.min_challenge)
                list.Add(ParkMapElement.Activity.Bench);
            
            // Badcule
            if(level == DataManager.GetConfig().badcule.min_level && numChallenge >= DataManager.GetConfig().badcule.min_challenge)
                list.Add(ParkMapElement.Activity.Badcule);

            // Map extension
            unlockableMapExtension = DataManager.GetLevel() % DataManager.GetConfig().map_element_nb_levels_can_buy == 0;

            if(list.Count != 0)
                return list.ToArray();

            return null;
        }

        /// <summary>
        /// Switches the active scene to the park, then builds its elements.
        /// </summary>
        public void GoPark(){
            scenePark.SetActive(true);
            sceneGame.SetActive(false);

            park.InitElements();
        }
    }

}
