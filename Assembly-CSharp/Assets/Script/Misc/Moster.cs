/*
 * Drives one monster in a fight scene through a small state machine: each frame, Update acts on
 * curState by playing a looping clip, walking, or removing the object. SetMonsterCamp must be
 * called first, because mosterId selects one of five fixed fight spots and the camp sets a
 * one-unit sideways offset. BeginFight then sends the monster walking to its spot, and on arrival
 * it switches to Attack and reports its id through the callback. While attacking it shows random
 * damage numbers until StopHurt, and BeginFlyAway destroys it on the next Update.
 */
using UnityEngine;
using FenvorixClient;

public class Moster : BasePrefab
{
    public delegate void OnArriveTargetDelegate(int id);
    public delegate void Fly2PointDelegate(int id, MonsterCamp camp);

    public enum MosterState
    {//状态
        Stand,//站立
        Walk2Point,//走到目标点
        Attack,//攻击
        Hurt,//被攻击
        FlyAway,//飞走
        ShowWin,//显示胜利
    }

    private Animation model;
    private MosterState curState;//怪物当前状态
    private MonsterCamp curCamp;//怪物所属阵营
    private MonsterCamp flyCamp;
    private Vector3 targetPos;//移动目标点
    private bool m_bWin = false;
    private Vector3 orgPos;//原始坐标

    /// <summary>
    /// Both arrays are indexed by mosterId, so only ids 0 to 4 are valid.
    /// </summary>
    private Vector3[] flyPos = new Vector3[5];//阵营按钮，用于怪物死亡飞走
    private Vector3[] fightPos = new Vector3[5];//战斗局中的位置

    private int mosterId;//怪物的编号
    private float moveSpd = 10.0f;
    private float fightPosOffset = 1.0f;//攻击对战时目标点的偏移量
    private OnArriveTargetDelegate arriveTarget;

    void Awake()
    {
        // Fight spots around the centre in local space, one per mosterId.
        fightPos[0] = new Vector3(0, 0, 0);
        fightPos[1] = new Vector3(1, 0, -1);
        fightPos[2] = new Vector3(-1, 0, 1);
        fightPos[3] = new Vector3(0, 0, -2);
        fightPos[4] = new Vector3(0, 0, 2);

        //轨迹需要根据摄像机来定
        flyPos[0] = new Vector3(0, 4.0f, -9);
        flyPos[1] = new Vector3(3.46f, 3.32f, 0);
        flyPos[2] = new Vector3(3.46f, -3.1f, 0);
        flyPos[3] = new Vector3(-11.37f, 3.32f, 0);
        flyPos[4] = new Vector3(-11.37f, -3.1f, 0);

        model = gameObject.GetComponent<Animation>();
    }

    void Start()
    {
    }

    void Update()
    {
        // In the macOS editor only, pressing S or A forces the Stand or Attack state.
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            if (Input.GetKeyDown(KeyCode.S))
            {
                curState = MosterState.Stand;
            }
            else if (Input.GetKeyDown(KeyCode.A))
            {
                curState = MosterState.Attack;
            }
        }


        if (curState == MosterState.Stand)
        {
            MosterStand();
        }
        else if (curState == MosterState.Walk2Point)
        {
            Walk2Target();
        }
        else if (curState == MosterState.Attack)
        {
            Attack();
        }
        else if (curState == MosterState.Hurt)
        {
            Hurt();
        }
        else if (curState == MosterState.FlyAway)
        {
            FlyAway();
        }
        else if (curState == MosterState.ShowWin)
        {
            ShowWin();
        }
    }

    public void BeginFight(OnArriveTargetDelegate arr = null, Fly2PointDelegate fly = null, bool bWin = false)
    {
        // Vector3.zero is ignored because fight is true; the target becomes this monster's fight
        // spot.
        SetTarget(Vector3.zero, true);

        arriveTarget = arr;
        m_bWin = bWin;
        // m_bHurt is static, so this turns damage numbers back on for every monster, and StopHurt
        // on any one monster turns them off for all.
        m_bHurt = true;
    }

    public void BeginFlyAway()
    {
        ChangeStateTo(MosterState.FlyAway);
        // FlyAway is acted on in the next Update, which destroys the object, so this turn to 180
        // degrees is visible for at most one frame.
        gameObject.transform.localEulerAngles = new Vector3(0, 180, 0);
    }

    ///<summary>
    ///设置怪物的目标位置，fight：为true则目标位置为战斗时的定值
    ///</summary>
    public void SetTarget(Vector3 pos, bool fight)
    {
        if (fight)
        {
            // Example: a Self monster with mosterId 1 gets (1,0,-1), and ChangeStateTo then moves
            // x by -1 to (0,0,-1). An EnemyA monster with id 1 ends at (2,0,-1).
            targetPos = fightPos[mosterId];
        }
        else
        {
            targetPos = pos;
        }
        ChangeStateTo(MosterState.Walk2Point);
    }

    public void ShowWinner()
    {
        ChangeStateTo(MosterState.ShowWin);
    }

    public void ClearHurtNum()
    {
        Transform hurt = transform.Find("HurtEffect");
        if (hurt != null)
        {
            Destroy(hurt.gameObject);
        }
    }

    /// <summary>
    /// 得到当前状态
    /// </summary>
    public MosterState GetCurrentState()
    {
        return curState;
    }

    /// <summary>
    /// 改变状态时重新设定目标位置
    /// </summary>
    private void ChangeStateTo(MosterState state)
    {
        curState = state;

        // Self moves one unit toward negative x and EnemyA one unit toward positive x, so the two
        // sides stand two units apart at matching spots. Other camps keep the exact spot.
        if (state == MosterState.Walk2Point || state == MosterState.FlyAway)
        {
            switch (curCamp)
            {
                case MonsterCamp.Self:
                    targetPos.x -= fightPosOffset;
                    break;
                case MonsterCamp.EnemyA:
                    targetPos.x += fightPosOffset;
                    break;
                default:
                    break;
            }
        }
    }

    private void ChangeStateTo(MosterState state, Vector3 pos)
    {
        curState = state;

        if (state == MosterState.Walk2Point || state == MosterState.FlyAway)
        {
            targetPos = fightPos[mosterId];
        }
    }

    /// <summary>
    /// 判断怪物是否已到达目标点
    /// </summary>
    private bool isArrive(Vector3 posA, Vector3 posB)
    {
        // Unity's Vector3 == is an approximate comparison, and MoveTowards ends exactly on the
        // target, so arrival is detected once the walk completes.
        if (posA == posB)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 设置怪物的阵营
    /// </summary>
    public void SetMonsterCamp(MonsterCamp camp, int idx)
    {
        curCamp = camp;
        mosterId = idx;
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    private void PlayAni(Animation ani, string aniName)
    {
        // The clip starts only when it is not already playing, so Update can call this every frame
        // without restarting the animation.
        if (!ani.IsPlaying(aniName))
        {
            ani.Play(aniName, AnimationPlayMode.Mix);
        }
    }

    /// <summary>
    /// 怪物站立，以及恢复待机状态
    /// </summary>
    private void MosterStand()
    {
        PlayAni(model, "std");
    }

    /// <summary>
    /// 怪物移动到某点
    /// </summary>
    private void Walk2Target()
    {
        if (!isArrive(gameObject.transform.localPosition, targetPos))
        {
            // The monster moves at most moveSpd (10) units per second, so a 3-unit walk takes
            // about 0.3 s.
            gameObject.transform.localPosition = Vector3.MoveTowards(gameObject.transform.localPosition, targetPos, moveSpd * Time.deltaTime);
            PlayAni(model, "wlk");
        }
        else
        {
            // The state switches to Attack before the callback runs, so the callback already sees
            // Attack through GetCurrentState.
            ChangeStateTo(MosterState.Attack);
            if (arriveTarget != null)
            {
                arriveTarget(mosterId);
            }
        }
    }

    public void StopHurt()
    {
        m_bHurt = false;
    }

    static bool m_bHurt = true;
    float hurtTimer = 0.0f;
    private void Attack()
    {
        if (m_bHurt)
        {
            hurtTimer += Time.deltaTime;
            // Each time the timer passes 0.5 s, it rolls Random.Range(0, iRnd): with m_bWin, 1
            // roll in 6 shows a number, otherwise 1 in 2. The integer Range excludes its maximum,
            // so shown values run from 10 to 99.
            if (hurtTimer > 0.5f)
            {
                int iRnd = m_bWin ? 6 : 2;
                if (UnityEngine.Random.Range(0, iRnd) == 0)
                {
                    HurtEffect.ShowHurtNum(gameObject, UnityEngine.Random.Range(10, 100).ToString());
                }
                hurtTimer = 0;
            }
        }
        // The attack clip keeps playing after StopHurt; only the damage numbers stop.
        PlayAni(model, "atk");
    }

    private void Hurt()
    {
        PlayAni(model, "bak");
    }

    private void FlyAway()
    {
        // FlyAway removes the monster at once.
        Destroy(gameObject);
    }

    private void ShowWin()
    {
        PlayAni(model, "atk");
    }
}
