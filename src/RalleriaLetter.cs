/*
 * Letter sprite with three looks, OFF, ONE and TWO, shown with texture entries 0, 1 and 2.
 */
using UnityEngine;

public class RalleriaLetter : MonoBehaviour
{
    public enum MODE
    {
        OFF,
        ONE,
        TWO,
    }

    public Texture2D[] texture;
    private MODE _mode;

	// Use this for initialization
	void Start()
	{
        _mode = MODE.OFF;
    }

    public void SetState(MODE state)
    {
        // already in this state
        if (_mode == state)
        {
            // _mode starts at OFF, both as the enum default and from Start, without any texture
            // change, so SetState(OFF) before another state leaves the scene's texture as is.
            return;
        }

        _mode = state;

        // switch out material
        switch (_mode)
        {
            case MODE.OFF:
                gameObject.renderer.material.SetTexture("_MainTex", texture[0]);
                break;
            case MODE.ONE:
                gameObject.renderer.material.SetTexture("_MainTex", texture[1]);
                break;
            case MODE.TWO:
                gameObject.renderer.material.SetTexture("_MainTex", texture[2]);
                break;
        }
    }

}
