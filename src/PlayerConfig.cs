using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The run's state: while playing, the score grows by pointsPerSecond each second and shows on
/// ScoreTxt. A continued run starts at the stored "forwardSpeed".
/// </summary>
public class PlayerConfig : MonoBehaviour
{
    public float pointsPerSecond;
    public bool isPlaying;
    public bool _gameIsContinued;
    public Text ScoreTxt;
    private float Score;

    void Update()
    {
        if (isPlaying)
        {
            Score += pointsPerSecond * Time.deltaTime;
            ScoreTxt.text = ((int)Score).ToString();
        }
    }

    public void GameIsContinueFalse()
    {
        _gameIsContinued = false;
    }
}
