/*
 * Shows a star texture for this stage's result when the stage is unlocked, and hides the panel
 * while it is locked.
 */
using UnityEngine;

public class StarsController : MonoBehaviour
{
    public GameObject starPanel;
    public Texture2D[] starTexture;
    public int  stage;
    private int _stars;

	// Use this for initialization
	void Start()
	{
	}

    public void SetStars(int stars)
    {
        if (WELDAVIK_Managers.Data.PlayerData.StageResults[stage].Mode != StageResult.MODE.LOCKED)
        {
            starPanel.SetActive(true);

            // Counts outside 0 to 3 keep the panel visible but leave its texture and _stars
            // unchanged.
            if (stars >= 0 && stars <= 3)
            {
                _stars = stars;
                starPanel.renderer.material.SetTexture("_MainTex", starTexture[_stars]);
            }
        }
        else
        {
            starPanel.SetActive(false);
        }
    }
}
