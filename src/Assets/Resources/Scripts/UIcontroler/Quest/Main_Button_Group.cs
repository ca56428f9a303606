/// <summary>
/// MainButton.Group 的分组（同 MainButton.MainButton_Type 的面板编号）
/// </summary>
public enum Main_Button_Group
{
    GameMode = 4,//斗本难度
}
