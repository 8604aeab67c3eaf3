using UnityEngine;

public class MenuManager : MonoBehaviour
{
    public GameObject ShopPanel;
    public GameObject GameOverPanel;

    /// <summary>
    /// Opens the shop panel, or closes it when it is open.
    /// </summary>
    public void GameShop()
    {
        ShopPanel.SetActive(!ShopPanel.activeSelf);
    }

    public void GameGameOver()
    {
        GameOverPanel.SetActive(true);
    }
}
