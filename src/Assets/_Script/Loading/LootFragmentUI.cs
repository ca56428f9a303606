/*
 * Shows a row of loot entries (weapon fragments, hero fragments, up to two gold amounts and a
 * lottery item) by turning on or off the child objects this component finds by name. Show walks
 * the children in hierarchy order and places each shown entry at the next free horizontal slot.
 * Weapon and hero entries get a pooled icon under their "Root" child and an "x" amount label. Gold
 * entries copy numbers from the goldNums list. The public counters keep the totals from the latest
 * call.
 */
using UnityEngine;
using System.Collections.Generic;

public class LootFragmentUI : MonoBehaviour {
    /// <summary>
    /// Slot index for the next entry; after Show it is the number of entries shown, including the
    /// lottery entry.
    /// </summary>
    public int count;

    /// <summary>
    /// Like count, but it leaves out the lottery entry, so it only counts weapon, hero and gold
    /// entries.
    /// </summary>
    public int baoxiangCount;

    /// <summary>
    /// Horizontal distance in local units between two shown entries; the first entry sits at x = 0.
    /// </summary>
    public float DeltaPosX = 93;

    /// <summary>
    /// goldNums[0] feeds the GoldLoot entry and goldNums[1] feeds the Gold1Loot entry; a null or
    /// empty list hides both.
    /// </summary>
    public void Show(int heroFragment, int heroNum, int weaponFragment, int weaponNum, int lotteryNum, List<int> goldNums = null) {
        count = 0;
        baoxiangCount = 0;
        // A fragment id of 0 forces the amount to 0, so the entry is hidden even when a positive
        // amount was passed.
        if (heroFragment == 0) {
            heroNum = 0;
        }

        if (weaponFragment == 0) {
            weaponNum = 0;
        }

        Transform tempTrans;
        GameObject tempObj;

        // Children are matched by exact name and children with other names are left as they are;
        // the order of the children decides the order along x.
        for (int i = 0; i < transform.childCount; i++) {
            tempTrans = transform.GetChild(i);
            if (tempTrans.name.Equals("WeaponLoot")) {
                if (weaponNum > 0) {
                    tempObj = tempTrans.gameObject;
                    WeaponData tWeaponData = DataManager.GetBaseWeaponData(FragmentUtils.GetFragmentBaseID(weaponFragment));
                    tempObj.SetActive(true);
                    for (int j = 0; j < tempTrans.childCount; j++) {
                        GameObject tempObj2 = tempTrans.GetChild(j).gameObject;
                        if (tempObj2.name.Equals("Root")) {
                            // Old icons are cleared before a new one is borrowed, so calling Show
                            // again does not stack icons under Root.
                            tempObj2.transform.DestroyAllChild();
                            Transform weaponT = PoolManager.Instance.BorrowResource(tWeaponData.IconPrefab).transform;
                            tempObj2.transform.AttachChild(weaponT, true);
                            weaponT.GetComponent<Weapon_Hero>().updateUI(tWeaponData);

                            UI2DSprite[] sprites = tempObj2.GetComponentsInChildren<UI2DSprite>();
                            foreach (UI2DSprite sprite in sprites) {
                                // Adding 7 to every sprite's NGUI depth draws the icon in front of
                                // widgets with lower depth.
                                sprite.depth = sprite.depth + 7;
                            }
                        } else if (tempObj2.name.Equals("Text")) {
                            tempObj2.GetComponent<UILabel>().text = "x" + weaponNum;
                        }
                    }

                    // Example: children WeaponLoot, HeroLoot, GoldLoot, called with a weapon and
                    // gold but no hero: weapon goes to x = 0, hero is hidden, gold goes to x = 93.
                    tempTrans.localPosition = new Vector3(DeltaPosX * count, 0, 0);
                    count++;
                    baoxiangCount++;
                } else {
                    tempTrans.gameObject.SetActive(false);
                }
            } else if (tempTrans.name.Equals("HeroLoot")) {
                if (heroNum > 0) {
                    tempObj = tempTrans.gameObject;
                    HeroData tHeroData = DataManager.GetBaseHeroData(FragmentUtils.GetFragmentBaseID(heroFragment));
                    tempObj.SetActive(true);
                    for (int j = 0; j < tempTrans.childCount; j++) {
                        GameObject tempObj2 = tempTrans.GetChild(j).gameObject;
                        if (tempObj2.name.Equals("Root")) {
                            tempObj2.transform.DestroyAllChild();
                            Transform heroT = PoolManager.Instance.BorrowResource(tHeroData.PrefabHeadPath).transform;
                            tempObj2.transform.AttachChild(heroT, true);

                            UI2DSprite[] sprites = tempObj2.GetComponentsInChildren<UI2DSprite>();
                            foreach (UI2DSprite sprite in sprites) {
                                sprite.depth = sprite.depth + 7;
                            }
                        } else if (tempObj2.name.Equals("Text")) {
                            tempObj2.GetComponent<UILabel>().text = "x" + heroNum;
                        }
                    }
                    tempTrans.localPosition = new Vector3(DeltaPosX * count, 0, 0);
                    count++;
                    baoxiangCount++;
                } else {
                    tempTrans.gameObject.SetActive(false);
                }
            } else if (tempTrans.name.Equals("GoldLoot")) {
                if (goldNums != null && goldNums.Count > 0) {
                    tempObj = tempTrans.gameObject;
                    tempObj.SetActive(true);
                    for (int j = 0; j < tempTrans.childCount; j++) {
                        GameObject tempObj2 = tempTrans.GetChild(j).gameObject;
                        if (tempObj2.name.Equals("Text")) {
                            tempObj2.GetComponent<UILabel>().text = goldNums[0].ToString();
                        }
                    }
                    tempTrans.localPosition = new Vector3(DeltaPosX * count, 0, 0);
                    count++;
                    baoxiangCount++;
                } else {
                    tempTrans.gameObject.SetActive(false);
                }
            } else if (tempTrans.name.Equals("Gold1Loot")) { // 特殊的铜币显示，应该要求需要两个铜币同时显示才进入的逻辑（不这样，有的时候只显示一条，有的时候显示两条，麻烦）
                // This entry appears only when the list has at least two values; a single gold
                // value shows only GoldLoot.
                if (goldNums != null && goldNums.Count > 1) {
                    tempObj = tempTrans.gameObject;
                    tempObj.SetActive(true);
                    for (int j = 0; j < tempTrans.childCount; j++) {
                        GameObject tempObj2 = tempTrans.GetChild(j).gameObject;
                        if (tempObj2.name.Equals("Text")) {
                            tempObj2.GetComponent<UILabel>().text = goldNums[1].ToString();
                        }
                    }
                    tempTrans.localPosition = new Vector3(DeltaPosX * count, 0, 0);
                    count++;
                    baoxiangCount++;
                } else {
                    tempTrans.gameObject.SetActive(false);
                }
            } else if (tempTrans.name.Equals("LotteryLoot")) {
                if (lotteryNum > 0) {
                    tempObj = tempTrans.gameObject;
                    tempObj.SetActive(true);
                    for (int j = 0; j < tempTrans.childCount; j++) {
                        GameObject tempObj2 = tempTrans.GetChild(j).gameObject;
                        if (tempObj2.name.Equals("Text")) {
                            // The lottery label is always cleared, because no amount is passed for
                            // it.
                            tempObj2.GetComponent<UILabel>().text = string.Empty;
                        }
                    }
                    tempTrans.localPosition = new Vector3(DeltaPosX * count, 0, 0);
                    // The lottery entry takes a slot but leaves baoxiangCount unchanged.
                    count++;
                } else {
                    tempTrans.gameObject.SetActive(false);
                }
            }
        }
    }
}
