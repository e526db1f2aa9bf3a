// Rules of src/Config: lookups, grade strings, colours, supply drops, level actions, wave queries.
// Configs are built as the game builds them: XmlSerializer over small XML strings.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Cytania.ProjectAircraft;
using Cytania.ProjectAircraft.Config;
using Xunit;

public class ConfigTests
{
    public ConfigTests()
    {
        // Invariant culture makes the floats written into the XML (for example 0.75f and 3.5) and
        // the parsed colour strings use a dot as the decimal separator, so these tests give the
        // same result under any machine locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    /// <summary>
    /// A new XmlSerializer and reader are made on every call, so each test gets its own config
    /// instance and no state is shared between tests.
    /// </summary>
    static T Load<T>(string xml)
    {
        return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
    }

    /// <summary>
    /// Builds one element per ID, each with the same body. For example, Rows("Supply", {3, 5})
    /// gives &lt;Supply ID="3"&gt;&lt;/Supply&gt;&lt;Supply ID="5"&gt;&lt;/Supply&gt;. Repeated IDs
    /// are kept as given, which the duplicate check depends on.
    /// </summary>
    static string Rows(string tag, int[] ids, string body = "")
    {
        return string.Concat(ids.Select(i => "<" + tag + " ID=\"" + i + "\">" + body + "</" + tag + ">"));
    }

    // Each config's own lookup: the match by ID, null on a miss, an exception on a duplicate ID.
    static int? Find(string kind, int id, params int[] ids)
    {
        // Any kind not matched here, such as "monster", falls through to the MonsterConfig branch.
        // The ?.ID turns a null lookup into a null int?.
        switch (kind)
        {
            case "item":
                return Load<ItemConfig>("<ItemConfig><Items>" + Rows("Supply", ids) + "</Items></ItemConfig>").GetSupplyConfig(id)?.ID;
            case "item2":
                return Load<Item2Config>("<Item2Config><Item2s>" + Rows("Supply2", ids) + "</Item2s></Item2Config>").GetSupply2Config(id)?.ID;
            case "weapon":
                return Load<WeaponConfig>("<WeaponConfig><Weapons>" + Rows("Weapon", ids) + "</Weapons></WeaponConfig>").GetWeaponConfig(id)?.ID;
            case "part":
                // WeaponPartConfig is queried through GetWeaponConfig, the method name it exposes.
                return Load<WeaponPartConfig>("<WeaponPartConfig><WeaponParts>" + Rows("WeaponPart", ids) + "</WeaponParts></WeaponPartConfig>").GetWeaponConfig(id)?.ID;
            default:
                return Load<MonsterConfig>("<MonsterConfig><Monsters>" + Rows("MonItem", ids) + "</Monsters></MonsterConfig>").GetMonItemConfig(id)?.ID;
        }
    }

    [Theory]
    [InlineData("item")]
    [InlineData("item2")]
    [InlineData("weapon")]
    [InlineData("part")]
    [InlineData("monster")]
    public void Lookup_FindsById_NullOnMiss_ThrowsOnDuplicate(string kind)
    {
        // The IDs are 3, 5 and 8, so asking for 5 must return the row whose ID is 5, not the row
        // at index 5 or index 1.
        Assert.Equal(5, Find(kind, 5, 3, 5, 8));
        Assert.Null(Find(kind, 4, 3, 5, 8));
        // ID 5 appears twice, so the lookup throws instead of returning either row.
        Assert.Throws<InvalidOperationException>(() => Find(kind, 5, 5, 3, 5));
    }

    // Item and weapon grades are separate copies of the same comma-list code.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Grades_ReadAndRewriteCommaList(bool weapon)
    {
        var p = new PlayerConfig();
        // These four delegates point at either the weapon members or the item members, so one body
        // tests both copies.
        Func<int, int> get = n => weapon ? p.GetWeaponGrade(n) : p.GetItemGrade(n);
        Action<int, int> set = (n, g) => { if (weapon) p.SetWeaponGrade(n, g); else p.SetItemGrade(n, g); };
        Func<string> str = () => weapon ? p.weapongrade : p.itemgrade;
        Action<string> put = s => { if (weapon) p.weapongrade = s; else p.itemgrade = s; };

        put("0,2,1");
        Assert.Equal(2, get(1));
        Assert.Equal(-1, get(3));               // past the end
        set(2, 3);
        // A set rewrites the whole list, joined with commas.
        Assert.Equal("0,2,3", str());
        set(0, 7);
        Assert.Equal("7,2,3", str());
        // Index 3 is past the three entries. A set there throws, while a get at the same index
        // returns -1.
        Assert.Throws<IndexOutOfRangeException>(() => set(3, 1));

        put("3,,5");                            // empty entries dropped on read and on rewrite
        // "3,,5" reads as [3, 5], so index 1 is 5, and set(0, 4) then writes "4,5" with no empty
        // slot.
        Assert.Equal(5, get(1));
        set(0, 4);
        Assert.Equal("4,5", str());

        put("");                                // empty list: nothing to replace, grade lost
        set(0, 9);
        // Unlike set(3, 1) on three entries, set(0, 9) on an empty list does not throw.
        Assert.Equal("", str());
        Assert.Equal(-1, get(0));

        put("1,x");
        // A non-numeric entry fails only when it is read, and the error comes from parsing.
        Assert.Throws<FormatException>(() => get(1));
    }

    /// <summary>
    /// Each row gives the kind, the rgb text, the alpha, and the expected r, g, b, a. Values are
    /// not scaled, so "10,20,30" gives 10, 20, 30. A list with fewer than three values after empty
    /// entries are dropped, such as "0.5,,1" or "10,20", sets all four channels to 255, alpha
    /// included.
    /// </summary>
    [Theory]
    [InlineData("mon-body", "0.25,0.5,1", 0.75f, 0.25f, 0.5f, 1f, 0.75f)]
    [InlineData("mon-unatk", "1,0,0.5", 0.4f, 1f, 0f, 0.5f, 0.4f)]
    [InlineData("mon-body", "0.5,,1", 0.75f, 255f, 255f, 255f, 255f)]
    [InlineData("part", "10,20,30", 7f, 10f, 20f, 30f, 7f)]
    [InlineData("part", "10,20", 7f, 255f, 255f, 255f, 255f)]
    public void GetColor_ParsesRgbWithOwnAlpha_ShortFallsBackTo255(string kind, string rgb, float alpha, float r, float g, float b, float a)
    {
        UnityEngine.Color c;
        if (kind == "part")
            c = Load<WeaponPartItemConfig>("<WeaponPartItemConfig ID=\"1\"><color>" + rgb + "</color><alpha>" + alpha + "</alpha></WeaponPartItemConfig>").GetColor();
        else
        {
            // The other colour field holds a valid different value, so reading the wrong one shows.
            bool body = kind == "mon-body";
            // 0.1 matches no expected channel in any row.
            string other = "0.1,0.1,0.1";
            var m = Load<MonItemConfig>("<MonItemConfig ID=\"1\"><color>" + (body ? rgb : other) + "</color><alpha>" + (body ? alpha : 0.1f)
                + "</alpha><unatk_color>" + (body ? other : rgb) + "</unatk_color><unatk_alpha>" + (body ? 0.1f : alpha) + "</unatk_alpha></MonItemConfig>");
            // GetColor(true) reads color and alpha, and GetColor(false) reads unatk_color and
            // unatk_alpha.
            c = m.GetColor(body);
        }
        Assert.Equal(new[] { r, g, b, a }, new[] { c.r, c.g, c.b, c.a });
    }

    [Fact]
    public void WeaponParts_CountNonEmpty_PastEndFallsBackToPartZero()
    {
        UnityEngine.EngineHost.Reset();
        // Parts are resolved through GameState.Instance.WeaponPartState, so a table with IDs 0, 5
        // and 6 is installed there after the host reset.
        GameState.Instance.WeaponPartState = Load<WeaponPartConfig>("<WeaponPartConfig><WeaponParts>"
            + Rows("WeaponPart", new[] { 0, 5, 6 }) + "</WeaponParts></WeaponPartConfig>");
        var w = Load<WeaponItemConfig>("<WeaponItemConfig ID=\"1\"><weaponpartarray>6,,5,9,</weaponpartarray></WeaponItemConfig>");

        // "6,,5,9," keeps 6, 5 and 9 once its empty entries are dropped, so the count is 3.
        Assert.Equal(3, w.GetWeaponPartsCount());
        Assert.Equal(5, w.GetWeaponParts(1).ID);
        Assert.Equal(0, w.GetWeaponParts(3).ID);    // past the end
        // The fallback to part 0 applies only to an index past the end. An ID that is listed but
        // absent from the table gives null.
        Assert.Null(w.GetWeaponParts(2));           // part 9 is not in the table
    }

    static SupWeightConfig Group(int weight, params int[] sortNos)
    {
        // Every enemy starts with SUP 4, so the test can see which enemies GenSub sets to -1.
        var group = new SupWeightConfig { nWeight = weight };
        foreach (int n in sortNos)
            group.EnemiesList.Add(new EnemyConfig { nSortNO = n, SUP = 4 });
        return group;
    }

    static SupplyConfig NewSupply()
    {
        // A supply with only an ID attribute starts with no groups and zero totals.
        return Load<SupplyConfig>("<SupplyConfig ID=\"1\" />");
    }

    [Fact]
    public void Supply_AddRemoveClear_KeepWeightTotal()
    {
        var s = NewSupply();
        s.Add(Group(2, 0, 1, 2));
        s.Add(Group(5, 0, 1, 2, 3));
        // The total is the sum of weight times enemy count: 2*3 + 5*4 = 26.
        Assert.Equal(26, s.nWeightTotal);

        s.Add(Group(2, 3));                     // merged into the weight-2 group: 4 enemies
        // After the merge, 2*4 + 5*4 = 28.
        Assert.Equal(28, s.nWeightTotal);

        s.Remove(Group(2));                     // by weight: the whole merged group goes
        // Removing the weight-2 group takes off 2*4 = 8, leaving 20.
        Assert.Equal(20, s.nWeightTotal);
        s.Remove(Group(3));                     // unknown weight: nothing
        Assert.Equal(20, s.nWeightTotal);

        s.nItemTotal = 4;
        // Clear resets both totals and drops the groups.
        s.Clear();
        Assert.Equal(0, s.nWeightTotal);
        Assert.Equal(0, s.nItemTotal);
        var g = Group(5, 0);                    // no stale group of weight 5 left to merge into
        s.Add(g);
        s.nItemTotal = 1;
        // The single weight-5 group holds the whole weight, so the one item goes to it.
        s.GenSub();
        Assert.Equal(1, g.nSupNum);
    }

    [Fact]
    public void Supply_GenSub_SharesByWeightRoundsUpCapsAndSpacesDrops()
    {
        var s = NewSupply();
        var a = Group(2, 0, 1, 2);
        var b = Group(5, 0, 1, 2, 3);
        var zero = Group(0, 4);
        s.Add(a);
        s.Add(b);
        s.Add(zero);                            // weight 0 is not taken in
        s.nItemTotal = 10;
        s.GenSub();
        Assert.Equal(3, a.nSupNum);             // ceil(10*6/26)
        Assert.Equal(4, b.nSupNum);             // ceil(10*20/26)=8, capped at its 4 enemies
        // Group a has 3 drops for 3 enemies and b has 4 for 4, so every enemy keeps its SUP. The
        // weight-0 group is left alone.
        Assert.All(a.EnemiesList.Concat(b.EnemiesList).Concat(zero.EnemiesList), e => Assert.Equal(4, e.SUP));

        // 10 enemies added out of order, 3 drops: every 3rd by nSortNO keeps SUP.
        var s2 = NewSupply();
        // The enemies are added out of sort order, so picking by list position would select
        // different sort numbers.
        var c = Group(1, 5, 6, 7, 8, 9, 0, 1, 2, 3, 4);
        s2.Add(c);
        s2.nItemTotal = 3;
        s2.GenSub();
        Assert.Equal(3, c.nSupNum);
        Assert.Equal(new[] { 0, 3, 6, 9 }, c.EnemiesList.Where(e => e.SUP == 4).Select(e => e.nSortNO).OrderBy(n => n));
        // Every enemy that is not picked has SUP set to -1.
        Assert.All(c.EnemiesList.Where(e => e.nSortNO % 3 != 0), e => Assert.Equal(-1, e.SUP));
    }

    [Fact]
    public void Supply_GenSub_NothingWhileATotalIsZero()
    {
        var s = NewSupply();
        var a = Group(1, 0, 1, 2, 3);
        s.Add(a);
        s.GenSub();                             // no items to share
        s.nItemTotal = 1;
        // The total is set to zero while the group keeps weight 1. The stored total, not the
        // groups, decides whether GenSub runs.
        s.nWeightTotal = 0;
        s.GenSub();                             // no weight
        // Both skipped calls leave nSupNum at 0 and every SUP at 4.
        Assert.Equal(0, a.nSupNum);
        Assert.All(a.EnemiesList, e => Assert.Equal(4, e.SUP));
    }

    [Fact]
    public void Level_ActionsGroupedByEnemyInOrder_ClearEmptiesThem()
    {
        var level = new LevelConfig();
        EnemyActionItem x = new EnemyActionItem(), y = new EnemyActionItem(), z = new EnemyActionItem();
        level.Add(7, x);
        level.Add(8, z);
        // y is added for enemy 7 after z was added for enemy 8.
        level.Add(7, y);

        EnemyAction e7 = level.GetEnemyByID(7);
        Assert.Equal(7, e7.nEnemyID);
        // y joins the existing entry for enemy 7, after x and in the order added, instead of
        // creating a second entry.
        Assert.Equal(new[] { x, y }, e7.EnemyActionList);
        Assert.Equal(new[] { z }, level.GetEnemyByID(8).EnemyActionList);
        Assert.Null(level.GetEnemyByID(9));

        level.Clear();
        Assert.Null(level.GetEnemyByID(7));
        Assert.Null(level.GetEnemyByID(8));
        // e7 is the object fetched before Clear, and its list is now empty, so any caller still
        // holding it sees no actions.
        Assert.Empty(e7.EnemyActionList);
    }

    [Fact]
    public void Wave_GroupsAtOrAfterQueryTime_Earliest_First()
    {
        // Spawn times are given out of order: 5, 1, 3, 3.5.
        var wave = Load<WaveConfig>("<WaveConfig><Groups>"
            + string.Concat(new[] { "5", "1", "3", "3.5" }.Select(t => "<Group GroupSpawnTime=\"" + t + "\" />"))
            + "</Groups></WaveConfig>");
        // 3 counts because the query is at or after 3, and 1 is left out. The result is sorted
        // ascending.
        Assert.Equal(new[] { 3f, 3.5f, 5f }, wave.GetGroupConfig(3f).Select(g => g.GroupSpawnTime));
        // 5.5 is later than every group, so the result is empty, not null.
        Assert.Empty(wave.GetGroupConfig(5.5f));
    }
}
