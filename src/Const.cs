/*
 * Holds fixed configuration as a singleton: the constructor sets a mode identifier and fills
 * AdList with nine string keys, while the Init and UnInit overrides do nothing.
 */
using System.Collections.Generic;

/// <summary>
/// 配置文件
/// </summary>
public class Const : Singleton<Const>
{
    public string modeId;
    public List<string> AdList = new List<string>();
    protected override void Init()
    {

    }
    protected override void UnInit()
    {

    }

    /// <summary>
    /// Each construction appends the same nine keys in this fixed order, so code can rely on AdList
    /// positions.
    /// </summary>
    public Const()
    {
        modeId = "sqdzz";
        AdList.Add("game_qd");
        AdList.Add("game_cj");
        AdList.Add("game_fh");
        AdList.Add("game_jn");
        AdList.Add("game_skin");
        AdList.Add("game_triple");
        AdList.Add("game_gk");
        AdList.Add("banner");
        AdList.Add("pause");
    }
}
