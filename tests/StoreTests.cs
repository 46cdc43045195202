/*
 * Checks that DataManager values survive a restart on the same data folder, and that updates,
 * deletions and DeleteAll reach the single file under persistent. It also checks that a line that
 * is not JSON is skipped on load, and how PrefManager and GlobalHandler decide whether an item is
 * locked. The last test unlocks a part through the build UI and then reads the file directly.
 */
using System.IO;
using System.Linq;
using Xunit;

public class StoreTests : GameTest
{
    [Fact]
    public void Values_set_in_one_world_are_read_after_a_restart_and_gone_after_DeleteAll()
    {
        DataManager.SetInt("coins", 7);
        DataManager.SetString("gun", "rifle");
        DataManager.SetFloat("speed", 1.5f);

        // Restart reloads from the data folder, so the three values read back must have been
        // written to disk.
        Restart();
        Assert.Equal(7, DataManager.GetInt("coins"));
        Assert.Equal("rifle", DataManager.GetString("gun"));
        Assert.Equal(1.5f, DataManager.GetFloat("speed", 0));

        // DeleteAll clears both the loaded values and the stored ones. A missing key then returns
        // the given default, 3.
        DataManager.DeleteAll();
        Assert.False(DataManager.HasKey("coins"));
        Restart();
        Assert.False(DataManager.HasKey("coins"));
        Assert.Equal(3, DataManager.GetInt("coins", 3));
    }

    [Fact]
    public void An_updated_key_keeps_its_last_value_and_a_deleted_key_leaves_the_others_in_line()
    {
        DataManager.SetInt("a", 1);
        DataManager.SetInt("b", 2);
        // Overwriting b and deleting a before the restart checks that only b's last value, 6,
        // comes back.
        DataManager.SetInt("b", 5);
        DataManager.DeleteKey("a");
        Assert.False(DataManager.HasKey("a"));
        DataManager.SetInt("b", 6);

        Restart();
        Assert.False(DataManager.HasKey("a"));
        Assert.Equal(6, DataManager.GetInt("b"));

        DataManager.DeleteKey("b");
        Restart();
        Assert.False(DataManager.HasKey("b"));
    }

    [Fact]
    public void A_line_that_is_not_JSON_is_skipped_and_the_lines_after_it_load_and_shift()
    {
        DataManager.SetInt("a", 1);
        DataManager.SetInt("b", 2);
        DataManager.SetInt("c", 3);
        // With three keys set there is exactly one file. Its second line is overwritten with text
        // that is not JSON, and a and c must still load.
        string file = Directory.GetFiles(Path.Combine(data, "persistent")).Single();
        string[] lines = File.ReadAllLines(file);
        lines[1] = "not json";
        File.WriteAllLines(file, lines);

        Restart();
        Assert.Equal(1, DataManager.GetInt("a"));
        Assert.Equal(3, DataManager.GetInt("c"));

        // A deletion and an update made after the bad line was dropped must still be saved
        // correctly, so the next restart finds a gone and c at 4.
        DataManager.DeleteKey("a");
        DataManager.SetInt("c", 4);
        Restart();
        Assert.False(DataManager.HasKey("a"));
        Assert.Equal(4, DataManager.GetInt("c"));
    }

    [Fact]
    public void An_item_is_locked_only_when_pre_locked_and_not_recorded_as_unlocked()
    {
        GunPartTile preLocked = new GunPartTile { id = "barrel", locked = true };
        GunPartTile free = new GunPartTile { id = "stock", locked = false };
        // A key with no record counts as locked in PrefManager. GlobalHandler, however, reports a
        // tile as locked only when the tile's own locked flag is also set.
        Assert.True(PrefManager.IsLocked("barrel"));
        Assert.True(GlobalHandler.IsItemLocked(preLocked));
        Assert.False(GlobalHandler.IsItemLocked(free));

        // SetItemLocked records the tile as unlocked, as the next two checks show, and SetLocked
        // with true locks it again.
        GlobalHandler.SetItemLocked(preLocked);
        Assert.False(PrefManager.IsLocked("barrel"));
        Assert.False(GlobalHandler.IsItemLocked(preLocked));
        PrefManager.SetLocked("barrel", true);
        Assert.True(GlobalHandler.IsItemLocked(preLocked));
    }

    [Fact]
    public void An_unlocked_part_is_kept_in_files_under_the_data_folder_across_restarts_until_DeleteAll()
    {
        Open("Rifle");
        // Tile #3 is tapped twice and Yes confirms, which stores the long barrel under a key
        // prefixed with locked_.
        Run("tap Build Button", "tap Barrel Button", "tap Barrel Tile(Clone)#3", "tap Barrel Tile(Clone)#3", "tap Yes Button");

        Restart();
        string folder = Path.Combine(data, "persistent");
        Assert.Contains("locked_rifle parts/pivot/long barrel", File.ReadAllText(Directory.GetFiles(folder).Single()));
        Assert.False(PrefManager.IsLocked("rifle parts/pivot/long barrel"));

        // DeleteAll removes the file itself, and the part counts as locked again.
        DataManager.DeleteAll();
        Assert.Empty(Directory.GetFiles(folder));
        Assert.True(PrefManager.IsLocked("rifle parts/pivot/long barrel"));
    }
}
