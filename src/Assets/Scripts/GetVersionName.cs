/*
 * Fills a label with CallJavaManager's version name each time the object is enabled.
 */
using UnityEngine;

public class GetVersionName : MonoBehaviour {

	public UILabel versionname;

	void OnEnable()
	{
		// Falls back to this object's own UILabel when none is assigned.
		if(versionname == null)
		{
			versionname = GetComponent<UILabel>();
		}
		if(versionname != null)
		{
			versionname.text = CallJavaManager.Instance.getVersionName();
		}
	}
}
