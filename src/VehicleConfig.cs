/*
 * Drives the player vehicle forward along z, moves it between four lanes on x, and handles crashes
 * and coin pickups. Unless GameMenu is set, Start begins the race after 0.5 s. SpeedRace then
 * raises the speed every 3 s and saves speeds above 80, so a continued game can start from them.
 * The turn methods change a lane index, and Update turns that index into an x target that the
 * vehicle eases toward. Hitting an Enemy stops the run and opens the game-over menu after 2 s, and
 * touching a Coin adds to the stored balance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VehicleConfig : MonoBehaviour
{
    [SerializeField]
    private int _vehPos;
    [SerializeField]
    private int _PosCount;
    [SerializeField]
    private int v_Coins;
    [SerializeField]
    private float forwardSpeed;
    [SerializeField]
    private float WheelRotation;
    [SerializeField]
    private float Score;

    public GameObject LeftWheel;
    public GameObject RightWheel;
    public GameObject DieObje;
    private MenuManager m_menu;
    private PlayerConfig player;

    public bool GameMenu;
    public bool GameDie;
    public bool GameIsContinued;

    [SerializeField]
    private float SpeedX = 7.5f;
    private AudioSource a_source;
    public AudioClip coinSelectSnd;
    public AudioClip DieSnd;

    public float startForward;

    void Start()
    {
        a_source = GetComponent<AudioSource>();
        m_menu = GameObject.FindObjectOfType<MenuManager>();
        player = GameObject.FindObjectOfType<PlayerConfig>();

        if (!GameMenu)
        {
            StartCoroutine(StartingRace());
        }
    }

    /// <summary>
    /// The 0.5 s wait also lets Update run first, so startForward already holds 80 or the saved
    /// speed when it is applied.
    /// </summary>
    IEnumerator StartingRace()
    { 
        forwardSpeed = 0;
        yield return new WaitForSeconds(0.5f);
        forwardSpeed = startForward;
        StartCoroutine(SpeedRace());
    }

    /// <summary>
    /// Restarts itself every 3 s for as long as the object lives. Speed stops rising after a crash,
    /// but pointsPerSecond keeps growing by 0.3. From a start of 80, the first raise gives 82.5,
    /// which is above 80 and so is saved.
    /// </summary>
    IEnumerator SpeedRace()
    {
        yield return new WaitForSeconds(3f);
        if (!GameDie)
        {
            forwardSpeed += 2.5f;
        }
        player.pointsPerSecond += 0.3f;
        if(forwardSpeed > 80)
        {
            PlayerPrefs.SetFloat("forwardSpeed", forwardSpeed);
            PlayerPrefs.Save();
        }
       
        StartCoroutine(SpeedRace());
    }

    // Update is called once per frame
    void Update()
    {
        // A continued game resumes at the last saved speed; otherwise each run starts at 80.
        if(player._gameIsContinued)
        {
            startForward = PlayerPrefs.GetFloat("forwardSpeed");
        }
        else
        {
            startForward = 80;
        }

        if (!GameMenu)
        {
            //Transform postiion
            transform.Translate(Vector3.forward * forwardSpeed * Time.deltaTime);

            //Wheels rotation
            LeftWheel.transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, WheelRotation, transform.rotation.eulerAngles.z);

            RightWheel.transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, WheelRotation, transform.rotation.eulerAngles.z);

            //Teleport transform to one of 4 different _vehPos
            Vector3 vehicleVec = new Vector3(_vehPos, transform.position.y, transform.position.z);
            // The vehicle closes a fraction Time.deltaTime * SpeedX of the gap each frame instead
            // of jumping. For example, at 60 fps with 7.5 that is about 0.125 of the remaining
            // distance.
            transform.position = Vector3.Lerp(transform.position, vehicleVec, Time.deltaTime * SpeedX);

            //Changes _vehPos numbers due to _PosCount number
            switch (_PosCount)
            {
                // _PosCount values 0 to 3 map to x positions 20, 7, -6 and -19, which are 13
                // apart. TurnToLeft and TurnToRight keep the index in that range.
                case 0:
                    _vehPos = 20;
                    break;

                case 1:
                    _vehPos = 7;
                    break;

                case 2:
                    _vehPos = -6;
                    break;

                case 3:
                    _vehPos = -19;
                    break;
            }
        }
    }

    /// <summary>
    /// Reloading the balance here means a coin pickup adds to the latest stored value, including
    /// changes made by other scripts.
    /// </summary>
    void OnGUI()
    {
        if (PlayerPrefs.HasKey("Coins"))
        {
            v_Coins = PlayerPrefs.GetInt("Coins");
        }
        else
        {
            v_Coins = 0;
        }
    }

    IEnumerator WheelTurn(float angle)
    {
        WheelRotation = angle;
        yield return new WaitForSeconds(0.3f);
        WheelRotation = 0;
    }

    /// <summary>
    /// Left raises the lane index toward 3, which is the most negative x, and right lowers it
    /// toward 0. Both are ignored after a crash, and the wheel angle returns to 0 after 0.3 s.
    /// </summary>
    public void TurnToLeft()
    {
        if(_PosCount < 3 && !GameDie)
        {
            _PosCount++;
            StartCoroutine(WheelTurn(-30));
        }
    }

    public void TurnToRight()
    {
        if(_PosCount > 0 && !GameDie)
        {
            _PosCount--;
            StartCoroutine(WheelTurn(30));
        }
    }

    void OnTriggerEnter(Collider coll)
    {
        // Checking GameDie keeps repeated enemy contacts from running the crash sequence more than
        // once.
        if(coll.transform.tag == "Enemy" && !GameDie)
        {
            forwardSpeed = 0;
            DieObje.SetActive(true);
            GameDie = true;
            player.isPlaying = false;
            a_source.PlayOneShot(DieSnd, 0.75f);
            StartCoroutine(DieConf());
            player.GameIsContinueFalse();
        }


        // Unlike the enemy check, this one does not test GameDie. The coin object is destroyed
        // after 1 s, which leaves time for its triggered animation.
        if (coll.transform.tag == "Coin")
        {
            Animator coinAnim = coll.GetComponent<Animator>();
            coinAnim.SetTrigger("Coin");

            v_Coins++;
            PlayerPrefs.SetInt("Coins", v_Coins);
            PlayerPrefs.Save();

            Destroy(coll.gameObject, 1f);
            a_source.PlayOneShot(coinSelectSnd, 0.75f);
        }
    }

    IEnumerator DieConf()
    {
        yield return new WaitForSeconds(2f);
        m_menu.GameGameOver();
    }

}
