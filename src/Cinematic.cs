/*
 * Places the points object at the level's camera point and plays the intro animation. Skip sets a
 * flag, and the next Update starts gameplay.
 */
using UnityEngine;

public class Cinematic : MonoBehaviour
{

    public string[] places;

    public Transform[] camCivilianPoints;
    public Transform points;

    public Animator cameraFader;
    public Animator cinamaticCameraAnimator;

    bool skip;
    void Start()
    {
            // Current counts from 1, so level 1 uses index 0.
            points.transform.position = camCivilianPoints[LevelManager.Instance.Current - 1].transform.position;
            cinamaticCameraAnimator.Play("IntroScene");
        skip = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (skip)
        {
            skip = false;
            LevelManager.Instance.StartGamePlay();
        }
    }


    public void Skip()
    {
        skip = true;
    }
}
