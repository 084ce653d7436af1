// Stand-in game server: the role's normal shop (client ShopType 1, the city's ShangRen building).
using System.Collections.Generic;

public partial class Role
{
    public List<ShopGood> shopGoods = new List<ShopGood>();
    // Refreshes paid for since the last timed refresh; shopRefreshTime: the next timed refresh, milliseconds since 1970.
    public int shopRefreshCount;
    public long shopRefreshTime;
}

// A slot of the shop: goods of item.xml, count per purchase, price in the client's MoneyType (1 diamonds, 2 coins).
public class ShopGood
{
    public byte pos;
    public int id;
    public byte count;
    public byte moneyType;
    public int price;
    public bool bought;
}
