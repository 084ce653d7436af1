// Stand-in game server: the role's shops (client ShopType 1 the city's ShangRen building; 2-5 the other shops).
using System.Collections.Generic;

public partial class Role
{
    // The shops (ShopType 1-5).
    public List<ShopState> shops = new List<ShopState>();
}

// refreshCount: refreshes paid for since the last timed refresh; refreshTime: the next timed refresh, milliseconds since
// 1970; place: the row of item.xml the next restock starts at.
public class ShopState
{
    public byte type;
    public int refreshCount;
    public long refreshTime;
    public int place;
    public List<ShopGood> goods = new List<ShopGood>();
}

// A slot of a shop: goods of item.xml, count per purchase, price in the client's MoneyType (1 diamonds, 2 coins,
// 3 arena money, 4 expedition money).
public class ShopGood
{
    public byte pos;
    public int id;
    public byte count;
    public byte moneyType;
    public int price;
    public bool bought;
}
