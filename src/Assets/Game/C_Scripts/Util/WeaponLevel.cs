/*
 * Displays a weapon's level number, or a max marker once the level reaches the given cap.
 */
using UnityEngine;

	public class WeaponLevel : MonoBehaviour
	{
		public GameObject maxFlag;
		public UILabel level;

		// Use this for initialization
		void Start()
		{
		
		}

        public void UpdateLevel(int weaponID,int max)
        {
            // Activates itself so the widget appears whenever it is updated.
            gameObject.SetActive(true);

            int lvID = Util.GetWeaponHeroLevelID(weaponID);
            // With max 10, level 9 shows "9", while level 10 or higher hides the label and shows
            // maxFlag.
            if (lvID < max)
            {
                level.gameObject.SetActive(true);
                maxFlag.SetActive(false);
                level.text = lvID.ToString();
            }
            else {
                level.gameObject.SetActive(false);
                maxFlag.SetActive(true);
            }
        }
	}
