/// <summary>
/// 刀按钮：按住连斩（Fire 为正）
/// </summary>
public class DaoButton : InputAxisButton
{
    public DaoButton()
    {
        value = 1;
    }
}
