/*
 * Keeps a shadow sprite group on a Character and can fade it out. Init parents it to the character
 * with a reset transform, collects the child renderers and sets them to white. Die2 starts a fade
 * toward alpha 0. Update then lerps every renderer each frame until the delay runs out and calls
 * Die, which detaches and deactivates the object.
 */
using UnityEngine;

public class Shadow : MonoBehaviour
{
	public SpriteRenderer[] SpriteRenders;

    public Character c;

    bool _changeAlpha = false;
	float _targetAlpha = 1;
	float _tAlpha = 0.1f;
	float _delayAlpha = 1;
    public void Init(Character _c)
    {
		_changeAlpha = false;
        this.c = _c;

		transform.parent = c.transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		transform.localEulerAngles = Vector3.zero;

		gameObject.SetActive(true);
		SpriteRenders = GetComponentsInChildren<SpriteRenderer> ();
		for(int i=0;i<SpriteRenders.Length;i++) {
			SpriteRenders [i].color = Color.white;
		}
    }

	/// <summary>
	/// Only toggles visibility; the parent and renderers stay as they are.
	/// </summary>
	public void ShowShadow(bool show){
		gameObject.SetActive (show);
	}

    public void Die()
    {
		transform.parent = null;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		transform.localEulerAngles = Vector3.zero;
		gameObject.SetActive(false);
    }
	

	public void Die2(){
		// Fades toward alpha 0 at rate 0.8 and ends it after 1 second.
		ChangeAlpha (0,0.8f,1f);
	}
    

	void Update ()
	{
		if (_changeAlpha) {
			for(int i=0;i<SpriteRenders.Length;i++) {
				// Each frame covers t × deltaTime of the remaining gap. With Die2 at 60 fps that
				// is about 1.3 % per frame, so alpha falls from 1 to roughly 0.46 before Die hides
				// the object.
				SpriteRenders [i].color = 
					new Color(
					SpriteRenders[i].color.r,
					SpriteRenders[i].color.g,
					SpriteRenders[i].color.b,
					Mathf.Lerp(SpriteRenders[i].color.a , _targetAlpha,_tAlpha*Time.deltaTime)
				          );
			}
			_delayAlpha -=  Time.deltaTime;
			if (_delayAlpha <= 0) {
				_changeAlpha = false;
				Die();
			}
		}
       
	}

	public void ChangeAlpha(float alpha,float t,float delay){
		_targetAlpha = alpha;
		_tAlpha = t;
		_delayAlpha = delay;
		_changeAlpha = true;
	}
}
