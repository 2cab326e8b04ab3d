/*
 * Drives the player object: it keeps its type and name in PlayerPrefs and moves each frame with
 * Rigidbody2D pushes along transform.up. Update picks one mode per frame, in priority order: chase
 * the food nearest the "mouse_pos" object, head to a tapped point, coast through a timed forward
 * phase, or idle while turning toward a random goal and slowing down. GetTheta gives the signed
 * angle from the heading to goalPos, which every steering step reads, and the turn methods cap
 * each frame's rotation. Forward pushes happen only while IsCanAddForwardForce allows them, and
 * both force and turn rate scale with the object's size.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public Text nameText;
    public GameObject spriteObj;
    public List<GameObject> spritePrefabList = new List<GameObject>();
    public GameObject tapEffectPrefab;

    /// <summary>
    /// True from a forward push until EndMove runs. Wall collisions react only while it is set, and
    /// Update's timed forward phase depends on it.
    /// </summary>
    private bool isMoving;
    /// <summary>
    /// Shared countdown in seconds. GoFoward sets it to 5–10 for the forward phase, and
    /// SetMoveTimer sets it to 3–6 for the idle wait before the next push.
    /// </summary>
    private float moveTimer;
    /// <summary>
    /// Target read by GetTheta. DecideRandomGoal, StartMoveToFood and StartMoveToTapPos each
    /// overwrite it.
    /// </summary>
    private Vector3 goalPos;

    public bool isFlip;

    private float speed = 0.2f;
    private float foodMoveSpeed = 1.5f;

    private FoodManager foodManager;
    /// <summary>
    /// Food distances are measured from this object, not from the player. SetPlayerGraphic assigns
    /// it, so that call must come before the first food chase.
    /// </summary>
    private GameObject mousePosObj;
    /// <summary>
    /// While true, it blocks food chasing and the timed forward phase. The idle branch clears it
    /// when it pushes forward.
    /// </summary>
    private bool isFoodEatEndWait;

    private bool isAfteroodFirstRandomMove;

    private Rigidbody2D rigidbody2D;
    private SpriteRenderer spriteRenderer;

    private string playerTypeSaveKey = "playerType";
    private string playerNameSaveKey = "playerName";

    /// <summary>
    /// Set by OnUserTap. Cleared when food appears or when the player comes within 0.3 units of
    /// tapGoalPos.
    /// </summary>
    private bool isMoveToTapPos;
    /// <summary>
    /// Valid only for the current frame: Update clears it first and sets it while chasing food.
    /// OnUserTap reads it to ignore tap goals during a chase.
    /// </summary>
    private bool isMoveToFood;
    private Vector3 tapPos;
    private Vector3 tapGoalPos;

    void Start()
    {
        foodManager = FindObjectOfType<FoodManager>();

        rigidbody2D = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();

        // GetInt returns 0 when nothing is saved, so this is the first run. It saves type 1 and
        // the default name, then asks AppManager for its dialog.
        if (GetPlayerType() == 0)
        {
            SetPlayerType(1);
            SetPlayerName(Define.DEFAULA_PLAYE_NAME);
            SetPlayerGraphic();
            GoFoward();

            FindObjectOfType<AppManager>().ShowNewDialog();
        }
        else
        {
            SetPlayerGraphic();
            UpdatePlayerNameText();
            // A returning player starts with a random heading offset of up to 90 degrees either
            // way before the first push.
            transform.eulerAngles += new Vector3(0, 0, Random.Range(-90f, 90f));
            GoFoward();
        }
    }

    void Update()
    {
        isMoveToFood = false;

        // Reached only after ResetPlayerType, since Start replaces a 0 type. The object then stays
        // still.
        if (GetPlayerType() == 0)
        {
            return;
        }

        // Food outranks every other mode and cancels a pending tap move.
        if (foodManager.IsFoodExist() && !isFoodEatEndWait)
        {
            StartMoveToFood();

            isMoveToFood = true;
            isMoveToTapPos = false;
        }
        else if (isMoveToTapPos)
        {
            float dist = Vector2.Distance(transform.position, tapGoalPos);
            // Within 0.3 world units counts as arrival. EndMove then starts the idle phase toward
            // a new random goal.
            if (dist < 0.3f)
            {
                isMoveToTapPos = false;
                EndMove();
            }
            else
            {
                StartMoveToTapPos();
            }
        }
        else if (isMoving && !isFoodEatEndWait)
        {
            moveTimer -= Time.deltaTime;
            if (moveTimer <= 0f)
            {
                EndMove();
            }
        }
        else
        {
            // Idle phase: turn slowly toward goalPos and lose speed. A new push needs the timer
            // expired, the sprite check passed and the goal within 90 degrees of the heading, so
            // the push never points away from the goal. At theta 120 the object keeps turning
            // until the angle drops below 90.
            float theta = GetTheta();
            LookAtGoal(theta);
            DownSpeed();

            moveTimer -= Time.deltaTime;
            if (moveTimer <= 0 && IsCanAddForwardForce() && Mathf.Abs(theta) < 90)
            {
                GoFoward();
                isFoodEatEndWait = false;
            }
        }

        // A press that lands on this object's own collider plays the squash effect. OverlapPoint
        // takes the point as a Vector2, so the camera depth in tapPos does not matter.
        if (Input.GetMouseButtonDown(0))
        {
            tapPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D hit = Physics2D.OverlapPoint(tapPos);
            if (hit)
            {
                if (hit.gameObject == gameObject)
                {
                    StartCoroutine(PlayTapEffect());
                }
            }
        }
    }

    private IEnumerator PlayTapEffect()
    {
        float duration = 0.2f;

        // Bigger objects squash less. per is the x scale over 5.3, capped at 1, then moved a fifth
        // of the way toward 1; the squash then runs from 0.15 down to 0.03. For x scale 1.06, per
        // 0.2 becomes 0.36 and scaleDiff is 0.15 − 0.12 × 0.36 ≈ 0.107. The sprite shrinks to
        // about 0.89 in 0.1 s, then springs back to 1 over 1 s.
        float per = Mathf.Min(1, Mathf.Abs(transform.localScale.x) / 5.3f);
        per = per + (1 - per) / 5f;
        float scaleDiff = Mathf.Lerp(0.15f, 0.03f, per);

        duration = 0.1f;
        iTween.ScaleTo(spriteObj, iTween.Hash("scale", new Vector3(1 - scaleDiff, 1 - scaleDiff, 1), "time", duration));
        yield return new WaitForSeconds(duration);

        duration = 1f;
        iTween.ScaleTo(spriteObj, iTween.Hash("scale", new Vector3(1, 1, 1), "time", duration, "easeType", iTween.EaseType.easeOutElastic));
        yield return new WaitForSeconds(duration);
    }

    /**
     * ランダム位置取得
     */
    void DecideRandomGoal()
    {
        // Keeps the goal inside the area, inset on both axes by half the y scale. With y scale 2
        // the inset is 1, which gives x in −1.8..1.8 and y in −3..3.5.
        float extraX = transform.localScale.y * 1 / 2;
        float x = Random.Range(-2.8f + extraX, 2.8f - extraX);

        float extraY = transform.localScale.y * 1 / 2;
        float y = Random.Range(-4f + extraY, 4.5f - extraY);
        goalPos = new Vector3(x, y, -0.1f);
    }

    /**
     * 直進
     */
    void GoFoward()
    {
        isMoving = true;
        // Cuts the current velocity to a tenth before pushing, so pushes replace the motion
        // instead of stacking.
        rigidbody2D.velocity = rigidbody2D.velocity * 0.1f;
        rigidbody2D.AddForce(transform.up * Random.Range(7.5f, 15f) * GetAddForceMagnification());

        moveTimer = Random.Range(5f, 10f);
    }

    /**
     * 後退
     */
    void GoBack()
    {
        // Pushes backward along the heading without touching isMoving or the timer. The collision
        // handler follows it with EndMove.
        rigidbody2D.velocity = rigidbody2D.velocity * 0.1f;
        rigidbody2D.AddForce(transform.up * Random.Range(-7.5f, -3.5f) * GetAddForceMagnification());
    }

    void StartMoveRandom()
    {
        Debug.Log("StartMoveRandom");

        isMoving = true;
        rigidbody2D.velocity = rigidbody2D.velocity * 0.1f;
        rigidbody2D.AddForce(transform.up * Random.Range(10f, 15f) * GetAddForceMagnification());
    }

    void LookAtGoal(float rot)
    {
        // Caps the turn per frame at 10–20 degrees per second, divided by the force factor when
        // that exceeds 1, so larger objects turn slower. At 60 fps, with a draw of 15 and a factor
        // of 1.5, the cap is 15 × 0.0167 / 1.5 ≈ 0.17 degrees.
        float baseAngle = Random.Range(10f, 20f) * Time.deltaTime / Mathf.Max(1, GetAddForceMagnification());
        if (rot > baseAngle)
        {
            rot = baseAngle;
        }
        else if (rot < -baseAngle)
        {
            rot = -baseAngle;
        }

        transform.eulerAngles += new Vector3(0, 0, rot);
    }

    void LookAtGoalImmideiately(float rot)
    {
        // Same clamp as LookAtGoal but with a range of 30–60 degrees per second, used for food and
        // tap chases.
        float baseAngle = Random.Range(30f, 60f) * Time.deltaTime / Mathf.Max(1, GetAddForceMagnification());
        if (rot > baseAngle)
        {
            rot = baseAngle;
        }
        else if (rot < -baseAngle)
        {
            rot = -baseAngle;
        }

        transform.eulerAngles += new Vector3(0, 0, rot);
    }

    /// <summary>
    /// Switches to the idle phase: clears isMoving, starts the 3–6 second wait and picks a new
    /// random goal.
    /// </summary>
    void EndMove()
    {
        Debug.Log("EndMove");
        isMoving = false;
        isAfteroodFirstRandomMove = false;
        SetMoveTimer();
        DecideRandomGoal();
    }

    void SetMoveTimer()
    {
        moveTimer = Random.Range(3f, 6f);
    }

    void DownSpeed()
    {
        // Speed drops by about 5 percent per second here; DownSpeedFast uses 50 percent.
        rigidbody2D.velocity = rigidbody2D.velocity * (1 - 0.05f * Time.deltaTime);
    }

    void DownSpeedFast()
    {
        rigidbody2D.velocity = rigidbody2D.velocity * (1 - 0.5f * Time.deltaTime);
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        Debug.Log("OnCollisionEnter2D:" + isMoving);

        if (isMoving)
        {
            // Only objects tagged "wall", hit during a forward phase, bounce the player back and
            // restart the idle phase.
            if (col.gameObject.tag == "wall")
            {
                GoBack();
                EndMove();
            }
        }
    }

    void StartMoveToFood()
    {
        List<GameObject> foodList = foodManager.GetFoodObjList();

        float dist = 0;
        float distMin = 0;
        // Callers check IsFoodExist first; an empty list would throw here. distMin == 0 doubles as
        // "none picked yet".
        GameObject goalFoodObj = foodList[0];

        foreach (GameObject obj in foodList)
        {

            dist = Vector2.Distance(obj.transform.position, mousePosObj.transform.position);
            if (distMin == 0 || distMin > dist)
            {
                distMin = dist;
                goalFoodObj = obj;
            }
        }
        goalPos = goalFoodObj.transform.position;

        // The 15-degree check uses the angle from before this frame's turn.
        float theta = GetTheta();

        LookAtGoalImmideiately(GetTheta());
        if (Mathf.Abs(theta) > 15)
        {
            // More than 15 degrees off, it brakes instead of pushing. Otherwise, every frame that
            // passes the sprite check cuts velocity to a tenth and pushes with 15 times the force
            // factor.
            DownSpeedFast();
        }
        else
        {
            if (IsCanAddForwardForce())
            {
                rigidbody2D.velocity = rigidbody2D.velocity * 0.1f;
                rigidbody2D.AddForce(transform.up * 15f * GetAddForceMagnification());
            }
        }
    }

    void StartMoveToTapPos()
    {
        // Same steering as StartMoveToFood, with the tapped point as the goal.
        goalPos = tapGoalPos;
        float theta = GetTheta();


        LookAtGoalImmideiately(GetTheta());
        if (Mathf.Abs(theta) > 15)
        {
            DownSpeedFast();
        }
        else
        {
            if (IsCanAddForwardForce())
            {
                rigidbody2D.velocity = rigidbody2D.velocity * 0.1f;
                rigidbody2D.AddForce(transform.up * 15f * GetAddForceMagnification());
            }
        }
    }

    public void FoodEatEnd()
    {
        EndMove();
    }

    public int GetPlayerType()
    {
        return PlayerPrefs.GetInt(playerTypeSaveKey, 0);
    }

    public void SetPlayerType(int typeIndex)
    {
        PlayerPrefs.SetInt(playerTypeSaveKey, typeIndex);
        PlayerPrefs.Save();
    }

    public void ResetPlayerType()
    {
        // With type 0, Update returns early on every frame.
        SetPlayerType(0);
    }

    public void SetPlayerGraphic()
    {
        // Only looks up the object named "mouse_pos", which StartMoveToFood depends on.
        mousePosObj = GameObject.Find("mouse_pos");
    }

    public string GetPlayerName()
    {
        return PlayerPrefs.GetString(playerNameSaveKey, string.Empty);
    }

    public void SetPlayerName(string name)
    {
        PlayerPrefs.SetString(playerNameSaveKey, name);
        PlayerPrefs.Save();

        UpdatePlayerNameText();
    }

    void UpdatePlayerNameText()
    {
        nameText.text = GetPlayerName();
    }

    float GetTheta()
    {
        // Returns the signed angle in degrees from transform.up to the goal, positive
        // counterclockwise, the same sense as a positive z rotation, so adding it turns toward the
        // goal. With up (0,1) and the goal straight left at (−1,0), the dot product is 0, giving
        // 90 degrees. The cross term 0×0 − 1×(−1) = 1 keeps the angle positive.
        Vector2 pos = transform.position;
        Vector2 goal = goalPos;
        Vector2 up = transform.up;

        //goalへの方向ベクトル偏角
        Vector2 Goal = goal - pos;
        float Cos = Vector3.Dot(up, Goal);
        // 2つのベクトルから偏角を求めている部分
        float theta = Acosf(Cos / (Length(up) * Length(Goal)));
        // 外積計算
        if (up.x * Goal.y - up.y * Goal.x < 0)
            theta = -theta;

        return theta * 180 / Mathf.PI;
    }

    float Length(Vector2 vec)
    {
        return Mathf.Sqrt(vec.x * vec.x + vec.y * vec.y);
    }

    // 内積を使って求めた角度(ラジアン)がAcosfに入った時、誤差により稀に±1.1のような
    // 意味不明の値が入る事があるので補正
    float Acosf(float a)
    {
        if (a < -1.0f)
            a = -1.0f;
        if (a > 1.0f)
            a = 1.0f;

        return Mathf.Acos(a);
    }

    bool IsCanAddForwardForce()
    {
        // Every forward push depends on the child sprite's name matching exactly. With any other
        // sprite, the player can only turn and brake.
        return spriteRenderer.sprite.name == "kumanomi_12";
    }

    float GetAddForceMagnification()
    {
        // The factor is 0.8 plus a third of the absolute x scale, so x scale 1.5 gives 1.3. It
        // multiplies every push and, above 1, slows turning.
        float magnification = 0.8f + Mathf.Abs(transform.localScale.x) / 3f;
        return magnification;
    }

    public void OnUserTap()
    {
        // The pointer is read again only while the button is held or just released. Otherwise the
        // position from Update's last press is reused.
        if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
        {
            tapPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

        Vector3 effectPos = new Vector3(tapPos.x, tapPos.y, 0);
        // The effect spawns at depth 0 on every tap, even during a food chase, though the chase
        // then ignores the tap as a goal.
        Instantiate(tapEffectPrefab, effectPos, Quaternion.identity);

        if (isMoveToFood)
        {
            return;
        }

        tapGoalPos = tapPos;
        isMoveToTapPos = true;
    }
}
