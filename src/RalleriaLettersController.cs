/*
 * Mirrors the score manager's LogoGroup array onto the letter objects, one letter per entry, after
 * Start sets every letter to OFF.
 */
using UnityEngine;

public class RalleriaLettersController : MonoBehaviour
{
    public RalleriaLetter[] letters;

    // Use this for initialization
    void Start()
    {
        for (int index = 0; index < letters.Length; index++)
        {
            letters[index].SetState(RalleriaLetter.MODE.OFF);
        }
    }

    public void LettersUpdate()
    {
        // The loop runs over LogoGroup, not letters, so letters needs at least as many entries,
        // and values other than 0, 1 and 2 leave that letter unchanged.
        for (int index = 0; index < WELDAVIK_Managers.Score.LogoGroup.Length; index++)
        {
            switch (WELDAVIK_Managers.Score.LogoGroup[index])
            {
                case 0 :
                    letters[index].SetState(RalleriaLetter.MODE.OFF);
                    break;
                case 1 :
                    letters[index].SetState(RalleriaLetter.MODE.ONE);
                    break;
                case 2 :
                    letters[index].SetState(RalleriaLetter.MODE.TWO);
                    break;
            }
        }
    }
}
