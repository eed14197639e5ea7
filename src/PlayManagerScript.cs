/*
 * Drives the endless downward run by scrolling the camera at a fixed speed, recycling pool
 * segments ahead of it and steering the player sideways. Update only flips the heading on a tap.
 * FixedUpdate applies that heading as a force and a tilt whenever startGame is set. Start must run
 * first, because it caches the player's renderer, tilted sprite child and Rigidbody2D.
 */
using DG.Tweening;
using UnityEngine;

public class PlayManagerScript : MonoBehaviour
{
    public static int complexity = 10; //complexity is 10/10
    [Space(20)]
    public float poolingSpeed = 0.2f;
    [Space(20)]
    public float poolingChangedValue = 21f;
    [Space(20)]
    public float playerTranslateSpeed = 0.2f;
    public bool startGame;

    [Space(10)]
    public Transform poolObjectTrans;
    [Space(10)]
    public Transform Player;
    [Space(10)]
    public Transform camTrans;
    [Space(10)]
    public Sprite[] playerSprites;
    [Space(10)]
    public ParticleSystem dragParticle;
    private float poolingThreshold;
    private float tPlayerSpeedChanger;
    private bool isHeadingRight;
    private SpriteRenderer playerSR;
    private Transform playerWithSprite;
    private Rigidbody2D rigid;

    void Start()
    {
        QualitySettings.vSyncCount = 1;
        Application.targetFrameRate = 60;
        poolingThreshold = poolingChangedValue;
        playerSR = Player.GetComponent<SpriteRenderer>();
        playerWithSprite = Player.GetChild(2);
        rigid = Player.GetComponent<Rigidbody2D>();

        // Hides the first 21 grandchildren under the first segment's first child, so that segment
        // starts with them switched off.
        for (int i = 0; i < 21; i++)
        {
            poolObjectTrans.GetChild(0).GetChild(0).GetChild(i).gameObject.SetActive(false);
        }
    }
    
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (GameManagerScript._instance.isProgressStart && !GameManagerScript._instance.isLevelComplet)
            {
                SoundManager.instance.Play_Sfx_With_Force(GameManagerScript._instance.DirectionChangeClip);
            }
            // Taps within 150 pixels of the screen bottom can still play the sound but never
            // change direction.
            if (Input.mousePosition.y > 150)
            {
                isHeadingRight = !isHeadingRight;
                var playerPos = Player.position;
                playerPos.z += 2;
                dragParticle.transform.position = playerPos;
                dragParticle.Stop();
                dragParticle.Play();
            }
        }
    }

    private void FixedUpdate()
    {
        if (startGame)
        {
            // Example with poolingChangedValue 21: the threshold starts at 21. Once the camera
            // passes y = -21, the threshold becomes 42 and the front segment moves to y = -63 as
            // the last sibling. The next move happens past -42, to -84, so each segment is spaced
            // 21 apart.
            if (poolingThreshold < Mathf.Abs(camTrans.position.y))
            {
                poolingThreshold += poolingChangedValue;
                poolObjectTrans.GetChild(0).localPosition = new Vector3(0, -(poolingChangedValue + poolingThreshold), 0);
                poolObjectTrans.GetChild(0).SetSiblingIndex(poolObjectTrans.childCount - 1);

                // Toggling off and on re-fires OnEnable on the moved segment, so its contents are
                // rebuilt.
                poolObjectTrans.GetChild(poolObjectTrans.childCount - 1).gameObject.SetActive(false);
                poolObjectTrans.GetChild(poolObjectTrans.childCount - 1).gameObject.SetActive(true);

            }

            // Inside FixedUpdate, deltaTime returns the fixed step, so the camera falls
            // poolingSpeed units per second.
            camTrans.Translate(0, -poolingSpeed * Time.deltaTime, 0);

            if (isHeadingRight)
            {
                Player.DOKill();
                playerWithSprite.DOLocalRotate(new Vector3(0, 0, 10), 0.2f);
                rigid.AddForce(new Vector2(12, 0));
            }
            else
            {
                Player.DOKill();
                playerWithSprite.DOLocalRotate(new Vector3(0, 0, -10), 0.2f);
                rigid.AddForce(new Vector2(-12, 0));
            }


            // Force is added every step, so sideways speed builds until this cap of 5.
            rigid.velocity = Vector2.ClampMagnitude(rigid.velocity, 5f);
        }
    }
}
