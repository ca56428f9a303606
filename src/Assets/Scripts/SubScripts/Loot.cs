/*
 * Drives a collectible that Init readies for reuse, that is pulled toward the hero inside
 * attachDistance and collected inside pickUpDistance. Once collected, it either sets the
 * animator's dying flag or goes back to its pool or is destroyed. StartAppearAnim can first bounce
 * it out with a coroutine that applies gravity and horizontal drag, then re-enables all children.
 */
using UnityEngine;
using System.Collections;

public class Loot : SceneObject
{
	public string resourcePath;
    protected GameObjectPool pool;
	public float value;
    public string pickUpSound;
    public Animator animator;
	public bool HeroIsTarget;

    protected Vector3 targetPos;
    public bool _dying = false;

    public GameObject showObj;
    public float pickUpDistance = 0.2f;
    public float attachDistance = 1f;
    public float attachSpeed = 10f;
    protected virtual void Start(){
        _dying = false;
        HeroIsTarget = true;
    }

	/// <summary>
	/// Resets state for pooled reuse and caches the upper y limit used to clamp the appear
	/// animation.
	/// </summary>
	public virtual void Init(GameObjectPool pool)
	{
		this.pool = pool;
        _dying = false;
        HeroIsTarget = true;
		transform.SetAllChildActive();
		if (BattleScene.Instance != null) {
			maxRangeY = BattleScene.Instance.moveRangeYMax;
		}
	}
	float maxRangeY;

    protected override void Update()
	{
		
        if (_dying)
            return;
		// Returning here also skips base.Update, so z is refreshed only on odd frames.
		if (Time.frameCount % 2 == 0)
			return;

        if (HeroIsTarget)
            targetPos = BattleScene.Instance.hero.transform.position;
        Vector3 distance = targetPos - transform.position;
		distance.z = 0;
        float realDistance = distance.magnitude;
        if (realDistance <= attachDistance)
        {
            Vector3 deltaMove = Vector3.zero;
            deltaMove = Vector3.Normalize(distance) * attachSpeed * Time.deltaTime;
			deltaMove.z = 0;
            // If this step would overshoot, zeroing realDistance forces the pickup below instead
            // of moving past the target.
            if (deltaMove.magnitude > realDistance)
            {
                realDistance = 0;
            }
            else
            {
               transform.position = transform.position + deltaMove;
			}
        }

        if (realDistance <= pickUpDistance)
        {
            PickUp();
            _dying = true;
            // Without an animator the loot is removed at once; with one, only the dying flag is
            // set here.
            if(animator != null)
                animator.SetBool("dying", true);
            else
                MyDestroy();
        }
		base.Update ();
    }
    
    protected virtual void PickUp()
    {
        AudioManager.PlaySound(pickUpSound,0.1f);
    }

    public void MyDestroy()
    {
        if (pool != null)
        {
            pool.Return(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }


	public virtual void StartAppearAnim(){
		if (showObj == null)
			return;
		StartCoroutine (AppearAnim (2, 0.5f, 3, 4, 0.1f, 8));

	}

	protected virtual IEnumerator AppearAnim(int count, float vxValue, float vyValueMin, float vyValueMax, float axValue, float ayValue)
    {
        transform.SetChildActive(showObj.name);
        float sign = UnityEngine.Random.value;
        // ax takes the same sign as vx, so drag opposes the launch direction.
        sign = sign >= 0.5 ? -1 : 1;
        float vx0 = vxValue * sign;
        float vy0 = UnityEngine.Random.Range(vyValueMin, vyValueMax);
        float ax = axValue * sign;
        float ay = ayValue;


        float vx = vx0;
        float vy = vy0;
        while (count > 0)
        {
            vy = vy - ay * Time.deltaTime;
            // Drag applies only while ax and vx share a sign, so vx decays and is then held at 0
            // rather than reversing.
            if ((ax > 0 && vx > 0) || (ax < 0 && vx < 0))
            {
                vx = vx - ax * Time.deltaTime;
            }else
            {
                vx = 0;
            }

            // Landing is when vy reaches -vy0; each bounce reverses vy at 55% and counts down.
            // Example: vy0 = 4 lands near -4 and rebounds at 2.2.
            if (vy + vy0 <= 0)
            {
                count--;
                vy = -vy * 0.55f;
                vy0 = vy;
            }
            if (BattleScene.Instance.hero.moveRange.xMax < transform.position.x ||
                BattleScene.Instance.hero.moveRange.xMin > transform.position.x)
            {
                vx = 0;
            }
            float moveY = vy * Time.deltaTime;
            float moveX = vx * Time.deltaTime;
            transform.Translate(moveX, moveY, 0);
            yield return new WaitForEndOfFrame();
        }
		Vector3 pos = transform.position;
		// y ends clamped between -2.2 - attachDistance and maxRangeY.
		if (pos.y < -2.2f - attachDistance ) {
			pos.y = -2.2f - attachDistance;
		} else if(pos.y > maxRangeY)
		{
			pos.y = maxRangeY;
		}
		transform.position = pos;
        transform.SetAllChildActive();
    }
	
	private Vector3 _distance;
	private float _realDistance;
	private Vector3 _deltaMove;
}
