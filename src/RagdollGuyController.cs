/*
 * Binds a guy ragdoll to a skeleton and voices its fall. Match stores bone Transforms found along
 * fixed paths under another GameObject. It then gives every Rigidbody under this object one shared
 * velocity and grunts at once. RagdollGuySendMessage calls PlayRiderYell on ground contact and
 * PlayWaterSplash on entering water. Two flags keep the yell and the splash to at most one play
 * each per instance.
 */
using UnityEngine;

public class RagdollGuyController : MonoBehaviour
{
    #region PUBLIC_PROPERTIES
	// Audio
	public AudioClip guyGrunt;
	public AudioClip guyYell;
    public AudioClip waterSplash;
	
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
	/// Set after the first yell; it is not cleared here, so later ground hits stay silent.
	/// </summary>
	bool _didYell = false;
    /// <summary>
    /// Set after the first splash; it is independent of _didYell, so one fall can produce both
    /// sounds.
    /// </summary>
    bool _didSplash = false;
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
	/// Searches the doll argument for bones, not this object, and only stores references. A missing
	/// bone leaves its field null. A missing skeleton group makes skel null, and the next line
	/// throws.
	/// </summary>
	public void Match(GameObject doll, Vector3 velocity)
	{
		Transform skel = doll.transform.FindChild("man_final:top_constraint_grp/man_final:top_ctrl");

		// The arms and head come through spine1 -> spine2 -> chest. The legs come through spine, a
		// sibling of spine1 under hips.
		hips = skel.Find("man_final:hips");
		spine = skel.Find("man_final:hips/man_final:spine");
		spine1 = skel.Find("man_final:hips/man_final:spine1");
		spine2 = skel.Find("man_final:hips/man_final:spine1/man_final:spine2");
		chest = skel.Find("man_final:hips/man_final:spine1/man_final:spine2/man_final:chest");
		
		L_shoulder = skel.Find("man_final:hips/man_final:spine1/man_final:spine2/man_final:chest/man_final:L_shoulder");
		L_fore_arm = skel.Find("man_final:hips/man_final:spine1/man_final:spine2/man_final:chest/man_final:L_shoulder/man_final:L_fore_arm");
		L_elbow = skel.Find("man_final:hips/man_final:spine1/man_final:spine2/man_final:chest/man_final:L_shoulder/man_final:L_fore_arm/man_final:L_elbow");
		L_elbow2 = skel.Find("man_final:hips/man_final:spine1/man_final:spine2/man_final:chest/man_final:L_shoulder/man_final:L_fore_arm/man_final:L_elbow/man_final:L_elbow2");
		L_hand = skel.Find("man_final:hips/man_final:spine1/man_final:spine2/man_final:chest/man_final:L_shoulder/man_final:L_fore_arm/man_final:L_elbow/man_final:L_elbow2/man_final:L_hand");
		L_mid_finger = skel.Find("man_final:hips/man_final:spine1/man_final:spine2/man_final:chest/man_final:L_shoulder/man_final:L_fore_arm/man_final:L_elbow/man_final:L_elbow2/man_final:L_hand/man_final:L_mid_finger");
		L_thumb = skel.Find("man_final:hips/man_final:spine1/man_final:spine2/man_final:chest/man_final:L_shoulder/man_final:L_fore_arm/man_final:L_elbow/man_final:L_elbow2/man_final:L_hand/man_final:L_mid_finger/man_final:L_thumb");
		
		R_shoulder = skel.Find("man_final:hips/man_final:spine1/man_final:spine2/man_final:chest/man_final:R_shoulder");
		R_fore_arm = skel.Find("man_final:hips/man_final:spine1/man_final:spine2/man_final:chest/man_final:R_shoulder/man_final:R_fore_arm");
		R_elbow = skel.Find("man_final:hips/man_final:spine1/man_final:spine2/man_final:chest/man_final:R_shoulder/man_final:R_fore_arm/man_final:R_elbow");
		R_elbow2 = skel.Find("man_final:hips/man_final:spine1/man_final:spine2/man_final:chest/man_final:R_shoulder/man_final:R_fore_arm/man_final:R_elbow/man_final:R_elbow2");
		R_hand = skel.Find("man_final:hips/man_final:spine1/man_final:spine2/man_final:chest/man_final:R_shoulder/man_final:R_fore_arm/man_final:R_elbow/man_final:R_elbow2/man_final:R_hand");
		R_mid_finger = skel.Find("man_final:hips/man_final:spine1/man_final:spine2/man_final:chest/man_final:R_shoulder/man_final:R_fore_arm/man_final:R_elbow/man_final:R_elbow2/man_final:R_hand/man_final:R_mid_finger");
		R_thumb = skel.Find("man_final:hips/man_final:spine1/man_final:spine2/man_final:chest/man_final:R_shoulder/man_final:R_fore_arm/man_final:R_elbow/man_final:R_elbow2/man_final:R_hand/man_final:R_mid_finger/man_final:R_thumb");
		
		neck = skel.Find("man_final:hips/man_final:spine1/man_final:spine2/man_final:chest/man_final:neck");
		head = skel.Find("man_final:hips/man_final:spine1/man_final:spine2/man_final:chest/man_final:neck/man_final:head");
		
		leftUpLeg = skel.Find("man_final:hips/man_final:spine/man_final:leftUpLeg");
		leftLeg = skel.Find("man_final:hips/man_final:spine/man_final:leftUpLeg/man_final:leftLeg");
		leftFoot = skel.Find("man_final:hips/man_final:spine/man_final:leftUpLeg/man_final:leftLeg/man_final:leftFoot");
		leftFootIndex = skel.Find("man_final:hips/man_final:spine/man_final:leftUpLeg/man_final:leftLeg/man_final:leftFoot/man_final:leftFootIndex1");
		
		rightUpLeg = skel.Find("man_final:hips/man_final:spine/man_final:rightUpLeg");
		rightLeg = skel.Find("man_final:hips/man_final:spine/man_final:rightUpLeg/man_final:rightLeg");
		rightFoot = skel.Find("man_final:hips/man_final:spine/man_final:rightUpLeg/man_final:rightLeg/man_final:rightFoot");
		rightFootIndex = skel.Find("man_final:hips/man_final:spine/man_final:rightUpLeg/man_final:rightLeg/man_final:rightFoot/man_final:rightFootIndex1");
		
		// Covers this object and its active children. Each body gets the same velocity so the
		// ragdoll moves off as one piece.
		Rigidbody[] rigidBodies = base.gameObject.GetComponentsInChildren<Rigidbody>();
		
		for(int i = 0; i < rigidBodies.Length; i++)
			rigidBodies[i].velocity = velocity;
		
		// Unlike the girl's delayed grunt, this one plays in the same call.
		PlayRiderGrunt();
	}
	
	void PlayRiderGrunt()
	{
		// An unassigned or destroyed clip converts to false and is skipped. Playback uses this
		// GameObject's AudioSource.
		if(guyGrunt)
			base.gameObject.audio.PlayOneShot(guyGrunt);
	}
	
	void PlayRiderYell()
	{
        // Plays at most once, and only when a clip is assigned.
        if (guyYell && !_didYell)
        {
            base.gameObject.audio.PlayOneShot(guyYell);
            _didYell = true;
        }
    }

    void PlayWaterSplash()
    {
        // The status text appears on every call, even after the splash has already played.
        WELDAVIK_Managers.Status.Display("Received message...");
        if (waterSplash && !_didSplash)
        {
            base.gameObject.audio.PlayOneShot(waterSplash);
            _didSplash = true;
        }
    }
    #endregion
    #region PRIVATE_METHODS
    #endregion
}
