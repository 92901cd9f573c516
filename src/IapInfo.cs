/// <summary>
/// One product of Cfg/Iap. Prices are whole yuan, shown as "￥ " + price. type: 1 gold pack,
/// 2 diamond pack, 3 promotion, 4 the gold package offer, 5 other goods. A purchase grants gold,
/// diamond, key motor keys, life extra lives and, with noads 1, no ads; addpercent, hot and value
/// only mark the store node.
/// </summary>
public class IapInfo
{
    public int id { get; set; }
    public string name { get; set; }
    public string desc { get; set; }
    public int price { get; set; }
    public int oldPrice { get; set; }
    public int type { get; set; }
    public int gold { get; set; }
    public int diamond { get; set; }
    public int addpercent { get; set; }
    public int hot { get; set; }
    public int value { get; set; }
    public int noads { get; set; }
    public int key { get; set; }
    public int life { get; set; }
}
