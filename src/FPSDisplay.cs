/*
 * Shows a frame rate, averaged over windows just over half a second, as coloured UI text, and
 * keeps a single instance alive across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour
{
    public static FPSDisplay Instance;
    public Text _textFPS;
    public Color32 _goodColor;
    public Color32 _mediumColor;
    public Color32 _badColor;
    public float goodMock;
    public float mediumMock;
    public float badMock;
    float deltaTime = 0.0f;
    int frameCount = 0;
    float elapsedTime = 0.0f;
    double frameRate;

    void Awake()
    {
        //SINGLETON CREATER
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            DestroyObject(gameObject);
        }
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        frameCount++;
        elapsedTime += Time.deltaTime;
        // Example: 31 frames in 0.52 s gives 59.615, rounded to 59.6, then shown as (60 fps);
        // until the first window closes the rate stays 0.
        if (elapsedTime > 0.5f)
        {
            frameRate = System.Math.Round(frameCount / elapsedTime, 1, System.MidpointRounding.AwayFromZero);
            frameCount = 0;
            elapsedTime = 0.0f;
        }
        string text = string.Format("({0:0.} fps)", frameRate);
        _textFPS.text = text;
        // The first threshold met wins; below mediumMock the bad colour is used.
        if (frameRate >= goodMock)
        {
            _textFPS.color = _goodColor;
        }
        else if (frameRate >= mediumMock)
        {
            _textFPS.color = _mediumColor;
        }
        else
        {
            _textFPS.color = _badColor;
        }

    }
}
