/*
 * Switches the Animator off each time OnAnimPlayFinish is called and back on after a random wait,
 * so the animation restarts at uneven intervals. Start must cache the Animator before the first
 * call.
 */
using UnityEngine;
using System.Collections;

public class RandomDelayActive : MonoBehaviour {

    private Animator anim;

    public float minTime = 1.0f;
    public float maxTime = 2.0f;

    // Use this for initialization
    void Start () {
        anim = GetComponent<Animator>();  
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator DelayActiveIE(float time)
    {
        // A zero or negative delay skips the wait and re-enables the Animator in the same frame.
        if (time > 0.0f)
        {
            yield return new WaitForSeconds(time);
        }
        anim.enabled = true;    
    }

    public void OnAnimPlayFinish()
    {
        anim.enabled = false;
        if(gameObject.name == "bg")
        {
            int count = this.transform.childCount;
            for (int i = 0; i < count;i++)
                Debug.LogError(this.transform.GetChild(i).gameObject.activeSelf);
        }
        StartCoroutine(DelayActiveIE(Random.Range(minTime,maxTime)));
    }
}
