/*
 * Eight missions built on MissionRuler, each adding its own condition to the myRule delegate in
 * Start and calling setActive when checkRule returns true. Mission01 to Mission04 test the stored
 * best score against 500, 1000, 2000 and 4000. Mission05 to Mission07 test the attempt count
 * against 10, 50 and 200. Each copies the value it tests into process first.
 */
using UnityEngine;

public class Mission00 : MissionRuler
{
    // Use this for initialization
    void Start()
    {
        // The rule is added to myRule only here, and before checkRule runs.
        myRule += MyRule;
        if (checkRule())
        {
            setActive();
        }

    }

    public bool MyRule()
    {
        // Mission00 sets no process value and always returns true.
        return true;
    }
}

public class Mission01 : MissionRuler
{
    // Use this for initialization
    void Start()
    {
        myRule += MyRule;
        if (checkRule())
        {
            setActive();
        }

    }

    public bool MyRule()
    {
        // Example: a best of 730 sets process to 730 and passes this 500 check but fails
        // Mission02's 1000.
        process = SaveLoadManager.getBest();
        return (SaveLoadManager.getBest() >= 500);
    }
}

public class Mission02 : MissionRuler
{
    // Use this for initialization
    void Start()
    {
        myRule += MyRule;
        if (checkRule())
        {
            setActive();
        }

    }

    public bool MyRule()
    {
        process = SaveLoadManager.getBest();
        return (SaveLoadManager.getBest() >= 1000);
    }
}

public class Mission03 : MissionRuler
{
    // Use this for initialization
    void Start()
    {
        myRule += MyRule;
        if (checkRule())
        {
            setActive();
        }

    }

    public bool MyRule()
    {
        process = SaveLoadManager.getBest();
        return (SaveLoadManager.getBest() >= 2000);
    }
}

public class Mission04 : MissionRuler
{
    // Use this for initialization
    void Start()
    {
        myRule += MyRule;
        if (checkRule())
        {
            setActive();
        }

    }

    public bool MyRule()
    {
        process = SaveLoadManager.getBest();
        return (SaveLoadManager.getBest() >= 4000);
    }
}

public class Mission05 : MissionRuler
{
    // Use this for initialization
    void Start()
    {
        myRule += MyRule;
        if (checkRule())
        {
            setActive();
        }

    }

    public bool MyRule()
    {
        // Counts attempts instead of score; e.g. 12 attempts passes here but not Mission06.
        process = SaveLoadManager.getAttempt();
        return (SaveLoadManager.getAttempt() >= 10);
    }
}

public class Mission06 : MissionRuler
{
    // Use this for initialization
    void Start()
    {
        myRule += MyRule;
        if (checkRule())
        {
            setActive();
        }

    }

    public bool MyRule()
    {
        process = SaveLoadManager.getAttempt();
        return (SaveLoadManager.getAttempt() >= 50);
    }
}

public class Mission07 : MissionRuler
{
    // Use this for initialization
    void Start()
    {
        myRule += MyRule;
        if (checkRule())
        {
            setActive();
        }

    }

    public bool MyRule()
    {
        process = SaveLoadManager.getAttempt();
        return (SaveLoadManager.getAttempt() >= 200);
    }
}
