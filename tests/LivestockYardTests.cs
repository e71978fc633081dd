using System.Linq;
using UnityEngine;
using Xunit;

public class LivestockYardTests
{
    static Animal Beast(Animal.AnimalType type, Animal.AnimalSex sex, float production) =>
        new Animal { animal_type = type, animal_sex = sex, production = production };

    // The yard at night, so that its first frame moves no prices.
    static LivestockYardController AtNight(LevelController LC)
    {
        LC.weather.startTimeHour = 2;
        LC.weather.LoadTime();
        Play.Frame();
        return LC.LYC;
    }

    [Fact]
    public void YardStartsWithItsStockAndAPriceHistory()
    {
        LivestockYardController LYC = AtNight(Level.Build());
        Assert.Equal(8, LYC.lyc_animals.Count);
        Assert.All(LYC.lyc_animals, a => Assert.Equal(100f, a.health));
        Assert.Equal(new[] { Animal.AnimalType.pig, Animal.AnimalType.dairy_cow }, LYC.lyc_animals.Take(2).Select(a => a.animal_type));
        Assert.Equal(3, LYC.lyc_animals.Count(a => a.animal_type == Animal.AnimalType.beef_cow_hereford));
        Assert.Equal(new[] { Animal.AnimalSex.heifer, Animal.AnimalSex.steer, Animal.AnimalSex.bull }, LYC.lyc_animals.Skip(5).Select(a => a.animal_sex));
        Assert.Equal(1f, LYC.bale_multiplier[0]);
        Assert.All(LYC.bale_multiplier, m => Assert.InRange(m, 0.2f, 1.8f));

        LevelController LC = Level.Build();
        LC.LYC.beef_multiplier[0] = 1.1f;
        LYC = AtNight(LC);
        Assert.Equal(new[] { 1.1f, 0f }, LYC.beef_multiplier.Take(2));
        Assert.Equal(0f, LYC.pig_multiplier[0]);
    }

    [Fact]
    public void SellingPaysTheQuoteAndBuyingTakesIt()
    {
        LevelController LC = Play.Start();
        LivestockYardController LYC = LC.LYC;
        Animal heifer = Beast(Animal.AnimalType.beef_cow_angus, Animal.AnimalSex.heifer, 900f);
        heifer.pregnancy = 1620f;
        heifer.child_id = "C1";
        heifer.child_age = 1800f;
        Animal[] sold = { Beast(Animal.AnimalType.beef_cow_hereford, Animal.AnimalSex.bull, 1200f), Beast(Animal.AnimalType.beef_cow_angus, Animal.AnimalSex.steer, 800f), heifer, Beast(Animal.AnimalType.dairy_cow, Animal.AnimalSex.cow, 50f), Beast(Animal.AnimalType.pig, Animal.AnimalSex.cow, 150f) };
        LC.PlayerMoney = 0f;
        foreach (Animal animal in sold)
        {
            float quote = LYC.GetAnimalPrice(animal, false);
            float money = LC.PlayerMoney;
            LYC.SellAnimal(animal);
            Assert.Equal(quote, LC.PlayerMoney - money, 1);
        }
        Assert.Equal(1400f, LYC.GetAnimalPrice(sold[3], false));
        float full = LYC.GetAnimalPrice(sold[0], false);
        sold[0].health = 50f;
        Assert.Equal(full / 2f, LYC.GetAnimalPrice(sold[0], false), 2);
        float bare = LYC.GetAnimalPrice(Beast(Animal.AnimalType.beef_cow_angus, Animal.AnimalSex.heifer, 900f), false);
        Assert.Equal(bare + 0.125f + 0.15f, LYC.GetAnimalPrice(heifer, false), 3);

        LYC.beef_qty_multiplier = 1f;
        LYC.pig_qty_multiplier = 0.992f;
        LYC.SellAnimal(sold[1]);
        LYC.SellAnimal(sold[4]);
        Assert.Equal(0.995f, LYC.beef_qty_multiplier, 4);
        Assert.Equal(0.99f, LYC.pig_qty_multiplier, 4);

        LC.PlayerMoney = 200f;
        Animal pig = Beast(Animal.AnimalType.pig, Animal.AnimalSex.cow, 125f);
        float price = LYC.GetAnimalPrice(pig, true);
        Assert.True(LYC.BuyAnimal(pig));
        Assert.Equal(200f - price, LC.PlayerMoney, 2);
        Assert.False(LYC.BuyAnimal(sold[3]));
        Assert.Equal(200f - price, LC.PlayerMoney, 2);
    }

    [Fact]
    public void HayAndStrawNeedSpaceOnTheLot()
    {
        LevelController LC = Play.Start();
        LivestockYardController LYC = LC.LYC;
        LYC.bale_multiplier[0] = 1f;
        LC.PlayerMoney = 100f;
        LYC.PurchaseHay(0);
        Assert.Equal(94f, LC.PlayerMoney, 3);
        Assert.Equal(new[] { new Vector3(860f, 15.1f, 165f), new Vector3(862f, 15.1f, 165f), new Vector3(862f, 15.1f, 166.3f), new Vector3(860f, 15.1f, 166.3f) }, LC.RoundBalesHay.Select(b => b.position));
        LYC.bale_multiplier[0] = 1f;
        // The round bales take their room: the square ones go to the next free spot.
        LYC.PurchaseHay(1);
        Assert.Equal(91f, LC.PlayerMoney, 3);
        Assert.Equal(new[] { new Vector3(856f, 14.5f, 165f), new Vector3(857.4f, 14.5f, 165f), new Vector3(857.4f, 15.5f, 165f), new Vector3(856f, 15.5f, 165f) }, LC.SquareBalesHay.Select(b => b.position));

        Level.Box(Level.Make("Full Lot", new Vector3(846f, 16f, 165f)), new Vector3(40f, 2f, 10f), false);
        Assert.Equal(Vector3.zero, LYC.FindLotSpace());
        LYC.PurchaseHay(2);
        Assert.Equal(91f, LC.PlayerMoney, 3);
        Assert.Empty(LC.RoundBalesStraw);
    }

    [Fact]
    public void MarketMovesAtEachChangeOfDayAndNight()
    {
        LevelController LC = Play.Start();
        LivestockYardController LYC = LC.LYC;
        float[] before = (float[])LYC.pig_multiplier.Clone();
        Level.Run(1f);
        Assert.Equal(before, LYC.pig_multiplier);
        LC.weather.hourCounter = 20;
        Play.Frame();
        Assert.Equal(before.Take(72).Skip(1), LYC.pig_multiplier.Skip(2));
        Assert.InRange(LYC.pig_multiplier[0], 0.75f, 1.25f);
        Assert.InRange(LYC.beef_multiplier[0], 0.75f, 1.25f);
        float[] night = (float[])LYC.pig_multiplier.Clone();
        Level.Run(1f);
        Assert.Equal(night, LYC.pig_multiplier);
        LC.weather.hourCounter = 6;
        Play.Frame();
        Assert.Equal(night.Take(72).Skip(1), LYC.pig_multiplier.Skip(2));
    }

    [Fact]
    public void HayPromptShowsOnFootBesideTheSymbol()
    {
        LevelController LC = Play.Start();
        LC.Player.transform.position = LC.LYC.money_symbol_hay.position + new Vector3(1f, 0f, 0f);
        Level.Run(0.1f);
        Assert.True(LC.LYC.show_hay_purchase && LC.IC.buttonBuyHayRound.activeSelf);
        LC.Player.transform.position += new Vector3(1f, 0f, 0f);
        Level.Run(0.1f);
        Assert.False(LC.LYC.show_hay_purchase || LC.IC.buttonBuyStrawSquare.activeSelf);
    }
}
