/*
 * Builds a vertical stack of level prefabs above a background, adding the next one only once the
 * main camera has climbed far enough to show the top of the current one. The normal routine starts
 * with a fixed first level, then draws random levels without repeats, pushing each number on a
 * stack whose size is the shown progress out of 45. The challenge routine plays a fixed list from
 * ChallengeManager instead. ResetLevels stops the normal routine and destroys every spawned level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelSpawner : MonoBehaviour {

    public GameObject go_first_short, go_first_long ;
    public GameObject bg;

    /// <summary>
    /// Every instance spawned since the last ResetLevels; its count also decides the shortening
    /// offset in setPositionOfLevel.
    /// </summary>
    [HideInInspector]
    public List<GameObject> list_createdLevels;
    /// <summary>
    /// Numbers of the levels built this round, newest on top; a continue pops the top to rebuild
    /// it.
    /// </summary>
    Stack<int> list_createdNumbers;

    /// <summary>
    /// Loaded from Resources in Start; an entry's index is the number createOneLevel takes.
    /// </summary>
    [HideInInspector]
    public Level[] list_allLevels;

    static int last_crated_number = -1;
    /// <summary>
    /// Any value other than -1 makes every random draw return that level.
    /// </summary>
    public static int forceLevel = -1;
    static List<int> weighted_int_list;

    const float startPoint_y = 8.4689f;
    const float short_minus = 13.5189f;

    private void Start()
    {
        list_createdLevels = new List<GameObject>();
        weighted_int_list = new List<int>();
        list_createdNumbers = new Stack<int>();
        list_allLevels = Resources.LoadAll<Level>("Levels");

    }

    Coroutine normalGame;

    public void StartNormalGame()
    {
        normalGame = StartCoroutine(NormalGameRoutine());
    }

    IEnumerator NormalGameRoutine()
    {
        yield return new WaitForEndOfFrame();
        //first level created anyway
        GameObject go = (createFirstLevel());
        Level crnt_lvl = go.GetComponent<Level>();
        last_crated_number = 0;
        setPositionOfLevel(bg, crnt_lvl, true);

        //certain level drown!
        float waitUntil = getWaitUntilHeight(crnt_lvl);
        // Resumes when the camera reaches the threshold, or at once when the round stops so the
        // routine can end.
        yield return new WaitUntil(() => Camera.main.transform.position.y >= waitUntil || !GameManager.isRunning);

        Level prev_lvl = null;
        // Example: after a continue with five numbers kept, the top one is popped, rebuilt and
        // pushed back, so the counter still reads 5 / 45.
        if (GameManager.isContinueUsed)
        {
            prev_lvl = crnt_lvl;
            go = (createOneLevel(list_createdNumbers.Pop()));
            crnt_lvl = go.GetComponent<Level>();
            last_crated_number = crnt_lvl.number;
            list_createdNumbers.Push(crnt_lvl.number);
            GameManager.instance.components.uiManager.txts.gameInLevel.text = list_createdNumbers.Count + " / " + 45;
            crnt_lvl.txt_level.text = list_createdNumbers.Count.ToString();
            crnt_lvl.txt_level.characterSize = 3.71f;

            setPositionOfLevel(prev_lvl.gameObject, crnt_lvl);

            //certain level drown!
            waitUntil = getWaitUntilHeight(crnt_lvl);
            yield return new WaitUntil(() => Camera.main.transform.position.y >= waitUntil || !GameManager.isRunning);
        }

        // Each pass draws a new level, places it above the previous, updates both counters and
        // waits; isRunning turning false ends the loop at the next check.
        while (GameManager.isRunning)
        {
            prev_lvl = crnt_lvl;
            go = (createOneLevel());
            crnt_lvl = go.GetComponent<Level>();
            last_crated_number = crnt_lvl.number;
            list_createdNumbers.Push(crnt_lvl.number);
            GameManager.instance.components.uiManager.txts.gameInLevel.text = list_createdNumbers.Count + " / " + 45;
            crnt_lvl.txt_level.text = list_createdNumbers.Count.ToString();
            crnt_lvl.txt_level.characterSize = 3.71f;

            setPositionOfLevel(prev_lvl.gameObject, crnt_lvl);

            //certain level drown!
            waitUntil = getWaitUntilHeight(crnt_lvl);
            yield return new WaitUntil(() => Camera.main.transform.position.y >= waitUntil || !GameManager.isRunning);
        }

        
    }

    

    public void StartChallengeMode()
    {
        GameManager.instance.mode = GameManager.Mode.Challenge;
        GameManager.isRunning = true;
        GameManager.instance.ResetTimers();
        GameManager.instance.components.uiManager.panels.pnl_challenge.SetActive(false);
        GameManager.instance.components.uiManager.SetActivePanels(GameManager.instance.components.uiManager.panels.pnl_gameIn, false, .2f);

        GameManager.instance.player_1.SetActive(false);
        GameManager.instance.components.touchController.SetActive(true, true);
        foreach (PlayerController go in GameManager.instance.player_3)
        {
            go.gameObject.SetActive(true);
            go.SetActive(true);
        }


        GameManager.instance.components.cameraController.Move();
        StartCoroutine(ChallengeModeRoutine());
    }

    IEnumerator ChallengeModeRoutine()
    {
        yield return new WaitForEndOfFrame();

        GameManager.instance.bg.color = new Color(130.0f / 255, 233.0f / 255, 207.0f / 255, 0);
        Level crnt_lvl = null;

        float waitUntil = 0;

        Level prev_lvl = null;
        // Each pass builds the level listed for the current challenge and step, with no
        // first-level prefab; the step advances only after the camera has reached that level.
        while (GameManager.isRunning && ChallengeManager.crnt_challenge_step < ChallengeManager.crnt_challenge_total_step)
        {
            prev_lvl = crnt_lvl;
            GameObject go = (createOneLevel(ChallengeManager.instance.challenges[ChallengeManager.crnt_challenge_no].lvls[ChallengeManager.crnt_challenge_step]));
            crnt_lvl = go.GetComponent<Level>();
            Camera.main.backgroundColor = new Color(130.0f / 255, 233.0f / 255, 207.0f / 255, 0);
            last_crated_number = crnt_lvl.number;
            list_createdNumbers.Push(crnt_lvl.number);
            
            crnt_lvl.txt_level.text = list_createdNumbers.Count.ToString();
            crnt_lvl.txt_level.characterSize = 3.71f;
            if (prev_lvl == null)
            {
                setPositionOfLevel(bg, crnt_lvl, true);
            }
            else
            {
                setPositionOfLevel(prev_lvl.gameObject, crnt_lvl);
            }

            //certain level drown!
            waitUntil = getWaitUntilHeight(crnt_lvl);
            yield return new WaitUntil(() => Camera.main.transform.position.y >= waitUntil || !GameManager.isRunning);
            ChallengeManager.crnt_challenge_step++;
        }
        // If the round is still running after the last level, it waits five seconds, then opens
        // the completed panel. Success is reported only if lives remain, after disabling player
        // colliders and playing confetti.
        if (GameManager.isRunning)
        {
            yield return new WaitForSeconds(5);
            GameManager.instance.components.touchController.SetActive(false, true);
            if (GameManager.isRunning && ChallengeManager.challenge_life > 0)
            {
                foreach (PlayerController pc in GameManager.instance.player_3)
                {
                    pc.coll.enabled = false;
                }

                yield return new WaitForSeconds(.5f);

                ParticleSystem[] systems = ChallengeManager.instance.confetti.GetComponentsInChildren<ParticleSystem>();
                foreach (ParticleSystem syst in systems)
                {
                    syst.Play();
                }
                yield return new WaitForSeconds(2);
                ChallengeManager.instance.OpenPanelCompleted(true);
            }
            else
            {
                ChallengeManager.instance.OpenPanelCompleted(false);
            }
        }
        GameManager.isRunning = false;
        yield break;
    }

    GameObject createFirstLevel()
    {
        // Example: fewer than 10 attempts gives the long first level, 10 or more the short one; a
        // continue or challenge mode always uses the short one.
        GameObject go = (SaveLoadManager.getAttempt() < 10) ? go_first_long : go_first_short;
        if (GameManager.isContinueUsed || GameManager.instance.mode == GameManager.Mode.Challenge)
        {
            go = go_first_short;
        }
        GameObject r = Instantiate(go, this.transform);
        list_createdLevels.Add(r);
        return r;
    }

    GameObject createOneLevel(int levelNo = -1)
    {
        // -1 means draw a random number; any other value indexes list_allLevels directly.
        int no = levelNo;
        if (no == -1)
        {
            no = getRandomLevel();
        }

        GameObject go = list_allLevels[no].gameObject;
        GameObject r = Instantiate(go, this.transform);

        list_createdLevels.Add(r);
        return r;
    }
    
    int getRandomLevel()
    {
        if (forceLevel != -1)
        {
            return forceLevel;
        }
        // The upper bound is exclusive, so numbers run from 1 to Length - 1 and index 0 is never
        // drawn; at exactly 48 stored numbers the stack is emptied, and a number already on it is
        // redrawn recursively.
        int no = Random.Range(1, list_allLevels.Length);
        if (list_createdNumbers.Count == 48)
            list_createdNumbers.Clear();
        if (list_createdNumbers.Contains(no))
        {
            return getRandomLevel();
        }
        else
        {
            return no;
        }
    }

    public void ResetLevels()
    {
        // Stops the running routine, so after a continue it builds no level beside the new one.
        if (normalGame != null)
        {
            StopCoroutine(normalGame);
        }
        foreach (GameObject go in list_createdLevels)
        {
            Destroy(go);
        }
        list_createdLevels.Clear();
        // During a continue the number stack is kept so the progress count carries on.
        if (!GameManager.isContinueUsed)
        {
            list_createdNumbers.Clear();
        }
    }

    void setPositionOfLevel(GameObject previous, Level crnt_lvl, bool isFirst = false, bool isShort = false)
    {
        
        // Example: previous at y = 0 and a background y scale of 10 puts a later level at y = 20,
        // while a first level goes to 10 + 8.4689 = 18.4689.
        crnt_lvl.gameObject.transform.position = previous.transform.position + crnt_lvl.bg.transform.localScale.y * Vector3.up;

        if (isFirst)
        {
            crnt_lvl.gameObject.transform.position += startPoint_y * Vector3.up;
        }
        else
        {
            crnt_lvl.gameObject.transform.position += crnt_lvl.bg.transform.localScale.y * Vector3.up;
        }
        // In normal mode after a continue, or from the 10th attempt outside challenge mode, the
        // second spawned object, the one just above the short first level, is pulled down by
        // 13.5189.
        if ((GameManager.isContinueUsed && GameManager.instance.mode == GameManager.Mode.Normal) || SaveLoadManager.getAttempt() >= 10)
        {
            if (list_createdLevels.Count == 2 && GameManager.instance.mode != GameManager.Mode.Challenge)
            {
                crnt_lvl.gameObject.transform.position -= short_minus * Vector3.up;
            }
        }
    }

    float getWaitUntilHeight(Level crnt_lvl)
    {
        // Orthographic size is half the view height, so a camera centred here has its top edge at
        // the level's y plus its background's y scale; e.g. y 20, scale 10, size 5 gives 25.
        return crnt_lvl.gameObject.transform.position.y + crnt_lvl.bg.transform.localScale.y - Camera.main.orthographicSize;
    }
}
