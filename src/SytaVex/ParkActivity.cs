/*
 * Base for park activities that characters register for, queue at and then perform. AddCharacter
 * registers a character while below nbMaxCharactersRegister and sends it toward the activity. Each
 * Update starts waiting characters via DoActivity when CanStartActivity allows, or walks them to,
 * or turns them in, their queue spot. RemoveCharacter unregisters a character and moves the queue
 * up. Update also shows or hides this activity's edit menu from the park's edit mode, and Rotate
 * saves the new angle into info and rebuilds the nav mesh.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SytaVex {
public abstract class ParkActivity : MonoBehaviour
{

    /// <summary>
    /// Counts characters doing the activity as well as those waiting, because IsFull compares the
    /// whole registered list against it.
    /// </summary>
    protected int nbMaxCharactersRegister;
    /// <summary>
    /// Cap on doingActivityCharacters that CanStartActivity checks.
    /// </summary>
    protected int nbMaxCharactersDoingActivity;
    /// <summary>
    /// Without a queue point, characters within this distance of the activity may start, and they
    /// are sent to 80% of it.
    /// </summary>
    protected float activityJoiningDistance;
    /// <summary>
    /// Optional child named WaitingQueueStartPoint, found in Awake; while it is null, every queue
    /// step is skipped.
    /// </summary>
    protected Transform waitingQueueStartPoint;

    /// <summary>
    /// Order in this list is queue order, because GetPositionWaiting uses each character's index in
    /// it.
    /// </summary>
    protected List<ParkCharacter> registerCharacters = new List<ParkCharacter>();
    protected List<ParkCharacter> doingActivityCharacters = new List<ParkCharacter>();

    protected bool editMode;
    protected ActivityEditMenu activityEditMenu;

    /// <summary>
    /// Distance under which a character counts as standing on its target spot.
    /// </summary>
    private static float VALIDATION_DISTANCE = 0.1f;

    protected ParkCharacter.State activityState;

    protected Transform oldParent;

	public Slot[] usedSlots;

    /// <summary>
    /// Must be set before Start and Update, which read resourcesManager, parkItemManager and
    /// navMeshBaker from it.
    /// </summary>
    public Park park {get;set;}

    public ParkMapElementJson info {get;set;}

	#region UNITY METHODS
    protected virtual void Awake () {
		var goWaitingQueueStartPoint = Utils.GetChildGameObjectByName(this.gameObject,"WaitingQueueStartPoint");

		if(goWaitingQueueStartPoint == null)
		{
			return;
		}
		
		waitingQueueStartPoint = goWaitingQueueStartPoint.transform;
    }

    protected virtual void Start () 
    {
		// Each activity gets its own edit menu, created as its child.
		activityEditMenu = Instantiate(
			park.resourcesManager.ActivityEditMenu, 
			transform
		).GetComponent<ActivityEditMenu>();

		activityEditMenu.SetParkActivity(this);
    }

    protected virtual void Update () {
       
		// This runs every frame, so the menu's Display or Hide is called every frame.
		if(park.parkItemManager.editModeOn) 
		{
			EditModeOn();
		}
		else
        {
			EditModeOff();
		}

        foreach(ParkCharacter pc in registerCharacters) 
        {
            if(!doingActivityCharacters.Contains(pc))
            {
                if(CanStartActivity(pc))
                {
                    DoActivity(pc);
                }
                else
                {
                    // Near its queue spot a character turns toward the activity by at most
                    // DEGREE_SPEED per frame; otherwise it is sent to the spot again, which moves
                    // as the queue advances.
                    if(waitingQueueStartPoint !=null && Vector3.Distance(pc.transform.position, GetPositionWaiting(pc)) < VALIDATION_DISTANCE) 
                    {
                        Quaternion rotation = Quaternion.LookRotation(transform.position - pc.transform.position,Vector3.up);
                        pc.transform.localRotation = Quaternion.RotateTowards(pc.transform.localRotation, rotation, ParkCharacter.DEGREE_SPEED);
                    }
                    else if(waitingQueueStartPoint !=null)
                    {
                        pc.SetDestination(GetPositionWaiting(pc));
                    }
                }
            }
        }
    }

    #endregion
    
    #region ACTIVITY CALLS
    public abstract ParkCharacter.State  GetParkActivity ();

	protected virtual bool CanStartActivity (ParkCharacter pc) 
	{
		if(doingActivityCharacters.Count < nbMaxCharactersDoingActivity) 
		{
			// With a queue, only the character at the queue start can begin, because its index
			// equals the number doing (index 1 with 1 doing gives offset 0); without a queue, any
			// character within activityJoiningDistance can.
			if(waitingQueueStartPoint !=null) 
			{
				return Vector3.Distance(waitingQueueStartPoint.position, pc.transform.position) < VALIDATION_DISTANCE;
			}
			else if(Vector3.Distance(transform.position, pc.transform.position) < activityJoiningDistance)
			{
				return true;
			}
		}
		
		return false;
	}

	protected virtual Vector3 GetCharacterDestination (ParkCharacter pc) 
	{
		if(waitingQueueStartPoint !=null) 
		{
			return GetPositionWaiting(pc);
		}
		else 
		{
			// Aims at 80% of activityJoiningDistance along the line from the activity toward the
			// character, so the character stops inside the join radius; a distance of 2 gives a
			// point 1.6 away.
			return transform.position + ((pc.transform.position - transform.position).normalized * activityJoiningDistance*0.8f);
		}
	}

	protected virtual void DoActivity (ParkCharacter pc) 
	{
		// Adding to this list lowers every waiting character's offset in GetPositionWaiting by one
		// place.
		doingActivityCharacters.Add(pc);
		pc.characterAnimation.StopAll();
        pc.HideDialogue();
    }
    #endregion

    #region CHARACTER CALLS

    public virtual bool AddCharacter (ParkCharacter character) 
	{
		// When full, the method returns false without registering the character or moving it.
		if(IsFull())
			return false;

		registerCharacters.Add(character);
		character.SetDestination(GetCharacterDestination(character));
        SoundManager.PlayEffect(SoundManager.e_Effects.Go,transform);
		
		return true;
	}

	public virtual void RemoveCharacter (ParkCharacter character) 
    {
        registerCharacters.Remove(character);
        // Clears the character's link to this activity.
        character.onGoingActivity = null;

        // Removal shortens the list, so the remaining waiters get smaller indexes and are sent to
        // nearer spots.
        if(waitingQueueStartPoint !=null) 
        {
            foreach(ParkCharacter pc in registerCharacters) 
            {
                if(!doingActivityCharacters.Contains(pc))
                    pc.SetDestination(GetPositionWaiting(pc));
            }
        }
    }

    public virtual bool IsFull () 
    {
        return registerCharacters.Count >= nbMaxCharactersRegister;
    }

    public virtual Vector3 GetPositionWaiting (ParkCharacter character) 
    {
        if(waitingQueueStartPoint !=null) 
        {
            // Offset is (index − number doing) × 1.5 units behind the queue start, on the line
            // from the activity through it; index 3 with 1 doing gives 3 units back.
            float pos = (registerCharacters.IndexOf(character) - doingActivityCharacters.Count) * 1.5f;
            Vector3 dir = transform.position - waitingQueueStartPoint.position;
            dir.Normalize();
            
            return waitingQueueStartPoint.position - (dir * pos);
        }
        
        // Without a queue point, this returns the world origin.
        return Vector3.zero;
    }

    public virtual bool CanCancelCharacter (ParkCharacter pc) 
    {
        // A character can be cancelled only while it is still waiting.
        return !doingActivityCharacters.Contains(pc);
    }

    public virtual int GetNbRegisterPlayer () 
    { 
        return registerCharacters.Count; 
    }
    #endregion

    public virtual void Rotate (float angle) 
    {
        transform.localEulerAngles += new Vector3(0,angle,0);
        // The angle is read back from localEulerAngles, which keeps it in the 0–360 range, and the
        // nav mesh is then rebuilt for the new footprint.
        info.rotationActivity = transform.localEulerAngles.y;
        park.navMeshBaker.BuildMap();
    }

    #region EDIT MODE
    public virtual void EditModeOn () 
    {
        editMode = true;
        activityEditMenu.Display();
    }

    public virtual void EditModeOff () 
    {
        editMode = false;
        activityEditMenu.Hide();
    }
    #endregion

    [System.Serializable]
    public class Slot 
    {
        public Transform transform;
        public bool used;

    }

    protected Slot GetClosestAvailableSlot (Vector3 characterPosition) 
    {
        // Returns null when every slot is used or there are no slots.
        Slot closestSlot = null;
        float closestDistance = Mathf.Infinity;
            
        foreach(Slot slot in usedSlots) 
        {
            if(!slot.used) 
            {
                float distance = Vector3.Distance (characterPosition, slot.transform.position);
                
                if(distance < closestDistance) 
                {
                    closestDistance = distance;
                    closestSlot = slot;
                }
            }
        }
        
        return closestSlot;
    }
}

    
    
    
}
