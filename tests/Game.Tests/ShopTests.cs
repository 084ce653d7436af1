/*
 * Sends hand-built replies to the GameShopManager and GameRolePlayer singletons and checks the
 * state they keep. ShopInfo writes the command 42 body in this order: status, shop type, refresh
 * time, refresh count, currency byte, a short, hide time, total hide time when hidden, then one
 * row per good. The money test sets balances through a property update and then probes
 * AlertHelper.CheckMoney at the edges.
 */
using System.Collections.Generic;
using Xunit;

// Shop stock and purchases (GameShopManager's replies), the role's money (GameRolePlayer's property
// update) and the price check a purchase makes first (AlertHelper.CheckMoney).
public class ShopTests
{
    static MessageBase ShopInfo(byte shopType, long hideTime, long totalHideTime, params (int id, MoneyType money, int price)[] goods)
    {
        return TestSetup.Reply(42, m =>
        {
            m.writeByte(1);
            m.writeByte(shopType);
            // 86,400,000 ms is one day, so refreshTime reads as the epoch plus one day.
            m.writeLong(86400000L);               // refresh time, ms since 1970
            m.writeByte(2);                       // refreshes so far
            m.writeByte((byte)MoneyType.Gold);
            m.writeShort(0);
            m.writeLong(hideTime);
            // The total hide time is written only for hidden shops (hideTime not -1).
            if (hideTime != -1L)
            {
                m.writeLong(totalHideTime);
            }
            m.writeShort((short)goods.Length);
            for (int i = 0; i < goods.Length; i++)
            {
                // Row: slot index, goods id, a 1 byte, money type, price, and a CanBought flag of
                // 1.
                m.writeByte((byte)i);
                m.writeInt(goods[i].id);
                m.writeByte(1);
                m.writeByte((byte)goods[i].money);
                m.writeInt(goods[i].price);
                m.writeByte(1);
            }
        });
    }

    [Fact]
    public void ShopInfoStoresTheGoodsAndABoughtReplyClosesTheirSlot()
    {
        GameShopManager shops = GameShopManager.GetInstance();
        List<bool> changes = new List<bool>();
        shops.OnShopDataChange += ok => changes.Add(ok);

        Assert.True(shops.OnMessage(ShopInfo(1, -1L, 0L, (2001, MoneyType.Gold, 50), (2002, MoneyType.Coin, 800))));
        ShopInfo shop = shops.GetShopInfoByShopType(1);
        Assert.Equal(2, shop.refreshCount);
        Assert.Equal(SteinTime.JavaTimeStampToDate(0).AddDays(1), shop.refreshTime);
        Assert.Equal(new[] { (2001, MoneyType.Gold, 50, (byte)1), (2002, MoneyType.Coin, 800, (byte)1) },
            shop.list.ConvertAll(g => (g.goodsId, g.MoneyType, g.SellPrice, g.CanBought)));

        // A command 40 reply of three 1 bytes closes the second good (slot 1), and
        // OnShopDataChange fires once with true.
        shops.OnMessage(TestSetup.Reply(40, m => { m.writeByte(1); m.writeByte(1); m.writeByte(1); }));
        Assert.Equal(new byte[] { 1, 0 }, shop.list.ConvertAll(g => g.CanBought).ToArray());
        Assert.Equal(new[] { true }, changes);
    }

    [Fact]
    public void HiddenShopCountsDownItsHideTimeInSeconds()
    {
        GameShopManager shops = GameShopManager.GetInstance();
        int refreshed = 0;
        shops.OnGobShopDataRefresh += () => refreshed++;

        // 90,000 ms of total hide time gives a 90-second countdown, and the gob-shop refresh event
        // fires once.
        shops.OnMessage(ShopInfo(4, 1000L, 90000L, (3001, MoneyType.Coin, 100)));

        Assert.Equal(90f, shops.countDownTimeGob);
        Assert.Equal(1, refreshed);
        Assert.Equal(3001, shops.GetShopInfoByShopType(4).list[0].goodsId);
    }

    [Fact]
    public void PurchaseNeedsAtLeastThePriceInTheRolesMoney()
    {
        GameRolePlayer role = GameRolePlayer.GetInstance();
        // Property update body: a count of 2, then (type, int) pairs setting 50 diamonds and 799
        // coins.
        role.OnMessage(TestSetup.Reply((short)GameCmd.RolePropertyUpdateCmd, m =>
        {
            m.writeByte(2);
            m.writeByte((byte)RolePropertyType.Gold);
            m.writeInt(50);
            m.writeByte((byte)RolePropertyType.Coins);
            m.writeInt(799);
        }));

        // A price passes when it is at most the balance: 50 passes, 51 fails.
        Assert.True(AlertHelper.CheckMoney(MoneyType.Gold, 50));
        Assert.False(AlertHelper.CheckMoney(MoneyType.Gold, 51));
        Assert.True(AlertHelper.CheckMoney(MoneyType.Coin, 799));

        // Spending the 50 leaves 0, so even a price of 1 now fails.
        role.moneyManager.CostMoney(MoneyType.Gold, 50);
        Assert.False(AlertHelper.CheckMoney(MoneyType.Gold, 1));
    }
}
