/*
 * Manages the park scene built from saved ParkJson data. Start loads infos and saves every second,
 * and SavePark writes back the info of each active map element. InitElements instantiates the
 * saved elements, registers them with the nav-mesh baker, recreates nbCharacters characters at
 * spread-out positions and schedules a nav-mesh build. Lookups query child components, and the
 * activity helpers return the nearest non-full activity of a type to a position. The water is
 * tinted while the component is enabled and restored on disable.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SytaVex {

    public class Park : MonoBehaviour
    {
        public GameObject sceneGame;
        public GameObject scenePark;
		public ResourcesManager resourcesManager;
		public ParkCam cam;
		public ParkCharacterController characterController;
		public ParkMenu parkMenu;
		public DynamicNavMeshBaker navMeshBaker;
		public ParkJson infos;
		public ParkItemManager parkItemManager;
		public MeshRenderer water;
		
		/// <summary>
		/// GetDestination also goes through CharacterSpawnPosition, so wander targets lie on the
		/// same ring as spawn points.
		/// </summary>
		private static float RADIUS_SPAWN = 3.5f;

		private Color oldWaterColor;

		#region UNITY METHODS
        void Start()
        {
			infos = DataManager.GetPark();

			InvokeRepeating("SavePark",1,1);
        }

		void OnEnable()
		{
			// The current color is kept before tinting so that OnDisable can restore it.
			oldWaterColor = water.material.color; 
			
			 water.material.color = Utils.StringToColor("#0ED5EF");
		}

		void OnDisable()
		{
			 water.material.color = oldWaterColor;
		}
		#endregion

		#region SPAWN FUNCTIONS
		public ParkMapElement GetClosestMapElement () 
		{
			// Projects the screen center at a depth of the camera height divided by cos 45° (a
			// height of 10 gives about 14.14), then zeroes y so distances are compared on the
			// ground plane.
			Vector3 cameraCenter = cam.cam.ScreenToWorldPoint(new Vector3(Screen.width / 2f, Screen.height / 2f, cam.cam.transform.position.y / Mathf.Cos(45*Mathf.Deg2Rad)));
			cameraCenter.y = 0;
			
			float closestDistance = float.PositiveInfinity;
			ParkMapElement closestMapElement = null;

			foreach(ParkMapElement me in GetParkMapElements())
			{
				float distance = Vector3.Distance(me.transform.position, cameraCenter);

				// Strict < keeps the first of equally distant elements; with no elements the
				// method returns null.
				if(distance < closestDistance) 
				{
					closestDistance = distance;
					closestMapElement = me;
				}
			}
			
			return closestMapElement;
		}

		public Vector3 CharacterSpawnPosition (ParkMapElement pme) 
		{
			Vector3 spawnPos = Vector3.zero;
			// Picks a point on a circle of RADIUS_SPAWN (3.5) around the element, at a random
			// whole-degree angle.
			float dir = Random.Range(0,360);

			spawnPos.x = pme.transform.position.x + Mathf.Sin(Mathf.Deg2Rad * dir) * RADIUS_SPAWN;
			spawnPos.z = pme.transform.position.z + Mathf.Cos(Mathf.Deg2Rad * dir) * RADIUS_SPAWN;

			return spawnPos;
		}

		public void AddCharacter () 
		{
			var closestMapElement  = GetClosestMapElement();
			// The count lives in infos, so SavePark persists it and InitElements recreates that
			// many characters.
			infos.nbCharacters++;

			CreateCharacter().transform.position = CharacterSpawnPosition(closestMapElement);
		}

		#endregion

		#region SAVE LOAD FUNCTIONS

		private void SavePark()
		{
			var maps = GetParkMapElements();

			// With no elements present, the method returns before infos.map is replaced, so the
			// stored map is left as it was.
			if(maps.Length==0)
			{
				return;
			}

			var list = new List<ParkMapElementJson>();

			foreach(var map in maps)
			{
				// Inactive elements are left out of the saved map.
				if(map.IsActive())
					list.Add(map.info);
			}

			infos.map = list.ToArray();

			DataManager.SetPark(infos);
		}
		#endregion


		#region ADD FUNCTIONS

		private Vector3 GetPosition () 
		{
			// Draws random destinations until one is at least CHARACTERS_MINIMUM_DISTANCE from
			// every existing character; after 100 draws it returns the last one anyway.
			int tries = 0;
			bool isFree = true;

			Vector3 pos;
			do 
			{
				isFree = true;
				pos = GetDestination();
				tries++;

				foreach(var character in GetParkCharacters()) 
				{
					if(Vector3.Distance(pos, character.transform.position) < ParkCharacter.CHARACTERS_MINIMUM_DISTANCE) 
						isFree = false;
				}
			} 
			while(!isFree && tries < 100);

			return pos;
		}

		private ParkCharacter CreateCharacter () 
		{
			// Characters are parented to the park, which is how GetParkCharacters and
			// DestroyElements find them.
			var character = Instantiate(resourcesManager.ParkCharacter,transform).GetComponent<ParkCharacter>();
			character.park = this;
			character.num = Characters.GetRandomUnlockCharactersIndex();

			return character;
		}

		
		public void InitElements () 
		{
			foreach(var info in infos.map)
			{
				// Each saved entry is instantiated and handed to the baker before any build is
				// scheduled.
				navMeshBaker.AddMapElement(ParkMapElement.InstantiateParkMapElement(info,this));
			}

			foreach(var element in GetParkMapElements())
			{
				element.Init();
				// Saved elements are made active, without the grow animation.
				element.Active(false);
			}

			// Characters are placed only after the elements are activated, because GetPosition
			// picks destinations among active elements.
			for(int i = 0;i<infos.nbCharacters;i++)
			{
				var character = CreateCharacter();
				character.transform.position = GetPosition();
				character.name = "Character"+(i+1);


				// The first character created becomes the controller's focus.
				if(i==0)
					characterController.SetFocus(character);
			}
			
			Utils.DelayCallback(0f,this,navMeshBaker.BuildMap);
		}

		public void DestroyElements () 
		{
			// Destroys every child, elements and characters alike, then empties the baker's list
			// and rebuilds the nav mesh.
			foreach(Transform child in transform)
			{
				Destroy(child.gameObject);
			}

			 navMeshBaker.mapElements.Clear();
			 navMeshBaker.BuildMap();
		}

		public void MapElementsRefresh () 
		{
			foreach(ParkMapElement me in GetParkMapElements())
			{
				me.Refresh();
			}
		}
		
		#endregion

		#region GET FUNCTIONS

		public Vector3 GetDestination () 
		{
			var activeMapElements = GetActiveParkMapElements();
			// Picks a random active element, then a random point on the ring around it.
			return CharacterSpawnPosition(activeMapElements[Random.Range(0,activeMapElements.Length)]);
		}

		public ParkCharacter[] GetParkCharacters () 
		{ 
			return GetComponentsInChildren<ParkCharacter>(); 
		}

		public ParkToboggan[] GetParkToboggans () 
		{ 
			return GetComponentsInChildren<ParkToboggan>(); 
		}

		public ParkSwing[] GetParkSwings () 
		{ 
			return GetComponentsInChildren<ParkSwing>(); 
		}

		public ParkTree[] GetParkTrees () 
		{ 
			return GetComponentsInChildren<ParkTree>(); 
		}

		public ParkSandbox[] GetParkSandboxes () 
		{ 
			return GetComponentsInChildren<ParkSandbox>(); 
		}

		public ParkBadcule[] GetParkBadcules () 
		{ 
			return GetComponentsInChildren<ParkBadcule>(); 
		}

		public ParkTurnstile[] GetParkTurnstiles () 
		{ 
			return GetComponentsInChildren<ParkTurnstile>(); 
		}

		public ParkBench[] GetParkBench () 
		{ 
			return GetComponentsInChildren<ParkBench>(); 
		}

		

		/// <summary>
		/// Without includeInactive, GetComponentsInChildren skips components on inactive
		/// GameObjects.
		/// </summary>
		public ParkMapElement[] GetParkMapElements () 
		{ 
			return GetComponentsInChildren<ParkMapElement>(); 
		}

		public ParkMapElement[] GetActiveParkMapElements () 
		{ 
			List<ParkMapElement> mapElements = new List<ParkMapElement>(GetParkMapElements());

			int i = 0;
			// Removal shifts the next item into slot i, so i advances only when nothing was
			// removed.
			while(i<mapElements.Count)
			{
				if(!mapElements[i].IsActive())
				{
					mapElements.Remove(mapElements[i]);
				}
				else
				{
					i++;
				}
			}

			return mapElements.ToArray(); 
		}

		public ParkMapElement[] GetInactiveParkMapElements () 
		{ 
			List<ParkMapElement> mapElements = new List<ParkMapElement>(GetParkMapElements());
			
			int i = 0;
			// Same in-place filter as above, with the condition reversed, so only inactive
			// elements remain.
			while(i<mapElements.Count)
			{
				if(mapElements[i].IsActive())
				{
					mapElements.Remove(mapElements[i]);
				}
				else
				{
					i++;
				}
			}
			
			return mapElements.ToArray();
		}
		#endregion


		#region ACTIVITIES
		/// <summary>
		/// Keeps the nearest activity that is not full and returns null when the array is empty or
		/// every activity is full.
		/// </summary>
		public ParkActivity GetClosestParkActivityNotFull (ParkActivity[] activities,Vector3 pos) 
        {
            ParkActivity closestParkActivity = null;
            float closestDistance = float.MaxValue;
            foreach(ParkActivity ta in activities) 
            {
                float distance = Vector3.Distance(ta.transform.position, pos);
                if(distance < closestDistance && !ta.IsFull()) 
                {
                    closestParkActivity = ta;
                    closestDistance = distance;
                }
            }

            return closestParkActivity;
        }

		public ParkToboggan GetClosestParkTobogganNotFull (Vector3 pos)
		{
			var parkActivities = GetParkToboggans();
			// The ?. passes a null result through instead of calling GetComponent on it.
			return GetClosestParkActivityNotFull(parkActivities,pos)?.GetComponent<ParkToboggan>();
		}

		public ParkTree GetClosestParkTreeNotFull (Vector3 pos)
		{
			var parkActivities = GetParkTrees();
			return GetClosestParkActivityNotFull(parkActivities,pos)?.GetComponent<ParkTree>();
		}

		public ParkSwing GetClosestParkSwingNotFull (Vector3 pos)
		{
			var parkActivities = GetParkSwings();
			return GetClosestParkActivityNotFull(parkActivities,pos)?.GetComponent<ParkSwing>();
		}

		public ParkSandbox GetClosestParkSandboxNotFull (Vector3 pos)
		{
			var parkActivities = GetParkSandboxes();
			return GetClosestParkActivityNotFull(parkActivities,pos)?.GetComponent<ParkSandbox>();
		}

		public ParkBadcule GetClosestParkBadculeNotFull (Vector3 pos)
		{
			var parkActivities = GetParkBadcules();
			return GetClosestParkActivityNotFull(parkActivities,pos)?.GetComponent<ParkBadcule>();
		}

		public ParkTurnstile GetClosestParkTurnstileNotFull (Vector3 pos)
		{
			var parkActivities = GetParkTurnstiles();
			return GetClosestParkActivityNotFull(parkActivities,pos)?.GetComponent<ParkTurnstile>();
		}

		public ParkBench GetClosestParkBenchNotFull (Vector3 pos)
		{
			var parkActivities = GetParkBench();
			return GetClosestParkActivityNotFull(parkActivities,pos)?.GetComponent<ParkBench>();
		}

       #endregion
    }
    
    
}
