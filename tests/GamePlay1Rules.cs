using Xunit;

// The purchase rules the shop (G12-G14) rests on: UserData's limits and PropData's answers.
public class GamePlay1Rules
{
    // The shipped data files, copied and loaded by the start.
    static User Load()
    {
        using (new Play()) { }
        return UserData.getUserData();
    }

    // The user's field for goods type 1 attack, 2 double, 3 star, 4 skins.
    static void Set(User u, int type, string v)
    {
        if (type == 1) u.setAttack(v);
        else if (type == 2) u.setDouble(v);
        else if (type == 3) u.setStar(v);
        else u.setClosestool(v);
    }

    static string Get(User u, int type) => type == 1 ? u.getAttack() : type == 2 ? u.getDouble() : type == 3 ? u.getStar() : u.getClosestool();

    [Theory]
    [InlineData(1, 0, "99", "0", false, "0")]         // short of money
    [InlineData(1, 0, "100", "9", true, "10")]        // exactly enough for the last level
    [InlineData(2, 0, "100", "10", false, "10")]      // at the cap
    [InlineData(3, 0, "100", "-1", false, "-1")]      // below zero
    [InlineData(4, 3, "100", "0_00", false, "0_00")]  // no third skin
    [InlineData(4, 1, "100", "1_10", false, "1_10")]  // skin already owned
    [InlineData(4, 2, "100", "1_10", true, "2_11")]   // skin bought: owned and in use
    [InlineData(5, 0, "100", "0", false, "0")]        // no such goods
    public void CastMoneyAndBuy_TakesCostOnlyWhenTheGoodsAreGiven(int type, int level, string money, string before, bool bought, string after)
    {
        User u = Load();
        u.setMoney(money);
        Set(u, type, before);
        Assert.Equal(bought, UserData.CastMoneyAndBuy(100, type, level));
        Assert.Equal(bought ? (int.Parse(money) - 100).ToString() : money, u.getMoney());
        Assert.Equal(after, Get(u, type));
    }

    [Theory]
    [InlineData(5, "5", null, false, "5")]                      // four packs only
    [InlineData(3, "5", "1000_6000", false, "5")]               // no amount for the pack
    [InlineData(4, "5", null, true, "30005")]                   // the last pack
    [InlineData(1, "2147483000", null, false, "2147483000")]    // the sum would wrap past int.MaxValue
    public void AddMoneyByBuy_PaysOnlyAKnownPackWithinInt(int id, string money, string amounts, bool paid, string after)
    {
        User u = Load();
        u.setMoney(money);
        if (amounts != null) PropData.getProp().setMoney(amounts);
        Assert.Equal(paid, UserData.addMoneyByBuy(id));
        Assert.Equal(after, u.getMoney());
    }

    [Theory]
    [InlineData(9, 0, "5000", "0", -2, "0")]          // unknown goods
    [InlineData(1, 0, "5000", "10", -2, "10")]        // past the price list
    [InlineData(2, 0, "299", "2", -1, "2")]           // short of money (level 3 costs 300)
    [InlineData(3, 0, "100", "0", 1, "1")]            // bought
    [InlineData(4, 0, "5000", "0_00", -2, "0_00")]    // skins are 1 and 2
    [InlineData(4, 1, "5000", "1_10", -1, "1_10")]    // owned skin: money enough, but refused
    public void BUpdateOrBuy_AnswersOneMinusOneOrMinusTwo(int type, int level, string money, string before, int answer, string after)
    {
        User u = Load();
        u.setMoney(money);
        Set(u, type, before);
        Assert.Equal(answer, PropData.bUpdateOrBuy(type, level));
        Assert.Equal(after, Get(u, type));
        Assert.Equal(answer == 1 ? (int.Parse(money) - 100).ToString() : money, u.getMoney());
    }

    [Fact]
    public void NeedMoney_IsMinusTwoPastThePriceLists()
    {
        Load();
        Assert.Equal(5000, PropData.AttackNeedMoney(9));
        Assert.Equal(-2, PropData.AttackNeedMoney(10));
        Assert.Equal(-2, PropData.DoubleNeedMoney(10));
        Assert.Equal(-2, PropData.StarNeedMoney(10));
        Assert.Equal(1000, PropData.ClosestoolNeedMoney(2));
        Assert.Equal(-2, PropData.ClosestoolNeedMoney(3));
        PropData.getProp().setClosestool("500"); // a price list with one skin
        Assert.Equal(-2, PropData.ClosestoolNeedMoney(2));
        Assert.Equal(-2, PropData.bUpdateOrBuy(4, 2));
    }
}
