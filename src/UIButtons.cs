/*
 * Swaps a button's colors on press and release. Pressed shows a black background with a white
 * image and text; released shows a dark gray background with a light gray image and text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButtons : MonoBehaviour
{
    public Image backgroundImg;
    public Image frontImg;
    public Text txtColor;

    public void ButtonDown()
    {
        backgroundImg.color = new Color(0, 0, 0);
        frontImg.color = new Color(1, 1, 1);
        txtColor.color = new Color(1, 1, 1);
    }

    public void ButtonUp()
    {
        frontImg.color = new Color(0.75f, 0.75f, 0.75f);
        backgroundImg.color = new Color(0.12f, 0.12f, 0.12f);
        txtColor.color = new Color(0.75f, 0.75f, 0.75f);
    }
}
