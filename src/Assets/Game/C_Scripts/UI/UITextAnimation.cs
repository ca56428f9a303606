using UnityEngine;

/// <summary>
/// Text Animation:
/// Attach this script to any label to create a flipbook animation.
/// The label's text cycles through the entries of the frames array.
/// </summary>

public class UITextAnimation : MonoBehaviour
{
	/// <summary>
	/// Should the framerate be adjusted if Time.timeScale != 1 ?
	/// </summary>

	public bool ignoreTimeScale = true;

	/// <summary>
	/// Set this to 'false' before the text animation's Awake event to make it not loop.
	/// </summary>

	public bool loop = true;

	/// <summary>
	/// The sign sets the direction: a negative rate plays from the last frame backwards. 0 keeps
	/// the current frame.
	/// </summary>
	[SerializeField] protected int framerate = 20;

    

    public string[] frames;
    UILabel mLabel;
    int mIndex = 0;
    float mUpdate = 0f;

    /// <summary>
    /// Whether the text animation is currently playing.
    /// </summary>

    public bool isPlaying { get { return enabled; } }

	/// <summary>
	/// Number of frames per second.
	/// </summary>

	public int framesPerSecond { get { return framerate; } set { framerate = value; } }

    /// <summary>
    /// Play the text animation.
    /// </summary>

    public void Play ()
	{
        if (frames != null && frames.Length > 0)
        {
            // If we're at the end of the animation, rewind it back to the beginning
            if (!enabled && !loop)
            {
                // With looping off and playback stopped, the animation rewinds only when the next
                // step would fall outside frames.
                var nextIndex = framerate > 0 ? mIndex + 1 : mIndex - 1;

                if (nextIndex < 0 || nextIndex >= frames.Length)
                {
                    mIndex = (framerate < 0) ? frames.Length - 1 : 0;
                }
            }
                enabled = true;
                UpdateSprite();
        }
    }

	/// <summary>
	/// Pause the text animation.
	/// </summary>

	public void Pause () { enabled = false; }

	/// <summary>
	/// Reset the text animation.
	/// </summary>

	public void ResetToBeginning ()
	{
		// A negative framerate starts from the last frame.
		mIndex = (framerate < 0) ? frames.Length - 1 : 0;
		UpdateSprite();
	}

	/// <summary>
	/// Start the animation.
	/// </summary>

	void Start () { Play(); }

	/// <summary>
	/// Update the animation.
	/// </summary>

	void Update ()
	{
        if (frames == null || frames.Length == 0) enabled = false;
        else if (framerate != 0)
		{
			float time = (ignoreTimeScale ? RealTime.time : Time.time);

			// mUpdate is the time the next frame is due. At framerate 20 or -20 it advances 0.05 s
			// per frame, because of Mathf.Abs.
			if (mUpdate < time)
			{
				mUpdate = time;
				int newIndex = framerate > 0 ? mIndex + 1 : mIndex - 1;

				if (!loop)
				{
					if (newIndex < 0 || newIndex >= frames.Length)
					{
						enabled = false;
						return;
					}
				}

                // The index wraps around. With 4 frames, 4 becomes 0 and -1 becomes 3.
                mIndex = NGUIMath.RepeatIndex(newIndex, frames.Length);
                UpdateSprite();
			}
		}
	}

    void UpdateSprite()
    {
        if (mLabel == null)
        {
            mLabel = GetComponent<UILabel>();
            // Without a UILabel on this object, the component disables itself.
            if (mLabel == null) { enabled = false; return; }
        }

        float time = (ignoreTimeScale ? RealTime.time : Time.time);

        if (framerate != 0)
        {
            mUpdate = time + Mathf.Abs(1f / framerate);
        }

        if (mLabel != null)
        {
            mLabel.text =  frames[mIndex];
        }
    }
}
