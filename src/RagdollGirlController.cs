/*
 * Binds a girl ragdoll to a skeleton and voices its fall. Match walks a fixed bone hierarchy under
 * another GameObject and stores each bone Transform in the public fields. It then launches every
 * Rigidbody under this object with one shared velocity and schedules a grunt.
 * RagdollGirlSendMessage calls PlayGirlYell by name when a body part touches a Ground-Plane
 * collider. The _didYell flag limits that yell to one play per component instance.
 */
using UnityEngine;
using System.Collections;

public class RagdollGirlController : MonoBehaviour
{
    #region PUBLIC_PROPERTIES
	// Audio
	public AudioClip girlGrunt;
	public AudioClip girlYell;
	
	// Body Parts
	public GameObject hipsParent;
	
	public Transform hips;
	public Transform spine;
	public Transform spine1;
	public Transform spine2;
	public Transform chest;
	public Transform L_shoulder;	
	public Transform L_fore_arm;
	public Transform L_elbow;
	public Transform L_elbow2;	
	public Transform L_hand;
	public Transform L_mid_finger;
	public Transform L_thumb;
	public Transform R_shoulder;	
	public Transform R_fore_arm;
	public Transform R_elbow;
	public Transform R_elbow2;	
	public Transform R_hand;
	public Transform R_mid_finger;
	public Transform R_thumb;
	public Transform neck;
	public Transform head;
	
	public Transform leftUpLeg;
	public Transform leftLeg;
	public Transform leftFoot;
	public Transform leftFootIndex;
	
	public Transform rightUpLeg;
	public Transform rightLeg;
	public Transform rightFoot;
    public Transform rightFootIndex;
    #endregion
    #region PRIVATE_PROPERTIES
	/// <summary>
	/// Set after the yell clip first plays and never cleared here, so later ground contacts from
	/// any limb stay silent.
	/// </summary>
	bool _didYell = false;
    #endregion
    #region CONSTRUCTOR
    #endregion
    #region MONOBEHAVIOURS
	void Start () 
	{
    }
    #endregion
    #region API
	/// <summary>
	/// The bone lookups search the passed-in doll, not this object, so the fields point into the
	/// other hierarchy. Only references are stored; no position or rotation is copied. A missing
	/// bone path leaves its field null without an error.
	/// </summary>
	public void Match(GameObject doll, Vector3 velocity)
	{
		// Every later Find is relative to this group. If the group is absent, skel is null and the
		// first Find throws before any velocity is set.
		Transform skel = doll.transform.FindChild("woman_final:top_constraint_grp/woman_final:top_ctrl");

		// The arms, neck and head hang off spine1 -> spine2 -> chest, while spine sits beside
		// spine1 under hips.
		hips = skel.Find("woman_final:hips");
		spine = skel.Find("woman_final:hips/woman_final:spine");
		spine1 = skel.Find("woman_final:hips/woman_final:spine1");
		spine2 = skel.Find("woman_final:hips/woman_final:spine1/woman_final:spine2");
		chest = skel.Find("woman_final:hips/woman_final:spine1/woman_final:spine2/woman_final:chest");
		
		L_shoulder = skel.Find("woman_final:hips/woman_final:spine1/woman_final:spine2/woman_final:chest/woman_final:L_shoulder");
		L_fore_arm = skel.Find("woman_final:hips/woman_final:spine1/woman_final:spine2/woman_final:chest/woman_final:L_shoulder/woman_final:L_fore_arm");
		L_elbow = skel.Find("woman_final:hips/woman_final:spine1/woman_final:spine2/woman_final:chest/woman_final:L_shoulder/woman_final:L_fore_arm/woman_final:L_elbow");
		L_elbow2 = skel.Find("woman_final:hips/woman_final:spine1/woman_final:spine2/woman_final:chest/woman_final:L_shoulder/woman_final:L_fore_arm/woman_final:L_elbow/woman_final:L_elbow2");
		L_hand = skel.Find("woman_final:hips/woman_final:spine1/woman_final:spine2/woman_final:chest/woman_final:L_shoulder/woman_final:L_fore_arm/woman_final:L_elbow/woman_final:L_elbow2/woman_final:L_hand");
		L_mid_finger = skel.Find("woman_final:hips/woman_final:spine1/woman_final:spine2/woman_final:chest/woman_final:L_shoulder/woman_final:L_fore_arm/woman_final:L_elbow/woman_final:L_elbow2/woman_final:L_hand/woman_final:L_mid_finger");
		L_thumb = skel.Find("woman_final:hips/woman_final:spine1/woman_final:spine2/woman_final:chest/woman_final:L_shoulder/woman_final:L_fore_arm/woman_final:L_elbow/woman_final:L_elbow2/woman_final:L_hand/woman_final:L_mid_finger/woman_final:L_thumb");
		
		R_shoulder = skel.Find("woman_final:hips/woman_final:spine1/woman_final:spine2/woman_final:chest/woman_final:R_shoulder");
		R_fore_arm = skel.Find("woman_final:hips/woman_final:spine1/woman_final:spine2/woman_final:chest/woman_final:R_shoulder/woman_final:R_fore_arm");
		R_elbow = skel.Find("woman_final:hips/woman_final:spine1/woman_final:spine2/woman_final:chest/woman_final:R_shoulder/woman_final:R_fore_arm/woman_final:R_elbow");
		R_elbow2 = skel.Find("woman_final:hips/woman_final:spine1/woman_final:spine2/woman_final:chest/woman_final:R_shoulder/woman_final:R_fore_arm/woman_final:R_elbow/woman_final:R_elbow2");
		R_hand = skel.Find("woman_final:hips/woman_final:spine1/woman_final:spine2/woman_final:chest/woman_final:R_shoulder/woman_final:R_fore_arm/woman_final:R_elbow/woman_final:R_elbow2/woman_final:R_hand");
		R_mid_finger = skel.Find("woman_final:hips/woman_final:spine1/woman_final:spine2/woman_final:chest/woman_final:R_shoulder/woman_final:R_fore_arm/woman_final:R_elbow/woman_final:R_elbow2/woman_final:R_hand/woman_final:R_mid_finger");
		R_thumb = skel.Find("woman_final:hips/woman_final:spine1/woman_final:spine2/woman_final:chest/woman_final:R_shoulder/woman_final:R_fore_arm/woman_final:R_elbow/woman_final:R_elbow2/woman_final:R_hand/woman_final:R_mid_finger/woman_final:R_thumb");
		
		neck = skel.Find("woman_final:hips/woman_final:spine1/woman_final:spine2/woman_final:chest/woman_final:neck");
		head = skel.Find("woman_final:hips/woman_final:spine1/woman_final:spine2/woman_final:chest/woman_final:neck/woman_final:head");
		
		// The legs are reached through spine, not spine1. These paths must follow the rig's real
		// nesting exactly, or the fields come back null.
		leftUpLeg = skel.Find("woman_final:hips/woman_final:spine/woman_final:leftUpLeg");
		leftLeg = skel.Find("woman_final:hips/woman_final:spine/woman_final:leftUpLeg/woman_final:leftLeg");
		leftFoot = skel.Find("woman_final:hips/woman_final:spine/woman_final:leftUpLeg/woman_final:leftLeg/woman_final:leftFoot");
		// The final segment is leftFootIndex1, which differs from the field name.
		leftFootIndex = skel.Find("woman_final:hips/woman_final:spine/woman_final:leftUpLeg/woman_final:leftLeg/woman_final:leftFoot/woman_final:leftFootIndex1");
		
		rightUpLeg = skel.Find("woman_final:hips/woman_final:spine/woman_final:rightUpLeg");
		rightLeg = skel.Find("woman_final:hips/woman_final:spine/woman_final:rightUpLeg/woman_final:rightLeg");
		rightFoot = skel.Find("woman_final:hips/woman_final:spine/woman_final:rightUpLeg/woman_final:rightLeg/woman_final:rightFoot");
		rightFootIndex = skel.Find("woman_final:hips/woman_final:spine/woman_final:rightUpLeg/woman_final:rightLeg/woman_final:rightFoot/woman_final:rightFootIndex1");
		
		// Collects this object's Rigidbodies and all of its active descendants' Rigidbodies, not
		// the doll's.
		Rigidbody[] rigidBodies = base.gameObject.GetComponentsInChildren<Rigidbody>();
		
		// Every body gets the same velocity, so the ragdoll starts as one moving mass instead of
		// limbs pulling against each other.
		for(int i = 0; i < rigidBodies.Length; i++)
			rigidBodies[i].velocity = velocity;

		// The grunt is deferred by 0.2 seconds through a coroutine. If this GameObject is
		// deactivated or destroyed first, the coroutine is dropped and no grunt plays.
		StartCoroutine(DelayAndPlayGirlGrunt(0.2f));
    }
	
	/// <summary>
	/// Plays through the AudioSource on this GameObject, so one must be attached.
	/// </summary>
	void PlayGirlGrunt()
	{
		// A clip that is unassigned or destroyed converts to false, so nothing plays.
		if(girlGrunt)
			base.gameObject.audio.PlayOneShot(girlGrunt);
	}
	
	void PlayGirlYell()
	{
        // The yell needs both an assigned clip and no earlier yell. PlayOneShot lets it overlap a
        // grunt that is still sounding.
        if (girlYell && !_didYell)
        {
            base.gameObject.audio.PlayOneShot(girlYell);
            _didYell = true;
        }
    }
    #endregion
    #region PRIVATE_METHODS
    /// <summary>
    /// Yields for t seconds of scaled game time, then grunts once.
    /// </summary>
    IEnumerator DelayAndPlayGirlGrunt(float t)
    {
        yield return new WaitForSeconds(t);
        PlayGirlGrunt();
    }
    #endregion
}
