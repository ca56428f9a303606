public class ButtonEnum
{
    /// <summary>
    /// 按钮组（MainButton.Group），值同 MainButton.MainButton_Type
    /// </summary>
    public enum ButtonGroup
    {
        Hero = MainButton.MainButton_Type.PanelRoleUpgradeAndUpstar,//角色升级与升星
    }
}
