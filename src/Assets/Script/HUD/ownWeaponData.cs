// PanelVipControler 把玩家拥有的武器当前等级数据(WeaponControler.GetOwnMaxWeaponOtherData)叫作 ownWeaponData
global using ownWeaponData = WeaponUpgrades;
