/*
 * Picks a random sprite name for the attached UISprite and restarts an optional tween from its
 * beginning.
 */
using UnityEngine;
using System;

public class RandomSprite : MonoBehaviour
{
    public UITweener tween = null;
    private UISprite sprite = null;
    public string SpriteNameSuffix = "group_";
    public int SpriteNum = 10;

    private void Awake()
    {
        sprite = GetComponent<UISprite>();
    }

    public void RandomChangeSprite()
    {
        if (null != sprite)
        {
            // Integer Range excludes its upper bound, so SpriteNum 10 gives 1 to 10, producing
            // names group_1 to group_10.
            var r = UnityEngine.Random.Range(1, SpriteNum + 1);
            sprite.spriteName = SpriteNameSuffix + r;
        }
        if (null != tween)
        {
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }
    public void ClearTweenDelay()
    {
        if (null != tween)
        {
            tween.delay = 0;
        }
    }
}
