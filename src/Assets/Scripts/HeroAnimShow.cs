/*
 * Plays idle show animations on a Hero, either on a timer or when the hero is clicked. Init picks
 * the mode: manual mode gives the collider a 2×4 box centred at (0, 2) for clicks, while random
 * mode shrinks it to zero size. In random mode, Update fires a "tap" or "levelup" trigger after
 * more than 5 seconds have passed, then restarts the timer. A click plays one random sound from
 * the hero's comma-separated list and adds the level-up effect.
 */
using UnityEngine;

public class HeroAnimShow : MonoBehaviour 
{
    private Hero _mHero;
    private bool mAutoRandom = false;
    /// <summary>
    /// Looks up the Hero on first use and caches it.
    /// </summary>
    private Hero mHero {
        get {
            if (_mHero == null)
                _mHero = gameObject.GetComponent<Hero>();
            return _mHero;
        }
    }

    public void Init(bool autoRandom)
    {
        mAutoRandom = autoRandom;

        if (!autoRandom)
        {
            BoxCollider2D _collider = GetComponent<BoxCollider2D>();
            _collider.size = new Vector2(2, 4);
            _collider.center = new Vector2(0, 2);
        }
        else
        {
            BoxCollider2D _collider = GetComponent<BoxCollider2D>();
            _collider.size = Vector2.zero;
            
        }
    }

    float mShowRandomTimeTemp = 0;
    float mShowRandomTime = 5;
    void Update()
    {
        if (mAutoRandom)
        {
            RandomShowAct();
        }
    }


    void RandomShowAct()
    {
        if (mShowRandomTimeTemp > mShowRandomTime)
        {

            // The integer Random.Range excludes its upper bound, so this is 0 or 1 and each
            // animation has an even chance.
            int i = Random.Range(0, 2);
            if (i == 1)
            {
                Show("tap");
            }
            else
            {
                Show("levelup");
            }

            mShowRandomTimeTemp = 0;
        }
        else
        {
            mShowRandomTimeTemp += Time.deltaTime;
        }
    }

    void OnClick()
    { 
        string[] sounds = Util.GetStringArrayFromString(mHero.heroData.ShowClickSounds, ',');
        if (sounds != null && sounds.Length > 0)
        {
            int i = Random.Range(0, sounds.Length);
            AudioManager.PlaySound(sounds[i]);
        }
        LevelUpAnim();
    }

    /// <summary>
    /// Sets the trigger only while active in the hierarchy, then schedules ShowOver after timeD
    /// seconds (3 by default).
    /// </summary>
    public void Show(string key,float timeD = 3)
    {
        if (this.gameObject.activeInHierarchy)
        {
            mHero.animator.SetTrigger(key);
            Invoke("ShowOver", timeD);
        }
    }

    public void ShowOver()
    {
        if (this.gameObject.activeInHierarchy)
        {
			
        }
    }

    public void LevelUpAnim()
    {
        mHero.AddHitEffect(PoolManager.LevelUpPath, mHero.footEffectpos);
    }
}
