/*
 * Sets the color panel's main texture from one of two texture arrays by index, using the second
 * array once stage result 2 is no longer locked.
 */
using UnityEngine;

public class ColorController : MonoBehaviour
{
    public GameObject colorPanel;
    public Texture2D[] colorTexture;
    public Texture2D[] colorTexturePro;

	// Use this for initialization
	void Start()
	{	
	}

    public void SetColor(int index)
    {
        if (WELDAVIK_Managers.Data.PlayerData.StageResults[2].Mode != StageResult.MODE.LOCKED)
        {
            colorPanel.renderer.material.SetTexture("_MainTex", colorTexturePro[index]);
        }
        else
        {
            colorPanel.renderer.material.SetTexture("_MainTex", colorTexture[index]);
        }
    }
}
