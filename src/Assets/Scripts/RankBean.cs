/// <summary>
/// 排行榜上的一项
/// </summary>
public class RankBean
{
    /// <summary>
    /// RankItem shows an ellipsis row for an _id of 0 or below.
    /// </summary>
    public int _id;//名次
    public string _uid;
    public string _uname;
    public int _score;
    public string _heroandweapon;//出战的英雄和武器

    public RankBean()
    {
    }

    /// <summary>
    /// This constructor leaves _id at 0, so RankItem draws such an entry as the ellipsis row.
    /// </summary>
    public RankBean(string _uname, int _score)
    {
        this._uname = _uname;
        this._score = _score;
    }

    public RankBean(int _id, string _uid, string _uname, int _score, string _heroandweapon)
    {
        this._id = _id;
        this._uid = _uid;
        this._uname = _uname;
        this._score = _score;
        this._heroandweapon = _heroandweapon;
    }
}
