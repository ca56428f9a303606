/// <summary>
/// 英雄信息界面的按钮组（MainButton.Group），值同 MainButton.MainButton_Type
/// </summary>
public enum PaneInfoButtonGroup
{
    TopButtonGroup = MainButton.MainButton_Type.PanelHeroInfoControler,
}
